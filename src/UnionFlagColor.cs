/*
 * Applies ColorFill to the texture only in a frame where it differs from the last applied value.
 */
using UnityEngine;

public class UnionFlagColor : MonoBehaviour
{
    public UITexture colorTexture;

    public Color ColorFill = Color.white;

    /// <summary>
    /// Because this starts as white, a white ColorFill is not pushed to the texture until the value
    /// changes.
    /// </summary>
    private Color _prevColor = Color.white;

    void Update()
    {
        if (ColorFill != _prevColor)
        {
            colorTexture.color = ColorFill;
            _prevColor = ColorFill;
        }
    }
}
