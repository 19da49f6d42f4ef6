/*
 * Pools rows of type T for a UITable inside a UIDraggablePanel, with the same show, hide and clone
 * rules as ActiveList. Setting Length above the pool size clones the missing rows under the
 * template's parent and then repositions the table; growing within the pool only reactivates rows.
 * Shrinking deactivates rows from the new Length and resets the panel. Completed checks panel,
 * table and template, including the template's own Completed, and hides the template on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ActiveList_table<T> where T : MonoBehaviour, ICompleted
{
    public UIDraggablePanel panel;
    public UITable table;
    public T cloneObj;
    List<T> elements;
    public List<T> Elements
    {
        get
        {
            if (elements == null)
            {
                elements = new List<T>();
            }
            return elements;
        }
    }
    int length;
    public int Length
    {
        get
        {
            return length;
        }
        set
        {
            if (length < value)
            {
                if (Elements.Count < value)
                {
                    // Example: Length 1 with 2 pooled rows, set to 4: row 1 is reactivated, rows 2
                    // and 3 are cloned, then the table is repositioned.
                    for (int i = length; i < Elements.Count; i++)
                    {
                        T el = Elements[i];
                        el.gameObject.SetActive(true);
                    }
                    for (int i = Elements.Count; i < value; i++)
                    {
                        GameObject go = (GameObject)MonoBehaviour.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                        go.transform.name = "element:" + i;
                        go.transform.parent = cloneObj.transform.parent;
                        go.transform.localScale = Vector3.one;
                        go.SetActive(true);
                        T el = go.GetComponent<T>();
                        Elements.Add(el);
                    }
                    // Reposition runs only after new rows are cloned; reactivating pooled rows
                    // leaves the layout as it was.
                    table.Reposition();
                }
                else
                {
                    for (int i = length; i < value; i++)
                    {
                        T el = Elements[i];
                        el.gameObject.SetActive(true);
                    }
                }
            }
            else if (value < length)
            {
                for (int i = value; i < length; i++)
                {
                    T el = Elements[i];
                    el.gameObject.SetActive(false);
                }
                // Returns the panel's scroll to its starting position after rows are hidden.
                panel.ResetPosition();
            }
            length = value;
        }
    }
    public bool Completed
    {
        get
        {
            // Unity's implicit bool conversion counts missing or destroyed references as false, so
            // any unset field fails the check.
            bool ret = panel && table && cloneObj;
            if (ret)
            {
                T script = cloneObj.GetComponent<T>();
                ret &= (script != null && script.Completed);
                if (ret)
                {
                    cloneObj.gameObject.SetActive(false);
                    return ret;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Destroys the inactive rows at indices from Length up to the pool size. Their references are
    /// removed from Elements.
    /// </summary>
    public void Tirm()
    {
        for (int i = length; i < elements.Count; i++)
        {
            MonoBehaviour.DestroyImmediate(elements[i].gameObject);
        }
        elements.RemoveRange(length, elements.Count - length);
    }
}
