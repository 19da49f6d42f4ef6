/*
 * Holds an RGB colour for an enum member; the three-float Unity Color constructor leaves alpha at
 * 1.
 */
using System;
using UnityEngine;

public class ColorAttribute : Attribute
{
    private Color _color;

    public ColorAttribute(float r, float g, float b)
    {
        _color = new Color(r, g, b);
    }

    public Color Color
    {
        get
        {
            return _color;
        }
    }
}
