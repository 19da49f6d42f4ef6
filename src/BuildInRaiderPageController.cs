/*
 * Runs the built-in how-to page: a scrolling list of tabs on the left, one per HowToList group,
 * and a list of entries on the right for the selected tab. Both lists pool cloned item objects
 * through their Length setters. Show rebuilds the tabs and selects tab 0, SetTag swaps the right
 * list's contents, and GoTo turns a clicked entry into a page jump. Awake checks all the scene
 * wiring before anything is shown. curTagIndex is the state shared between SetTag and GoTo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildInRaiderPageController :Page
{
    /// <summary>
    /// Container that is hidden in Awake and switched on by the first Show.
    /// </summary>
    public GameObject offset;

    public BuildInRaiderItemList_left activeList_left;
    public BuildInRaiderItemList_right activeList_right;

    /// <summary>
    /// Index of the selected tab. -1 means none is selected yet.
    /// </summary>
    int curTagIndex = -1;

    void Awake()
    {
        bool bo = offset;

        // The lists' Completed getters also hide their clone templates, so this check has to run
        // before any item is cloned.
        bo &= activeList_left != null && activeList_left.Completed;

        bo &= activeList_right != null && activeList_right.Completed;

        if(bo)
        {
            offset.SetActive(false);
        }
        else
        {
            // Missing references stop the page here instead of failing later inside Show.
            throw new System.Exception("script : " + this.GetType().Name + "has not completed");
        }
    }

    void OnEnable()
    {
        Show();

        // Each time the page is enabled it redraws, then sets the shared background and menu bar.
        UIManager.UIHandler.Instance.SwitchBG("BG02", isAnim);
        UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
    }

    public void Show()
    {
       if(!offset.activeSelf)
       {
            offset.SetActive(true);
       }
       
       // Each pair is a tab: Key is the tab title and Value holds the entries shown on the right.
       List<KeyValuePair<string, List<NetworkFrame.HowToData>>> howToList = GameCore.NewStaticData.Instance.HowToList;
       activeList_left.Length = howToList.Count;

       for (int i = 0, count = howToList.Count; i < count; i++ )
       {
           // A tab is drawn red only when its first entry has bg == 1. An empty group, or any
           // other value, makes it blue.
           bool flag = howToList[i].Value.Count > 0 ? howToList[i].Value[0].bg == 1 : false;
           // The tab index doubles as its click key, which is the index SetTag expects.
           activeList_left.Elements[i].Show(i, howToList[i].Key, flag, false);
       }

       // Every tab was just drawn unselected, so the earlier selection is cleared before SetTag
       // picks tab 0 and refreshes the right list.
       curTagIndex = -1;
       SetTag(0);
    }
    public void SetTag(int index)
    {
        // Clicking the selected tab again does nothing. This relies on curTagIndex being cleared
        // to -1 in Show.
        if (curTagIndex == index) return;

        // Only the previous tab is deselected; every other tab is already unselected.
        if (curTagIndex != -1)
        {
            activeList_left.Elements[curTagIndex].SetActive(false);
        }

        // index must be a valid tab index; no bounds check is made here.
        List<NetworkFrame.HowToData> listData = GameCore.NewStaticData.Instance.HowToList[index].Value;
        // Resizing first makes sure at least listData.Count pooled entries exist and are active
        // before they are filled.
        activeList_right.Length = listData.Count;

        for(int i = 0, count = listData.Count;i<count;i++)
        {
            activeList_right.Elements[i].Show(listData[i], i);
        }

        // The new tab is selected after the right list is filled. curTagIndex is updated last so
        // the early return above compares against the old value.
        activeList_left.Elements[index].SetActive(true);

        curTagIndex = index;
    }

    /// <summary>
    /// index is an entry position in the selected tab, matching the key that the right item's Show
    /// set. This assumes SetTag has run at least once.
    /// </summary>
    public void GoTo(int index)
    {
        List<NetworkFrame.HowToData> listData = GameCore.NewStaticData.Instance.HowToList[curTagIndex].Value;
        var data = listData[index];

        PageMgr.FastGoTo(data.typeid, data.targetid);
    }

    /// <summary>
    /// Pooled list of left tabs, serialized so its panel, grid and template can be set in the
    /// inspector. Elements only grows, and Length marks how many of its items are in use and
    /// active.
    /// </summary>
    [System.Serializable]
    public class BuildInRaiderItemList_left
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public BuildInRaiderItemController_left cloneObj;

        List<BuildInRaiderItemController_left> elements;

        public List<BuildInRaiderItemController_left> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<BuildInRaiderItemController_left>();
                }

                return elements;
            }
        }

        int length = 0;
        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                // Growing. When the pool is too small, hidden items from length up to the pool
                // size are reactivated first and then new clones are added. For example, with
                // length 3, a pool of 5 and value 7, items 3–4 are shown again and 5–6 are
                // created.
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; i++)
                        {
                            BuildInRaiderItemController_left itemController = Elements[i];
                            itemController.gameObject.SetActive(true);
                        }

                        for (int i = Elements.Count; i < value; i++)
                        {
                            // Each clone is placed under the template's parent, so the grid lays
                            // it out next to the others.
                            GameObject newObj = UnityEngine.Object.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation) as GameObject;
                            newObj.transform.name = "element:" + i;
                            newObj.transform.parent = cloneObj.transform.parent;
                            newObj.transform.localScale = Vector3.one;
                            newObj.SetActive(true);

                            BuildInRaiderItemController_left itemController = newObj.GetComponent<BuildInRaiderItemController_left>() as BuildInRaiderItemController_left;
                            Elements.Add(itemController);
                        }

                        // The grid is repositioned only when new objects were created. Reused
                        // items keep the places they already had.
                        grid.Reposition();
                    }
                    else
                    {

                        // The pool already has enough items, so the next ones in order are just
                        // shown again.
                        for (int i = length; i < value; i++)
                        {
                            BuildInRaiderItemController_left itemController = Elements[i];
                            itemController.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    // Shrinking hides the surplus items without destroying them, so a later grow
                    // can reuse them.
                    for (int i = value; i < length; i++)
                    {
                        BuildInRaiderItemController_left itemController = Elements[i];
                        itemController.gameObject.SetActive(false);
                    }

                    // The scroll panel is reset because hidden items may leave the view scrolled
                    // past the content.
                    panel.ResetPosition();
                }

                length = value;
            }
        }

        public bool Completed
        {
            get
            {
                // Checks that the wiring is present, then checks the template's own Completed.
                bool bo = panel && grid && cloneObj;

                if (bo)
                {
                    bo &= panel && grid && cloneObj;

                    if (bo)
                    {
                        BuildInRaiderItemController_left teamMemberItemController = cloneObj.GetComponent<BuildInRaiderItemController_left>() as BuildInRaiderItemController_left;
                        bo &= teamMemberItemController != null && teamMemberItemController.Completed;

                        if(bo)
                        {
                            // The template stays hidden so it never shows up as a list item.
                            // Clones are switched on as they are made.
                            cloneObj.gameObject.SetActive(false);

                            return bo;
                        }
                    }
                }

                return false;
            }
        }

        public void Tirm()
        {
            for (int i = elements.Count; i < length; i++)
            {
                GameObject.DestroyImmediate(elements[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Same pooling as the left list, applied to right-hand entries. Only the item type differs.
    /// </summary>
    [System.Serializable]
    public class BuildInRaiderItemList_right
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public BuildInRaiderItemController_right cloneObj;

        List<BuildInRaiderItemController_right> elements;

        public List<BuildInRaiderItemController_right> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<BuildInRaiderItemController_right>();
                }

                return elements;
            }
        }

        int length = 0;
        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                // Reactivates pooled items from length upward and clones new ones from the
                // template only when the pool is too small.
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; i++)
                        {
                            BuildInRaiderItemController_right itemController = Elements[i];
                            itemController.gameObject.SetActive(true);
                        }

                        for (int i = Elements.Count; i < value; i++)
                        {
                            GameObject newObj = UnityEngine.Object.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation) as GameObject;
                            newObj.transform.name = "element:" + i;
                            newObj.transform.parent = cloneObj.transform.parent;
                            newObj.transform.localScale = Vector3.one;
                            newObj.SetActive(true);

                            BuildInRaiderItemController_right itemController = newObj.GetComponent<BuildInRaiderItemController_right>() as BuildInRaiderItemController_right;
                            Elements.Add(itemController);
                        }

                        // As on the left, the grid is repositioned only after new clones are
                        // added.
                        grid.Reposition();
                    }
                    else
                    {

                        for (int i = length; i < value; i++)
                        {
                            BuildInRaiderItemController_right itemController = Elements[i];
                            itemController.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    // Surplus entries are hidden and kept in the pool.
                    for (int i = value; i < length; i++)
                    {
                        BuildInRaiderItemController_right itemController = Elements[i];
                        itemController.gameObject.SetActive(false);
                    }

                    panel.ResetPosition();
                }

                length = value;
            }
        }

        public bool Completed
        {
            get
            {
                bool bo = panel && grid && cloneObj;

                if (bo)
                {
                    bo &= panel && grid && cloneObj;

                    if (bo)
                    {
                        BuildInRaiderItemController_right teamMemberItemController = cloneObj.GetComponent<BuildInRaiderItemController_right>() as BuildInRaiderItemController_right;
                        bo &= teamMemberItemController != null && teamMemberItemController.Completed;

                        if (bo)
                        {
                            // Hides the template so only clones appear in the list.
                            cloneObj.gameObject.SetActive(false);

                            return bo;
                        }
                    }
                }

                return false;
            }
        }

        public void Tirm()
        {
            for (int i = elements.Count; i < length; i++)
            {
                GameObject.DestroyImmediate(elements[i].gameObject);
            }
        }
    }
   }
