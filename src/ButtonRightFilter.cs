/*
 * Gates a button behind a feature right that depends on player level and VIP level. Awake or the
 * first OnEnable registers with RightsMgr under id; the required values come back in needData, and
 * RightsMgr invokes LevelOrVipLevelUpdate, which passes current values to Show. Show decides
 * whether the right is met and, according to needData.btn, hides the object, disables the button,
 * or arms a dialog. FilterAction, hooked into the button message components, reads that state on
 * click. The inited flag keeps registration to once until Refresh or OnDestroy unregisters.
 */
using UnityEngine;

public class ButtonRightFilter : MonoBehaviour
{
    public int id;
    public int title_id;
    public UIButton button;
    public UIButtonMessage buttonMessage;
    public UIButtonKeyMessage buttonKeyMessage;

    private bool inited = false;
    private NetworkFrame.FeatureRight needData;
    private bool showDialog = false;
    public bool isEnabled = true;
    private UIManager.DialogStyle dialogStyle;
    public bool isFilterd = true; //当CheckPet类型走新的流程的时候，阻止UIButtonMessage.OnClick 和 UIButtonKeyMessage.Update继续走老流程

    public int ID
    {
        get { return id; }
    }

    /// <summary>
    /// Reading IsEnabled or IsFilterd before initialisation triggers the registration and a
    /// RightsMgr.InitiativeUpdate, so the returned value reflects current rights.
    /// </summary>
    public bool IsEnabled
    {
        get 
        {
            if (!inited)
            {
                OnEnable();
            }
            return isEnabled;
        }
        private set
        {
            isEnabled = value;
        }
    }

    public bool IsFilterd
    {
        get
        {
            if (!inited)
            {
                OnEnable();
            }
            return isFilterd;
        }
        set
        {
            isFilterd = value;
        }
    }

    public string Message
    {
        get { return needData.msg; }
    }

    void Awake()
    {
        if (buttonMessage)
        {
            buttonMessage.filterAction += FilterAction;
        }
        if (buttonKeyMessage)
        {
            buttonKeyMessage.filterAction += FilterAction;
        }

        // Awake and OnEnable share the same guarded initialisation; whichever runs first calls
        // button.Awake and registers, and the other skips it.
        if (!inited)
        {
          
            if (button != null)
            {
                button.Awake();
            }

            inited = true;

            needData = RightsMgr.Rigister(ID, LevelOrVipLevelUpdate);
        }
    }

    public void OnEnable()
    {
        if (!inited)
        {
            if (button != null)
            {
                button.Awake();
            }

            inited = true;
          
            needData = RightsMgr.Rigister(ID, LevelOrVipLevelUpdate);
        }

        // Runs on every enable, not just the first, so a re-enabled button is re-evaluated against
        // current rights.
        RightsMgr.InitiativeUpdate(LevelOrVipLevelUpdate);
    }

    public void Refresh(int newId)
    {
        // Unregisters under the old id before id changes; inited is cleared so OnEnable registers
        // the new id.
        if (inited)
        {
            RightsMgr.UnRegister(ID, LevelOrVipLevelUpdate);
            inited = false;
        }
        
        id = newId;

        this.OnEnable();
    }
    
    private void OnDestroy()
    {
        if (buttonMessage)
        {
            buttonMessage.filterAction -= FilterAction;
        }
        if (buttonKeyMessage)
        {
            buttonKeyMessage.filterAction -= FilterAction;
        }

        RightsMgr.UnRegister(ID, LevelOrVipLevelUpdate);
    }

    private void LevelOrVipLevelUpdate(NetworkFrame.FeatureRight data)
    {
        if (this == null || this.gameObject == null 
            || !this.enabled
            || needData == null || data == null)
        {
            return;
        }
        // An object hidden by its own NotShow rule still takes updates so it can be shown again.
        bool hiddenByRule = !isEnabled && (RightsMgr.ForbiddenType)needData.btn == RightsMgr.ForbiddenType.NotShow;
        // Apart from that case, updates are ignored while the object is inactive; OnEnable
        // requests an update when it comes back.
        if (!hiddenByRule
            && (!this.gameObject.activeInHierarchy 
            || !this.gameObject.activeSelf))
        {
            return;
        }
        Show(data);
    }

    private void Show(NetworkFrame.FeatureRight currentData)
    {
        // If needData marks no level or VIP requirement, condition stays true and dialogStyle
        // keeps its last value.
        bool condition = true;
        if (needData.IsLevelAndVip)
        {
            // With andor 1 either requirement suffices: needing lv 10 and vip 3, a player at lv 12
            // and vip 0 passes. Otherwise both are needed, and the same player fails.
            if (needData.andor == 1)
            {
                dialogStyle = UIManager.DialogStyle.DS_RechargeCancel;
                condition = !(currentData.lv < needData.lv && currentData.vip < needData.vip);
            }
            else
            {
                dialogStyle = UIManager.DialogStyle.DS_ConfirmOnly;
                condition = currentData.lv >= needData.lv && currentData.vip >= needData.vip;
            }
        }
        else if (needData.IsLevel)
        {
            dialogStyle = UIManager.DialogStyle.DS_ConfirmOnly;
            condition = currentData.lv >= needData.lv;

        }
        else if (needData.IsVipLevel)
        {
            dialogStyle = UIManager.DialogStyle.DS_RechargeCancel;
            condition = currentData.vip >= needData.vip;
            
        }

        //设置状态
        if (condition != isEnabled)
        {
            // State changes only when the result flips; because isEnabled starts true, a met right
            // on the first update changes nothing. The object and button are first reset to
            // visible and enabled, then the forbidden type reapplies only its own restriction.
            gameObject.SetActive(true);
            if (button)
            {
                button.isEnabled = true;
            }
            showDialog = false;
            isEnabled = condition;
            switch ((RightsMgr.ForbiddenType)needData.btn)
            {
                case RightsMgr.ForbiddenType.NotShow:
                    gameObject.SetActive(condition);
                    break;
                case RightsMgr.ForbiddenType.DisableState:
                    if (button)
                    {
                        button.isEnabled = condition;
                    }
                    break;
                case RightsMgr.ForbiddenType.PopUpMessage:
                    showDialog = !condition;
                    break;
            }
        }
    }

    private bool FilterAction()
    {
        if (!isFilterd)
        {
            return false;
        }

        // Returns true when it shows the dialog or the right is unmet, and false when isFilterd is
        // off or the right is met. A nonzero title_id selects the ShowDialog overload that takes a
        // title.
        if (showDialog)
        {
            if (title_id == 0)
            {
                UIManager.UIHandler.Instance.ShowDialog(dialogStyle, null, needData.msg);
            }
            else
            {
                UIManager.UIHandler.Instance.ShowDialog(dialogStyle, title_id, needData.msg, false);
            }
            return true;
        }
        else if (!isEnabled)
        {
            return true;
        }
        return false;
    }
}
