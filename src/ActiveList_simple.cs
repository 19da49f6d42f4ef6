/*
 * Pools rows of type T cloned from a template, like ActiveList but with no panel or grid: setting
 * Length only toggles and clones rows, so the caller handles any layout. Growing reactivates
 * pooled rows before cloning the missing ones; shrinking deactivates rows from the new Length
 * onward. Completed needs only the template and its own Completed check, and deactivates the
 * template on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ActiveList_simple<T> where T : MonoBehaviour, ICompleted
{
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
        // Example: Length 0 with no pool, set to 2: rows 0 and 1 are cloned. Then set to 1: row 1
        // is hidden but kept for reuse.
        set
        {
            if (length < value)
            {
                if (Elements.Count < value)
                {
                    for (int i = length; i < Elements.Count; i++)
                    {
                        T el = Elements[i];
                        el.gameObject.SetActive(true);
                    }
                    for (int i = Elements.Count; i < value; i++)
                    {
                        // Clones are parented beside the template with unit scale and named by
                        // their index; they are switched on because Completed leaves the template
                        // inactive.
                        GameObject go = (GameObject)MonoBehaviour.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                        go.transform.name = "element:" + i;
                        go.transform.parent = cloneObj.transform.parent;
                        go.transform.localScale = Vector3.one;
                        go.SetActive(true);
                        T el = go.GetComponent<T>();
                        Elements.Add(el);
                    }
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
            }
            length = value;
        }
    }
    public bool Completed
    {
        get
        {
            // Unity's implicit bool conversion makes a missing or destroyed template give false
            // here.
            bool ret = cloneObj;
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
    /// Destroys the hidden rows past Length. Elements drops their references afterwards.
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
