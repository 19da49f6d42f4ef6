// Stand-in for the NGUI 2 UI library: UIGrid, lays its children out in fixed-size cells.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;

    public OnReposition onReposition;

    bool mStarted = false;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name, StringComparison.InvariantCulture);
    }

    /// <summary>The children to lay out, in order (by name when sorted; inactive ones skipped when hideInactive).</summary>
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) StableSort(list);
        return list;
    }

    static void StableSort(List<Transform> list)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            Transform item = list[i];
            int j = i - 1;
            while (j >= 0 && SortByName(list[j], item) > 0)
            {
                list[j + 1] = list[j];
                --j;
            }
            list[j + 1] = item;
        }
    }

    /// <summary>
    /// Puts child n at column x, row y: horizontal grids fill rows of maxPerLine (0 = one row), vertical grids fill
    /// columns; x grows right by cellWidth, y grows down by cellHeight; each child keeps its z.
    /// </summary>
    public void Reposition()
    {
        if (!mStarted) repositionNow = true;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
            {
                t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
            }
            else
            {
                t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, depth);
            }
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
        if (onReposition != null) onReposition();
    }
}
