/*
 * Builds the display data for each row of an equipment selection list and binds that data to
 * pooled row views. SelectEquipModel.Create turns one Equip into a model, using the mode string
 * "SCAN", "SELL" or "SWITCH" to pick the tip text, button label, checkbox and selectability.
 * SelectEquipView then copies the model into its SelectEquipUnit whenever SyncDataToUI runs.
 * SelectEquipViewPool finds rows by the model's Index, or resyncs every bound row. The prefab and
 * root are kept in static fields by Init, so CloneImp depends on Init having run on some view
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using meltania;

/// <summary>
/// Plain data for one row. Create fills it, SelectEquipView.SyncDataToUI reads it, and
/// SelectEquipView.set_mark writes BeSelected back into it.
/// </summary>
public class SelectEquipModel
{
    /// <summary>
    /// Starts empty. SyncDataToUI treats a non-empty value as the signal to take the button path.
    /// </summary>
    public string BtnContent = string.Empty;
    public Equip Equip;
    public int Index;
    public GameObject Target;
    public string Info;
    public bool IsBtnEnable;
    public bool CanSelect;
    /// <summary>
    /// Reaches the unit's mark only while CanSelect is true.
    /// </summary>
    public bool BeSelected;
    public bool IsCurrent;
    /// <summary>
    /// Set only by SELL mode, for items whose s is not positive. SyncDataToUI checks it before any
    /// other path.
    /// </summary>
    public bool IsCheckBox;

    /// <summary>
    /// Drives SelectEquipUnit.set_high_select, which shows the HeadNew object.
    /// </summary>
    public bool IsHighEquip;

    public SelectEquipModel() { }
    public void update_info(Equip equip, int index, GameObject target){
        Equip = equip;
        Index = index;
        Target = target;
    }
    public void set_tip(string str)
    {
        Info = str;
    }
    public void set_btn_active(string str, bool b)
    {
        BtnContent = str;
        IsBtnEnable = b;
    }
    public void set_can_select(bool b)
    {
        CanSelect = b;
    }
    public void set_current_select()
    {
        IsCurrent = true;
    }
    /// <summary>
    /// An unrecognised type returns a blank model: empty BtnContent, null Info and CanSelect false.
    /// Every SCAN branch makes the row selectable with button text 3000147; the branches differ
    /// only in their tip.
    /// </summary>
    public static SelectEquipModel Create(string type, Equip equip, int index, GameObject target, int position, int slot, bool islea = false, bool ishigh = false)
    {
        switch (type)
        {
            case "SCAN":
                SelectEquipModel _scan_model = new SelectEquipModel();
                _scan_model.update_info(equip, index, target);

                // A positive s goes to GameInfo.GetEquipSlot, and the layout name of that slot is
                // appended in orange after text 14002.
                if (equip.s > 0)
                {
                    _scan_model.set_tip(NLocalizer.get_single().get_info(14002) + Utility.OrangeColor(GameInfo.GetLayoutName(GameInfo.GetEquipSlot(equip.s).position)));
                    _scan_model.set_can_select(true);
                    _scan_model.set_btn_active(NLocalizer.get_single().get_info(3000147), true);
                }
                else if (NewStaticData.is_bizhang(equip.i))
                {
                    // The limit is maxLevel from BiZhangQuality indexed by data.q. With maxLevel
                    // 10, lv 10 gets tip 14004 and lv 9 gets an empty tip.
                    if (equip.lv >= NewStaticData.Instance.BiZhangQuality[equip.data.q].maxLevel)
                    {
                        _scan_model.set_tip(NLocalizer.get_single().get_info(14004));
                        _scan_model.set_can_select(true);
                        _scan_model.set_btn_active(NLocalizer.get_single().get_info(3000147), true);
                    }
                    else
                    {
                        _scan_model.set_tip(string.Empty);
                        _scan_model.set_can_select(true);
                        _scan_model.set_btn_active(NLocalizer.get_single().get_info(3000147), true);
                    }
                }
                else
                {
                    // Other items use qh from their CommonEquipData as the limit, with the same
                    // tip rule.
                    if (equip.lv >= (NewStaticData.Instance.GetData(equip.data._id) as CommonEquipData).qh)
                    {
                        _scan_model.set_tip(NLocalizer.get_single().get_info(14004));
                        _scan_model.set_can_select(true);
                        _scan_model.set_btn_active(NLocalizer.get_single().get_info(3000147), true);
                    }
                    else
                    {
                        _scan_model.set_tip(string.Empty);
                        _scan_model.set_can_select(true);
                        _scan_model.set_btn_active(NLocalizer.get_single().get_info(3000147), true);
                    }
                }

                return _scan_model;
            case "SELL":
                SelectEquipModel _sell_model = new SelectEquipModel();
                _sell_model.update_info(equip, index, target);
                // When islea is true nothing is set, so the row has a null tip, CanSelect false
                // and no checkbox.
                if (islea)
                {
                }
                else if (equip.s > 0)
                {
                    // Rows with a positive s show tip 14003 and cannot be selected.
                    _sell_model.set_tip(NLocalizer.get_single().get_info(14003));
                    _sell_model.set_can_select(false);
                }
                else
                {
                    // The tip is the sell price for this id and level, written as text. IsCheckBox
                    // gives the row a checkbox.
                    _sell_model.set_tip(NewStaticData.Instance.GetEquipSellPrice(equip.data._id,equip.lv).ToString());
                    _sell_model.set_can_select(true);
                    _sell_model.IsCheckBox = true;
                }

                return _sell_model;
            case "SWITCH":
                SelectEquipModel _switch_model = new SelectEquipModel();
                _switch_model.update_info(equip, index, target);
                if (islea)
                {
                  _switch_model.set_tip(string.Empty);
                    
                      // Looks for a slot whose value equals equip._id and uses the key as the
                      // slot. If several entries match, the last one decides the tip.
                      foreach (KeyValuePair<int, int> kv in PlayerTrainDatar.m_leagear_list)
                    {
                        if (kv.Value == equip._id)
                        {
                            _switch_model.set_tip(NLocalizer.get_single().get_info(14002) + Utility.OrangeColor(GameInfo.GetLayoutName(GameInfo.GetEquipSlot(kv.Key).position)));
                            ishigh = false;
                        }
                    }
                  
                }
                else if (equip.s > 0)
                {
                    _switch_model.set_tip(NLocalizer.get_single().get_info(14002) + Utility.OrangeColor(GameInfo.GetLayoutName(GameInfo.GetEquipSlot(equip.s).position)));
                    ishigh = false;
                }
                else
                {
                    _switch_model.set_tip(string.Empty);
                }
                // This ends up true only when the caller passed ishigh and the item was found in
                // no slot. Every SWITCH row is selectable, with button text 11113.
                _switch_model.IsHighEquip = ishigh;
                _switch_model.set_can_select(true);
                _switch_model.set_btn_active(NLocalizer.get_single().get_info(11113), true);

                return _switch_model;
            default:
                return new SelectEquipModel();
        }
    }
}

/// <summary>
/// Each view owns one SelectEquipUnit, created in Init. _prefab and _root are static and shared by
/// every instance.
/// </summary>
public class SelectEquipView : GUIView<SelectEquipModel>
{
    private static GameObject _prefab;
    private static Transform _root;

    public SelectEquipUnit EquipUnit;

    public SelectEquipView() {}

    /// <summary>
    /// Uses the prefab and root stored by the most recent Init call on any view.
    /// </summary>
    protected override void CloneImp()
    {
        Init(_prefab, _root);
        ItemTransform = EquipUnit.gameObject.transform;
    }

    /// <summary>
    /// Overwrites the shared statics, creates a new unit and starts it unmarked.
    /// </summary>
    public void Init(GameObject prefab,Transform root) 
    {
        _prefab = prefab;
        _root = root;
        EquipUnit = new SelectEquipUnit(_prefab, _root);
        EquipUnit.set_mark(false);

        ItemTransform = EquipUnit.gameObject.transform;
    }

    /// <summary>
    /// Picks exactly one of three paths, in this order: checkbox, then button content, then plain.
    /// The later calls then settle the marks. set_btn_active hides them, set_mark shows them if
    /// BeSelected, set_can_select hides them again if CanSelect is false, and set_current_select
    /// hides them last. So the marks stay visible only for a row that is selectable, selected and
    /// not current.
    /// </summary>
    public override void SyncDataToUI()
    {
        if (_data.IsCheckBox)
        {
            EquipUnit.update_info(_data.Equip, _data.Index, _data.Target, false, true);
        }
        else if (!string.IsNullOrEmpty(_data.BtnContent)) 
        {
            // The fourth argument sets the unit's button visibility, so the button appears only
            // while BeSelected is true.
            EquipUnit.update_info(_data.Equip, _data.Index, _data.Target, _data.BeSelected);
            EquipUnit.set_btn_active(_data.BtnContent, false);
        }
        else
        {
            EquipUnit.update_info(_data.Equip, _data.Index, _data.Target);
        }

        EquipUnit.set_tip(_data.Info);
        if (_data.CanSelect) 
        {
            EquipUnit.set_mark(_data.BeSelected);
        }
        EquipUnit.set_can_select(_data.CanSelect);
        if (_data.IsCurrent) 
        { 
            EquipUnit.set_current_select();
        }

        EquipUnit.set_high_select(_data.IsHighEquip);
    }

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            // After the base setter runs, the base's _visible flag decides whether the unit's
            // GameObject is active.
            base.Visible = value;
            EquipUnit.set_enable(_visible);
        }
    }

    /// <summary>
    /// Stores the flag in the model first so that a later SyncDataToUI reproduces it. This call
    /// does not check CanSelect.
    /// </summary>
    public void set_mark(bool b)
    {
        _data.BeSelected = b;
        EquipUnit.set_mark(_data.BeSelected);
    }
}

public class SelectEquipViewPool : GUIViewPool<SelectEquipModel>
{

    /// <summary>
    /// Does a linear scan that skips views without data and returns the first view whose Index
    /// matches. If none matches, equipView is null and the result is false.
    /// </summary>
    public bool TryGetEquipViewByIndex(int index, out GUIView<SelectEquipModel> equipView)
    {
        equipView = null;
        foreach(GUIView<SelectEquipModel> view in _viewList)
        {
            if (view.Data != null)
            {
                if (view.Data.Index == index)
                {
                    equipView = view;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Re-applies every bound model, for example after set_mark has changed BeSelected on some
    /// rows.
    /// </summary>
    public void updateSelect() 
    {
        foreach (GUIView<SelectEquipModel> view in _viewList)
        {
            if (view.Data != null)
            {
                view.SyncDataToUI();
            }
        }
    }

    /// <summary>
    /// Uses the same search as TryGetEquipViewByIndex but returns the view's unit, or null when no
    /// index matches.
    /// </summary>
    public SelectEquipUnit GetEquipUnitByIndex(int index)
    {
        foreach (GUIView<SelectEquipModel> view in _viewList)
        {
            if (view.Data != null)
            {
                if (view.Data.Index == index)
                {
                    return ((view as SelectEquipView).EquipUnit);
                }
            }
        }
        return null;
    }
}
