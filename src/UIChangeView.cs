/*
 * Shows one of several views at a time; Awake rejects any empty slot so ChangeView can hide every
 * view without null checks.
 */
using System;
using UnityEngine;

public class UIChangeView : MonoBehaviour
{
    public GameObject[] views;

    void Awake()
    {
        foreach (var v in views)
        {
            if (v == null)
                throw new Exception("the UIChangeView are not completed");
        }
    }
    public void ChangeView(int index)
    {
        // Indexes at or past the end leave the current view unchanged.
        if (index >= views.Length)
            return;
        foreach (var v in views)
        {
            v.SetActive(false);
        }
        views[index].SetActive(true);
    }
}
