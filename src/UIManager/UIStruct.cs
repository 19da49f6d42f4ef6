/*
 * Plain data holders describing a page, control or dialog request for the UI manager; they hold no
 * logic, so callers fill and read the fields directly.
 */
using UnityEngine;

namespace UIManager
{
    public class PageInfo
    {
        public string pageName;
        public PageCallback callBack;
        public Transform parent;
        public int LifeTimes;
        public bool isAnim;
        public Page page;
    }
    public class ControlInfo
    {
        public string controlName;
        public bool global;
        public int LifeTimes;
    }
    public class DialogInfo
    {
        public DialogStyle mStyle;
        public string mTitle;
        public string mContent;
        public bool isAnim;
        public DialogCallback mCallback;
        public int[] intParams;
    }
}
