/*
 * Shows a dialog listing a group of items with a title, a description and two buttons. The
 * SetItems overloads and the static builders turn attribute, equipment, card, ItemSet or reward
 * lists into ShowElement records. Those records go into ItemGroupItemList, which pools clones of a
 * hidden template row and toggles their visibility to match the requested length. Awake checks
 * that every inspector reference is set and destroys the object otherwise. Init resets title,
 * state and buttons and should run before the items are set. OnLeft, OnRight and OnExit each run
 * the matching button handler, then a one-shot exit callback, then hide both dialog controls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// One display row: an icon id, an item id, a name, a count and a quality. The constructor starts
/// iid equal to id; the builders that know the item separately overwrite iid.
/// </summary>
public class ShowElement
{
    public int id;//头像ID
    public int iid;
    public string n;
    public int count;
    public int quality;

    public ShowElement(int id,string n,int count,int quality)
    {
        this.id = id;
        this.iid = id;
        this.n = n;
        this.count = count;
        this.quality = quality;
    }
}

public class DetailShowElement : ShowElement
{
    public DetailShowElement(int id, string n, int count, int quality) : base(id,n,count,quality) { }
    /// <summary>
    /// Holds the individual possible contents of a group entry, one per ItemChance in
    /// DetailShowElementList.
    /// </summary>
    public List<ShowElement> details = new List<ShowElement>();
}

public class ItemGroupInfoController : MonoBehaviour {

    public GameObject[] states;
    public UILabel title;
    public UILabel description;
    public ItemGroupItemList itemList;
    public UITable table;
    public ItemGroupInfoButton leftButton;
    public ItemGroupInfoButton rightButton;
    public bool needExitCallBack = false;
    private EventHandler onExit;
    private OnExitCallback mExitCallback;
    public delegate void OnExitCallback();
    public TitleState titleState
    {
        // Deactivates every state object and then shows only the one at the enum's index. states
        // therefore needs at least as many entries as the highest TitleState used, or the index
        // lookup throws.
        set
        {
            foreach (GameObject obj in states)
            {
                obj.SetActive(false);
            }
            states[(int)value].SetActive(true);
        }
    }

    void Awake()
    {
        // Unity objects convert to false when unassigned or destroyed, so each &= clears the flag
        // if any reference is missing. Calling itemList.Completed also hides the template row.
        bool isCompleted = title && description && table;
        isCompleted &= itemList != null && itemList.Completed;
        foreach (GameObject state in states)
        {
            isCompleted &= state;
        }

        if (isCompleted)
        {
            leftButton.IsShow = false;
        }
        else//如果属性没有全部赋值，则在Awak时就销毁自己
        {
            // The object is destroyed first and then the exception stops the rest of Awake, so a
            // badly set up prefab never reaches Init.
            Destroy(this.gameObject);
            throw new Exception("the ItemGroupInfoController are not completed");
        }

    }

    void OnEnable()
    {
        if (SoundMgr.get_single() != null)
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0);
    }

    public string Title
    {
        get
        {
            return title.text;
        }
        set
        {
            
            // A null title is stored as an empty string.
            title.text = value ?? string.Empty;
        }
    }

    public string Description
    {
        get
        {
            return description.text;
        }
        set
        {
            description.text = value;
            // A new description can change the text height, so the table is laid out again on
            // every assignment.
            table.Reposition();
            
        }
    }


    public ItemGroupInfoController Init()
    {
		// The title label's localization ID supplies the default title text.
		var localTitle = NLocalizer.get_single().get_element(this.title.ID);

        foreach (GameObject obj in states)
        {
            obj.SetActive(false);
        }
        // Index 0 is TitleState.Normal.
        states[0].SetActive(true);

        Title = localTitle.get_info();
        Description = string.Empty;
        leftButton.IsShow = false;
        leftButton.Init();
        rightButton.Init();
        // Makes OnExit run the right button's handler, as a confirm does.
        needExitCallBack = true;
        return this;
    }

    /// <summary>
    /// Scratch record used only to merge duplicate cards in SetItems.
    /// </summary>
    private class tmpCardInfo
    {
        public int _id;
        public string n;
        public int num;
        public int q;
    }

    public ItemGroupInfoController SetItems(List<AttElement> atts,List<Equip> equips,List<Card> cards,string str = null,string _title = null)
    {
        List<ShowElement> showList = new List<ShowElement>();
        if (atts != null)
        {
            foreach (AttElement att in atts)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(att.i), GameCore.NewStaticData.Instance.GetName(att.i), att.a, GameCore.NewStaticData.Instance.GetQuality(att.i)));
            }
        }
        if (equips != null)
        {
            foreach (Equip equip in equips)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(equip.data._id), equip.data.n, equip.num, equip.data.q));
            }
        }
        if (cards != null)
        {
            // Cards with the same id are merged into one row with their counts summed. Two entries
            // for id 5 with num 2 and num 3 become a single row with count 5.
            Dictionary<int, tmpCardInfo> infosMap = new Dictionary<int, tmpCardInfo>();
            foreach (Card card in cards)
            {
                if (!infosMap.ContainsKey(card.card._id))
                {
                    tmpCardInfo info = new tmpCardInfo();
                    info._id = card.card._id;
                    info.n = card.card.n;
                    info.num = card.num;
                    info.q = card.card.q;
                    infosMap.Add(info._id, info);
                }
                else
                {
                    int cardId = card.card._id;
                    infosMap[cardId].num += card.num;
                }

            }
            foreach (int i in infosMap.Keys)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(infosMap[i]._id), infosMap[i].n, infosMap[i].num, infosMap[i].q));
            }
        }
        // The length must be set before the loop, so that Elements holds at least showList.Count
        // active rows to index into.
        this.itemList.Length = showList.Count;
        for (int i = 0; i < showList.Count; i++)
        {
            this.itemList.Elements[i].Show(showList[i]);
        }
        // An empty list shows localized element 53278 as the description. A non-empty str assigned
        // next replaces it.
        if (showList.Count == 0)
        {
			var localStr = NLocalizer.get_single().get_element(53278);
            Description = localStr.get_info();
        }

        if (!string.IsNullOrEmpty(str))
        {
            Description = str;
        }
        if (!string.IsNullOrEmpty(_title))
        {
            Title = _title;
        }

        return this;
    }

    public ItemGroupInfoController SetItems(List<ShowElement> showList, int multiple = 1, string str = null, string _title = null)
    {
        this.itemList.Length = showList.Count;
        for (int i = 0; i < showList.Count; i++)
        {
            this.itemList.Elements[i].Show(showList[i]);
        }
        if (showList.Count == 0)
        {
			var localStr = NLocalizer.get_single().get_element(53278);
            Description = localStr.get_info();
        }

        if (!string.IsNullOrEmpty(str))
        {
            Description = str;
        }
        if (!string.IsNullOrEmpty(_title))
        {
            Title = _title;
        }
        return this;
    }

    public ItemGroupInfoController SetItems(List<ItemSet> atts,int multiple = 1, string str = null, string _title = null)
    {
        List<ShowElement> showList = new List<ShowElement>();
        if (atts != null)
        {
            foreach (ItemSet att in atts)
            {
                // Sets with zero or negative amounts are left out. Each kept count is scaled, so a
                // = 3 with multiple = 2 shows 6.
                if (att.a > 0)
                {
                    // The first icon is used, or 0 when the set has none.
                    showList.Add(new ShowElement((att.icon != null && att.icon.Count > 0) ? att.icon[0] : 0
                        , att.n
                        , att.a * multiple
                        , att.q));
                }
            }
        }

        this.itemList.Length = showList.Count;
        for (int i = 0; i < showList.Count; i++)
        {
            this.itemList.Elements[i].Show(showList[i]);
        }
        if (showList.Count == 0)
        {
			var localStr = NLocalizer.get_single().get_element(53278);
            Description = localStr.get_info();
        }

        if (!string.IsNullOrEmpty(str))
        {
            Description = str;
        }
        if (!string.IsNullOrEmpty(_title))
        {
            Title = _title;
        }

        return this;
    }


    /// <summary>
    /// Converts the three reward lists into rows in attribute, equipment, card order, taking icon,
    /// name and quality from static data by each element's id. Null lists are skipped.
    /// </summary>
    public static List<ShowElement> ShowElementList(List<EventMsgRewardElement> atts, List<EventMsgRewardElement> equips, List<EventMsgRewardElement> cards)
    {
        List<ShowElement> showList = new List<ShowElement>();
        if (atts != null)
        {
            foreach (EventMsgRewardElement att in atts)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(att.i), GameCore.NewStaticData.Instance.GetName(att.i), att.a, GameCore.NewStaticData.Instance.GetQuality(att.i)));
            }
        }
        if (equips != null)
        {
            foreach (EventMsgRewardElement equip in equips)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(equip.i), GameCore.NewStaticData.Instance.GetName(equip.i), equip.a, GameCore.NewStaticData.Instance.GetQuality(equip.i)));
            }
        }
        if (cards != null)
        {
            foreach (EventMsgRewardElement card in cards)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(card.i), GameCore.NewStaticData.Instance.GetName(card.i), card.a, GameCore.NewStaticData.Instance.GetQuality(card.i)));
            }
        }
        return showList;
    }

    /// <summary>
    /// Builds one row per ItemSet across every list passed. Its icon comes from the first chance's
    /// id, and its details list holds one ShowElement per chance. A chance with no name falls back
    /// to the static-data name.
    /// </summary>
    public static List<DetailShowElement> DetailShowElementList(params List<ItemSet>[] itemSets)
    {
        List<DetailShowElement> detailDatas = new List<DetailShowElement>();
        for (int i = 0; i < itemSets.Length; i++)
        {
            foreach (ItemSet itemSet in itemSets[i])
            {
                DetailShowElement data = new DetailShowElement(0, string.Empty, 0, 0);
                data.id = (itemSet.i != null && itemSet.i.Count > 0) ? (GameCore.NewStaticData.Instance.GetIconID(itemSet.i[0].i)) : 0;
                data.n = itemSet.n;
                data.quality = itemSet.q;
                data.count = itemSet.a;
                foreach (ItemChance chance in itemSet.i)
                {
                    data.details.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(chance.i), string.IsNullOrEmpty(chance.n) ? GameCore.NewStaticData.Instance.GetName(chance.i) : chance.n, chance.a, GameCore.NewStaticData.Instance.GetQuality(chance.i)));
                }
                // Rows with count 0 are dropped after their details are built; negative counts are
                // kept.
                if (data.count != 0)
                    detailDatas.Add(data);
            }
        }
        return detailDatas;
    }

    public static List<ShowElement> ShowElementList(params List<ItemSet>[] itemSets)
    {
        List<ShowElement> showList = new List<ShowElement>();
        for (int i = 0; i < itemSets.Length; i++)
        {
            foreach (ItemSet itemSet in itemSets[i])
            {
                ShowElement data = new ShowElement(0, string.Empty, 0, 0);
                data.id = (itemSet.icon != null && itemSet.icon.Count > 0) ? (itemSet.icon[0]) : 0;
                // iid takes the id of the set's first chance, while id holds the set's own icon.
                data.iid = (itemSet.i != null && itemSet.i.Count > 0) ? (itemSet.i[0].i) : 0;
                data.n = itemSet.n;
                data.quality = itemSet.q;
                data.count = itemSet.a;
                if (data.count != 0)
                    showList.Add(data);
            }
        }

        return showList;
    }

    public static List<ShowElement> ShowElementListWithEquipDetail(params List<ItemSet>[] itemSets)
    {
        List<ShowElement> showList = new List<ShowElement>();
        for (int i = 0; i < itemSets.Length; i++)
        {
            foreach (ItemSet itemSet in itemSets[i])
            {
                ShowElement data = new ShowElement(0, string.Empty, 0, 0);
                data.id = (itemSet.icon != null && itemSet.icon.Count > 0) ? (itemSet.icon[0]) : 0;
                int num = 0;
                int iid = 0;
                // Counts the chances that static data reports as equipment. iid is set only when
                // exactly one is found; for two equipment chances it stays 0.
                foreach (var itemChance in itemSet.i)
                {
                    if (GameCore.NewStaticData.Instance.IsEquipByID(itemChance.i))
                    {
                        iid = itemChance.i;
                        num++;
                    }
                }

                if (num == 1)
                {
                    data.iid = iid;
                }
                else
                {
                    data.iid=0;
                }
                data.n = itemSet.n;
                data.quality = itemSet.q;
                data.count = itemSet.a;
                if (data.count != 0)
                    showList.Add(data);
            }
        }

        return showList;
    }
    /// <summary>
    /// The button handler runs before the exit callback. The callback is cleared after its call, so
    /// it fires at most once per SetExitCallback.
    /// </summary>
    public void OnLeft()
    {
        if (leftButton.OnClick != null)
        {
            leftButton.OnClick(this, null);
        }

        if (mExitCallback != null)
        {
            mExitCallback();
            mExitCallback = null;
        }
        UIManager.UIHandler.Instance.HideControl("ItemGroupInfoControl");
        UIManager.UIHandler.Instance.HideControl("FailGroupInfoControl");
    }

    public void OnRight()
    {
        if (rightButton.OnClick != null)
        {
            rightButton.OnClick(this, null);
        }
        
        if (mExitCallback != null)
        {
            mExitCallback();
            mExitCallback = null;
        }
        UIManager.UIHandler.Instance.HideControl("ItemGroupInfoControl");
        UIManager.UIHandler.Instance.HideControl("FailGroupInfoControl");
        // Only the right button and OnExit send the confirm event; OnLeft does not.
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ITEM_DIALOG_CONFIM);
    }

    public void SetExitCallback(OnExitCallback cb)
    {
        mExitCallback = cb;
    }

    public void OnExit()
    {
        // The right handler runs on exit only after Init has set needExitCallBack.
        if (needExitCallBack && rightButton.OnClick != null)
        {
            rightButton.OnClick(this, null);
        }
        if (mExitCallback != null)
        {
            mExitCallback();
            mExitCallback = null;
        }
        UIManager.UIHandler.Instance.HideControl("ItemGroupInfoControl");
        UIManager.UIHandler.Instance.HideControl("FailGroupInfoControl");
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ITEM_DIALOG_CONFIM);
    }

    public enum TitleState
    {
        Normal,
        Fail,
        Success
    }

    [Serializable]
    public class ItemGroupItemList
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public ItemGroupInfoItemUS cloneObj;
        private List<ItemGroupInfoItemUS> elements;
        private int length = 0;

        /// <summary>
        /// Requires all three references and an ItemGroupInfoItemUS that reports itself complete.
        /// When they pass, the template row is deactivated as a side effect, so only clones are
        /// ever visible.
        /// </summary>
        public bool Completed
        {
            get
            {
                bool bResult = panel && grid && cloneObj;
                if (bResult)
                {
                    bResult &= panel && grid && cloneObj;
                    if (bResult)
                    {
                        ItemGroupInfoItemUS itemCMP = cloneObj.GetComponent<ItemGroupInfoItemUS>();
                        bResult &= itemCMP != null && itemCMP.Completed;
                        if (bResult)
                        {
                            cloneObj.gameObject.SetActive(false);
                            return bResult;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Created on first access, so the list is never null for callers.
        /// </summary>
        public List<ItemGroupInfoItemUS> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<ItemGroupInfoItemUS>();
                }
                return elements;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                // Growing first reactivates pooled rows from the old length up to the pool size,
                // then clones the template for the rest. With length 2, 3 pooled rows and value 5,
                // row 2 is reactivated and rows 3 and 4 are cloned.
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; i++)
                        {
                            ItemGroupInfoItemUS item = Elements[i];
                            item.gameObject.SetActive(true);
                        }
                        for (int i = Elements.Count; i < value; i++)
                        {
                            // Clones go under the template's parent, keeping its position and
                            // rotation with scale reset to one, so the grid lays them out beside
                            // it.
                            GameObject item = (GameObject)GameObject.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                            item.transform.name = "element:" + i;
                            item.transform.parent = cloneObj.transform.parent;
                            item.transform.localScale = Vector3.one;
                            item.SetActive(true);
                            ItemGroupInfoItemUS itemCom = item.GetComponent<ItemGroupInfoItemUS>();
                            Elements.Add(itemCom);
                        }
                        grid.Reposition();

                    }
                    else
                    {
                        for (int i = (int)length; i < value; i++)
                        {
                            ItemGroupInfoItemUS item = Elements[i];
                            item.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    // Shrinking only deactivates rows, keeping them pooled for a later grow, and
                    // scrolls the panel back to its start.
                    for (int i = (int)value; i < (int)length; i++)
                    {
                        ItemGroupInfoItemUS item = Elements[i];
                        item.gameObject.SetActive(false);
                    }
                    panel.ResetPosition();
                }

                length = value;

            }
        }

        public void Tirm()
        {
            for (int i = elements.Count; i < length; i++)
            {
                UnityEngine.Object.DestroyImmediate(elements[i].gameObject);
            }
        }
    }

    [Serializable]
    public class ItemGroupInfoButton
    {
        public GameObject root;
        public UILabel text;

        /// <summary>
        /// Set through OnClick by callers; Init clears it, so each Init drops the previous handler.
        /// </summary>
        private EventHandler onClick;

        public bool IsShow
        {
            get
            {
                return root.activeSelf;
            }
            set
            {
                root.SetActive(value);
            }
        }

        public string Text
        {
            get
            {
                return text.text;
            }
            set
            {
                text.text = value ?? string.Empty;
            }
        }

        public EventHandler OnClick
        {
            get
            {
                return onClick;
            }
            set
            {
                onClick = value;
            }
        }

        public void Init()
        {
			// Restores the label's localized default text from its own ID.
			var localStr = NLocalizer.get_single().get_element(text.ID);

            text.text = localStr.get_info();
            onClick = null;
        }
    }
}
