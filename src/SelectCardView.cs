/*
 * PlayerCardModel holds the per-row state of a card list, SelectCardView pushes that state into a
 * meltania.SelectCardUnit when SyncDataToUI runs, and SelectCardViewPool finds views by the
 * model's Index or resyncs every bound view. The prefab and root are kept in static fields. Init
 * must run once before any CloneImp, because clones build their units from whatever the last Init
 * stored.
 */
using NetworkFrame;
using UnityEngine;

public class PlayerCardModel
{
    public NetworkFrame.Card Card;
    public int Index;
    public GameObject Target;
    public string Info;
    public bool CanSelect;
    public bool CanCheck;
    public bool BeSelected;
    public bool IsCurrentSelect;//是否为当前选中(区分Mark)
    public bool IsCata;
    public bool IsCoin;
    public bool IsHighCard;//是否为高级卡
    public string BtnContent = string.Empty;
    public bool buttonEnable = true;
    /// <summary>
    /// Passed to the unit only when BtnContent is set and CanCheck is false. -1 lets the lineup
    /// label logic run, and any value of 0 or less hides the best-player badge.
    /// </summary>
    public int IsSwitch = -1;
    public NetworkFrame.UInfo mUserInfo;
    public bool isSuperStarInvitation;
    public PlayerCardModel()
    {
    }
    public void update_info(NetworkFrame.Card _card, int _index, GameObject _target, NetworkFrame.UInfo _mUserInfo = null)
    {
        Card = _card;
        Index = _index;
        Target = _target;
        this.mUserInfo = _mUserInfo;
    }

    public void set_btn_active(string content)
    {
        BtnContent = content;
    }

    public void set_tip(string _info)
    {
        Info = _info;
    }
    public void set_Coin()
    {
        IsCoin = true;
    }
}

public class SelectCardView : GUIView<PlayerCardModel>
{
    public meltania.SelectCardUnit CardUnit;
    /// <summary>
    /// Static, so every view shares the prefab and root from the most recent Init call.
    /// </summary>
    private static GameObject _prefab;
    private static Transform _root;

    protected override void CloneImp()
    {
        Init(_prefab, _root);
        ItemTransform = CardUnit.gameObject.transform;
    }
    public void Init(GameObject prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;
        CardUnit = new meltania.SelectCardUnit(_prefab, _root);
        CardUnit.set_mark(false);
        ItemTransform = CardUnit.gameObject.transform;
    }
    /// <summary>
    /// One branch is chosen. CanCheck shows the checkbox with no button and isSwitch -1, a
    /// non-empty BtnContent shows the button when BeSelected is true, and otherwise neither is
    /// shown. The settings below are applied on top of that branch.
    /// </summary>
    public override void SyncDataToUI()
    {
        if (_data.CanCheck)
        {
            CardUnit.update_info(_data, false, true,-1);
        }
        else if (!string.IsNullOrEmpty(_data.BtnContent)) 
        {
            CardUnit.update_info(_data, _data.BeSelected, false, _data.IsSwitch);
            CardUnit.set_btn_active(_data.BtnContent);
        }
        else
        {
            CardUnit.update_info(_data);
        }
        // Passes no super-star flag, so "look" appears whenever BeSelected is true; SetLookBtn
        // below hides it again for invitations.
        CardUnit.set_mark(_data.BeSelected);
        if (!string.IsNullOrEmpty(_data.BtnContent))
        {
            CardUnit.set_btn_active(_data.BtnContent);
        }
        CardUnit.set_tip(_data.Info,_data.IsCoin);
        // Must follow set_mark and set_btn_active: set_btn_active(string) forces selectability to
        // true, and a false CanSelect here hides the mark highlight that set_mark just enabled.
        CardUnit.set_can_select(_data.CanSelect);
        CardUnit.set_btn_enable(_data.buttonEnable);
        CardUnit.set_cata_enable(_data.IsCata);
        if (_data.IsCurrentSelect)
        {
            CardUnit.set_current_select();
        }
        CardUnit.set_high_select(_data.IsHighCard);
        if(_data.isSuperStarInvitation)
        {
            CardUnit.SetSuperStarInvTip(true);
            CardUnit.SetLookBtn();
        }
        else
        {
            CardUnit.SetSuperStarInvTip(false);
        }
    }
    /// <summary>
    /// Writes BeSelected back into the model so a later SyncDataToUI keeps the same mark.
    /// </summary>
    public void set_mark(bool isMark)
    {

        _data.BeSelected = isMark;
        CardUnit.set_mark(isMark,_data.isSuperStarInvitation);
    }
    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            CardUnit.set_enable(_visible);
        }
    }
}
public class SelectCardViewPool : GUIViewPool<PlayerCardModel>
{

    /// <summary>
    /// Returns the first view bound to data whose Index matches; views without data are skipped. If
    /// nothing matches, it returns false with cardView null.
    /// </summary>
    public bool TryGetCardViewByIndex(int index,out GUIView<PlayerCardModel> cardView)
    {
        cardView = null;
        foreach (var item in _viewList)
        {
            if (item.Data != null && item.Data.Index == index)
            {
                cardView = item;
                return true;
            }
        }
        return false; 
    }
    /// <summary>
    /// Resyncs only views that currently hold data.
    /// </summary>
    public void updateSelect()
    {
        foreach (var item in _viewList)
        {
            if (item.Data != null)
            {
                item.SyncDataToUI();
            }
        }
    }
    /// <summary>
    /// Same search as TryGetCardViewByIndex, but returns the matching view's unit directly, or null
    /// when no view matches.
    /// </summary>
    public meltania.SelectCardUnit GetCardUnitByIndex(int index)
    {
        foreach (var item in _viewList)
        {
            if (item.Data != null && item.Data.Index == index)
            {
                return (item as SelectCardView).CardUnit;
            }
        }
        return null; 
    }
}
