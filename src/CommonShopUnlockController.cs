/*
 * Builds the unlock list for one shop type from static data: each level row of that type that also
 * has shown items becomes one line in a grid. The shop type comes through the UI helper's page
 * parameters, which Show reads and then clears. When the type changes, the scrolled panel is put
 * back to the position and clip range saved on the first Start. Start runs once to save the grid
 * position and show the list. Later OnEnable calls show it again using whatever parameters are
 * pending. Line objects are pooled: they are created from the prefab when needed, reused, and any
 * surplus is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;
using UIManager;

using System.Linq;

public class CommonShopUnlockController : MonoBehaviour
{
    public GameObject MainRoot;
    public UIDraggablePanel DragPanel;
    public UIPanel Panel;
    public UIGrid Grid;
    public CommonShopUnlockLineController LineControllerPref;

    /// <summary>
    /// Set in Start. Unity also calls OnEnable before the first Start, so this flag keeps that
    /// early call from showing anything before the grid's starting position is captured.
    /// </summary>
    private bool mInit = false;
    private bool mIsInitGrid = false;

    /// <summary>
    /// Stays UNKNOWN until parameters arrive; InitLines casts it to int to match static rows.
    /// </summary>
    private CommonShopType m_shop_type = CommonShopType.UNKNOWN;
    /// <summary>
    /// Distinct level values of the current shop type, sorted ascending; ShowLines walks them in
    /// this order.
    /// </summary>
    private List<int> LevelValueList = new List<int>();
    private Dictionary<int, CommonShopLevelInfo> LevelInfoDict = new Dictionary<int, CommonShopLevelInfo>();
    /// <summary>
    /// Shown items of the current shop type, grouped by level; a level with no entry here gets no
    /// line.
    /// </summary>
    private Dictionary<int, List<CommonShopItemInfo>> ItemInfoDict = new Dictionary<int, List<CommonShopItemInfo>>();
    private List<CommonShopUnlockLineController> LineControllerList = new List<CommonShopUnlockLineController>();


    private Vector3 mInitGridPos = Vector3.zero;
    private Vector4 mInitPanelClipRange = Vector4.zero;


    void Awake()
    {
        // Hidden until ShowLines has filled the grid, so a half-built list is never seen.
        MainRoot.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        if (!mInit)
        {
            mInit = true;

            InitGrid();

            Show();
        }
    }

    void OnEnable()
    {
        if (mInit)
        {
            Show();
        }
    }

    private void InitGrid()
    {
        if (!mIsInitGrid)
        {
            // Captured once, before any scrolling, so ResetGrid can return the panel to its
            // starting place.
            mInitGridPos = Panel.gameObject.transform.localPosition;
            mInitPanelClipRange = Panel.clipRange;

            mIsInitGrid = true;
        }
    }

    private void ResetGrid()
    {
        if (mIsInitGrid)
        {
            // Any spring motion is stopped first so it can't pull the panel away from the restored
            // position.
            DragPanel.DisableSpring();
            Panel.gameObject.transform.localPosition = mInitGridPos;
            Panel.clipRange = mInitPanelClipRange;
        }
    }

    private void Show()
    {
        if (!mInit) return;

        CommonShopUnlockParams _param = Single<UIHelper>.Instance.CurPagePrams as CommonShopUnlockParams;
        // The parameters are consumed here, so a later OnEnable with no new parameters keeps the
        // current shop type.
        Single<UIHelper>.Instance.CurPagePrams = null;
        if(_param != null)
        {
            // Only a change of type resets scrolling; reopening the same shop keeps the scroll
            // position.
            if (m_shop_type != _param.m_shop_type)
            {
                ResetGrid();
            }
            m_shop_type = _param.m_shop_type;
        }

        InitLines();
        ShowLines();
    }

    private void InitLines()
    {
        LevelValueList.Clear();
        LevelInfoDict.Clear();
        ItemInfoDict.Clear();
        foreach (CommonShopLevelInfo _level_info in GameCore.NewStaticData.Instance.CommonShopLevelInfoList)
        {
            if (_level_info.t == (int)m_shop_type)
            {
                // A level that appears twice is added to LevelValueList once, and the later row
                // replaces the earlier one in the dictionary.
                if (!LevelInfoDict.ContainsKey(_level_info.lv))
                {
                    LevelValueList.Add(_level_info.lv);
                }
                LevelInfoDict[_level_info.lv] = _level_info;
            }
        }
        List<int> keys1 = LevelInfoDict.Keys.ToList();
        keys1.Sort();

        foreach (CommonShopItemInfo _item_info in GameCore.NewStaticData.Instance.CommonShopItemInfoList)
        {
            // Only items with is_show equal to 1 are listed.
            if (_item_info.t == (int)m_shop_type && _item_info.is_show == 1)
            {
                if(!ItemInfoDict.ContainsKey(_item_info.lv))
                {
                    ItemInfoDict[_item_info.lv] = new List<CommonShopItemInfo>();
                }
                ItemInfoDict[_item_info.lv].Add(_item_info);
            }
        }
        List<int> keys2 = ItemInfoDict.Keys.ToList();
        keys2.Sort();
        LevelValueList.Sort();
    }

    private void ShowLines()
    {
        int count = 0;
        // Example: levels 1, 2 and 3, where level 2 has no shown items, give lines for 1 and 3;
        // count ends at 2 and the third pooled line is hidden. A pool slot is still created for a
        // skipped level, so the pool grows to the level count.
        for(int i = 0;i< LevelInfoDict.Keys.Count;i++)
        {
            if (i >= LineControllerList.Count)
            {
                // New lines are parented under the grid with zero position and unit scale;
                // Grid.Reposition lays them out afterwards.
                GameObject go = UnityEngine.Object.Instantiate(LineControllerPref.gameObject) as GameObject;
                go.transform.parent = Grid.gameObject.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                LineControllerList.Add(go.GetComponent<CommonShopUnlockLineController>());
            }
            if (LevelInfoDict.ContainsKey(LevelValueList[i]) && ItemInfoDict.ContainsKey(LevelValueList[i]))
            {
                LineControllerList[count].SetInfo(LevelInfoDict[LevelValueList[i]], ItemInfoDict[LevelValueList[i]]);
                LineControllerList[count].gameObject.SetActive(true);
                count++;
            }
        }
        // Pooled lines past the filled ones are hidden, not destroyed, so they can be reused for
        // another shop type.
        for(int i = count;i< LineControllerList.Count;i++)
        {
            LineControllerList[i].gameObject.SetActive(false);
        }
        Grid.Reposition();
        SetShowInfos(true);
    }

    private void SetShowInfos(bool show)
    {
        MainRoot.SetActive(show);
    }

    private void OnClose()
    {
        // Hides this control through the UI handler by its registered name.
        UIHandler.Instance.HideControl("CommonShopUnlockControl");
    }
}
