/*
 * Shows a button, disables it or makes it pop up a message depending on whether the player's level
 * and VIP level meet one or more feature requirements. Each ButtonRightGroupItem evaluates its own
 * requirement through RightsMgr callbacks and raises rightStateChanged when its result flips.
 * ButtonRightGroupFilter registers its items itself and treats the group as passing when any item
 * passes. It applies that result in the mode picked by its own feature entry's btn field.
 * RightsMgr.Init must run first, since registration throws until then.
 */
using System;
using UnityEngine;
using UIManager;
using NetworkFrame;

[Serializable]
public class ButtonRightGroupItem
{
    /// <summary>
    /// Key into the static feature table; it selects both the requirement and which RightsMgr event
    /// the item listens to.
    /// </summary>
    public int id;
    [NonSerialized, HideInInspector]
    public bool inited = false;
    [NonSerialized, HideInInspector]
    public FeatureRight needData;
    /// <summary>
    /// Starts true, so a first evaluation that also passes raises no change event.
    /// </summary>
    [NonSerialized, HideInInspector]
    public bool isEnabled = true;

    public event RightsMgr.LevelUpdateCallBack rightStateChanged = null;
    public void OnEnable()
    {
        // The guard stops repeated enables from adding the handler to the RightsMgr event more
        // than once, while the refresh below still runs on every enable.
        if (!inited)
        {
            inited = true;
            needData = RightsMgr.Rigister(id, LevelOrVipLevelUpdate);
        }
        RightsMgr.InitiativeUpdate(LevelOrVipLevelUpdate);
    }
    public void OnDestroy()
    {
        RightsMgr.UnRegister(id, LevelOrVipLevelUpdate);
    }
    public void LevelOrVipLevelUpdate(FeatureRight data)
    {
        Show(data);
    }
    public void Show(FeatureRight currentData)
    {
        bool show = false;
        // With andor 1 either threshold is enough, otherwise both are needed: requiring lv 10 and
        // vip 2, a player at lv 12 and vip 1 passes with andor 1 and fails otherwise.
        if (needData.IsLevelAndVip)
        {
            if (needData.andor == 1)
                show = (currentData.lv >= needData.lv) || !(currentData.vip < needData.vip);
            else
                show = (currentData.lv >= needData.lv) && !(currentData.vip < needData.vip);
        }
        else if (needData.IsLevel)
        {
            show = currentData.lv >= needData.lv;
        }
        else if (needData.IsVipLevel)
        {
            show = currentData.vip >= needData.vip;
        }
        else
            show = true;

        // Only a flip is reported, and listeners receive null rather than the data.
        if (show != isEnabled)
        {
            isEnabled = show;
            if (rightStateChanged != null)
                rightStateChanged.Invoke(null);
        }
    }
    public void FilterAction(object sender, EventArgs args)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, needData.msg);
    }
}

public class ButtonRightGroupFilter : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Last applied group result; starting at true means nothing is applied until the group first
    /// stops passing.
    /// </summary>
    [NonSerialized]
    public bool currentFlag = true;
    public ButtonRightGroupItem[] rights;
    public UIButton button;
    public UIButtonMessage buttonMessage;
    public UIButtonKeyMessage buttonKeyMessage;
    bool inited = false;
    FeatureRight needData;
    bool showDialog = false;

    void Awake()
    {
        if (button != null)
        {
            button.Awake();
        }
    }

    void OnEnable()
    {
        if (!inited)
        {
            inited = true;
            if (buttonMessage)
            {
                buttonMessage.filterAction += FilterAction;
            }
            if (buttonKeyMessage)
            {
                buttonKeyMessage.filterAction += FilterAction;
            }
            // Items are registered here directly rather than through their own OnEnable, so each
            // has needData before the refresh below evaluates it.
            foreach (var r in rights)
            {
                r.needData = RightsMgr.Rigister(r.id, r.LevelOrVipLevelUpdate); ;
                r.rightStateChanged += RightStateChanged;
            }
            needData = RightsMgr.GetRight(id);
        }
        foreach (var r in rights)
        {
            RightsMgr.InitiativeUpdate(r.LevelOrVipLevelUpdate);
        }
    }
    void OnDestroy()
    {
        if (buttonMessage)
        {
            buttonMessage.filterAction -= FilterAction;
        }
        if (buttonKeyMessage)
        {
            buttonKeyMessage.filterAction -= FilterAction;
        }
        foreach (var r in rights)
        {
            RightsMgr.UnRegister(r.id, r.LevelOrVipLevelUpdate);
            r.rightStateChanged -= RightStateChanged;
        }
    }
    void RightStateChanged(FeatureRight data)
    {
        Show();
    }
    void Show()
    {
        bool currentData = false;
        // A single passing item is enough for the whole group to pass.
        foreach (var r in rights)
        {
            if (r.isEnabled)
            {
                currentData = true;
                break;
            }
        }
        if (currentData != currentFlag)
        {
            switch ((RightsMgr.ForbiddenType)needData.btn)
            {
                case RightsMgr.ForbiddenType.NotShow:
                    // Deactivating the object leaves the items subscribed, so a later rights
                    // change can still reach Show and reactivate it.
                    this.gameObject.SetActive(currentData);
                    break;
                case RightsMgr.ForbiddenType.DisableState:
                    if (button)
                    {
                        button.isEnabled = currentData;
                    }
                    break;
                case RightsMgr.ForbiddenType.PopUpMessage:
                    // Nothing is blocked here directly; FilterAction shows the dialog while this
                    // flag is set.
                    showDialog = !currentData;
                    break;
            }

            currentFlag = currentData;
        }
    }
    /// <summary>
    /// Hooked into both message components; returns true while no item passes, and the dialog
    /// appears only in PopUpMessage mode.
    /// </summary>
    bool FilterAction()
    {
        if (showDialog)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, needData.msg);
        }
        return !currentFlag;
    }
}
