/*
 * Requests the club's training state when the page starts, then loads the row prefab and fills one
 * row per skill of the static skill list, pairing skill i with the server's entry i. The selected
 * row index, mSelected, also serves as the skill id sent in the upgrade request. The upgrade reply
 * refreshes only that row, and UpdateUpgradeInfo writes whatever a row passes it into the upgrade
 * box.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using ResourceLoad;

/// <summary>
/// Guild training page: one row (UnionTrainItemController) a skill of union_gym_list at the club's
/// level for it. The rows push the selected skill's next-level info here, shown in the upgrade box:
/// name, next effect and cost, or the max-level note instead of the button once the skill is at its
/// cap.
/// </summary>
public class UnionTrainPageController : Page
{
    public UILabel NameLabel;
    public UILabel TipLabel;
    public UILabel CostLabel;
    public GameObject UpgradeButton;
    public GameObject MaxLevelTip;
    public UIGrid Grid;

    /// <summary>
    /// Awake sets this and OnDestroy clears it only when it still points here, so a page destroyed
    /// after a newer one has woken does not wipe the newer reference.
    /// </summary>
    static UnionTrainPageController instance = null;

    List<UnionTrainItemController> mItems = new List<UnionTrainItemController>();
    int mSelected = 0;

    public static UnionTrainPageController get_single()
    {
        if (instance == null)
        {
            // Falls back to searching the scene when no Awake has run yet; logs an error and
            // returns null if none is found.
            instance = FindObjectOfType(typeof(UnionTrainPageController)) as UnionTrainPageController;
            if (instance == null)
            {
                Debug.LogError("There needs to be one active UnionTrainPageController in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void UpdateUpgradeInfo(bool _is_level_max, string _name, string _next_tip, int _next_cost)
    {
        if (NameLabel != null)
        {
            NameLabel.text = _name;
        }
        if (TipLabel != null)
        {
            TipLabel.text = _next_tip;
        }
        if (CostLabel != null)
        {
            // At max level the cost is blanked rather than shown, since the button is hidden too.
            CostLabel.text = _is_level_max ? string.Empty : _next_cost.ToString();
        }
        if (UpgradeButton != null)
        {
            UpgradeButton.SetActive(!_is_level_max);
        }
        if (MaxLevelTip != null)
        {
            MaxLevelTip.SetActive(_is_level_max);
        }
    }

    public override void PageStart()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169024u, args, get_train_del, UnionInfo.default_union_error_logic);
    }

    void get_train_del(uint msgId, object msg)
    {
        MsgUnionTrainInfo data = (MsgUnionTrainInfo)msg;
        ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/UnionTrainItem", (UnityEngine.Object prefab) =>
        {
            List<StaticUnionSkillInfo> skills = GameCore.NewStaticData.Instance.UnionSkillList;
            for (int i = 0; i < skills.Count; i++)
            {
                // New rows are created only when there are more skills than existing rows, so a
                // repeated PageStart reuses the rows it already built.
                if (i >= mItems.Count)
                {
                    GameObject obj = ResourceHandler.Instance.Instantiate(prefab, Grid.transform);
                    mItems.Add(obj.GetComponent<UnionTrainItemController>());
                }
                // The server's list is read by the same index as the static list, so it must hold
                // an entry for every skill in the same order.
                mItems[i].SetInfo(skills[i], gameObject, i, i == mSelected, data.data[i]);
            }
            Grid.Reposition();
            // Every row's refresh fills the upgrade box, so the selected one goes last.
            mItems[mSelected].Refresh();
        });
    }

    void OnPressSkillBtn(int key)
    {
        // The old row is deselected before mSelected moves; key is the row index given to SetInfo.
        mItems[mSelected].UpdateInfo(false);
        mSelected = key;
        mItems[mSelected].UpdateInfo(true);
    }

    void OnPressUpgradeBtn()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        // The row index doubles as the skill id, matching the index used to read the server's
        // list.
        args.AddParam("id", mSelected.ToString());
        NetworkHandler.Instance.Request(169025u, args, upgrade_del, UnionInfo.default_union_error_logic);
    }

    void upgrade_del(uint msgId, object msg)
    {
        // mSelected is read when the reply arrives, so a selection change while the request is
        // pending updates the newly selected row.
        mItems[mSelected].UpdateInfo(true, ((MsgUnionTrainInfo)msg).data[mSelected]);
    }
}
