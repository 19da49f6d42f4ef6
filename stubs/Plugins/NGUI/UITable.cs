// Stand-in for the NGUI 2 UI library: UITable, lays its children out in rows and columns sized by their widgets.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;
    /// <summary>
    /// Ignored by this stub; NGUI keeps the table inside its clipping panel after each reposition
    /// when this is set.
    /// </summary>
    public bool keepWithinPanel = false;

    public OnReposition onReposition;

    bool mStarted = false;

    /// <summary>The children to lay out, in order (by name when sorted; inactive ones skipped when hideInactive).</summary>
    public List<Transform> children
    {
        get
        {
            Transform myTrans = transform;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                if (t != null && t.gameObject != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
            }
            if (sorted)
            {
                for (int i = 1; i < list.Count; ++i)
                {
                    Transform item = list[i];
                    int j = i - 1;
                    while (j >= 0 && UIGrid.SortByName(list[j], item) > 0)
                    {
                        list[j + 1] = list[j];
                        --j;
                    }
                    list[j + 1] = item;
                }
            }
            return list;
        }
    }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Each child's widget bounds size its cell: columns are as wide as their widest child, rows as tall as their
    /// tallest, plus padding on each side; a child's top-left corner goes to its cell's (0 columns = one row).
    /// </summary>
    public void Reposition()
    {
        // Before Start this stub still lays the children out and calls onReposition, then does it
        // again at the next LateUpdate; NGUI only sets repositionNow and waits.
        if (!mStarted) repositionNow = true;
        List<Transform> list = children;
        if (list.Count > 0)
        {
            int cols = columns > 0 ? columns : list.Count;
            int rows = (list.Count + cols - 1) / cols;
            Vector3[] mins = new Vector3[list.Count];
            Vector3[] maxs = new Vector3[list.Count];
            float[] colWidth = new float[cols];
            float[] rowHeight = new float[rows];
            Transform myTrans = transform;
            for (int i = 0; i < list.Count; ++i)
            {
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(myTrans, list[i]);
                if (b.size.x > 0f || b.size.y > 0f)
                {
                    Vector3 lp = list[i].localPosition;
                    mins[i] = b.min - lp;
                    maxs[i] = b.max - lp;
                }
                colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
                rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
            }
            float yOffset = 0f;
            for (int r = 0; r < rows; ++r)
            {
                float xOffset = 0f;
                for (int c = 0; c < cols; ++c)
                {
                    int i = r * cols + c;
                    if (i >= list.Count) break;
                    Transform t = list[i];
                    Vector3 pos = t.localPosition;
                    pos.x = xOffset + padding.x - mins[i].x;
                    if (direction == Direction.Down) pos.y = -(yOffset + padding.y) - maxs[i].y;
                    else pos.y = yOffset + padding.y - mins[i].y;
                    t.localPosition = pos;
                    xOffset += colWidth[c] + padding.x * 2f;
                }
                yOffset += rowHeight[r] + padding.y * 2f;
            }
        }
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
        if (onReposition != null) onReposition();
    }
}
