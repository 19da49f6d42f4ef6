/*
 * Base for UI pages: subclasses override the empty PageAwake, PageStart and PageEnd hooks, and
 * isAnim is kept out of serialization.
 */
using UnityEngine;

public class Page : MonoBehaviour
{
    [System.NonSerialized]
    public bool isAnim = false;

    public enum PageIndex
    {
        YangCheng = 0,
        ShengXing = 1,
        XiLian = 2,
        JueXing = 3,
        ChuanCheng = 4,
        HeCheng = 5,
    }

    public virtual void PageAwake()
    {
    }

    public virtual void PageStart()
    {
    }

    public virtual void PageEnd()
    {
    }
}
