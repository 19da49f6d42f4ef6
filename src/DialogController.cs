/*
 * Runs a reusable dialog: Show resets every action button, turns on the set chosen by the
 * DialogStyle, fills title and content from the arguments or from localized ids, and stores the
 * callback and style. Each button handler then passes a short string key to the stored callback,
 * may open a follow-up page or control, and destroys the dialog through UIHandler. In every
 * handler the callback runs first, before navigation and destruction, and is skipped when null.
 * Show must run before any button press, since the handlers read the stored style and callback.
 */
using UnityEngine;

public class DialogController : MonoBehaviour 
{
    #region UI组件
    public GameObject buttonCancel;
    public GameObject buttonCharge;
    public GameObject buttonDuihuan;
    public GameObject buttonConfirm;
    public GameObject buttonBuy;
    public GameObject buttonBuyEnAndSp;
    public GameObject buttonConfirmOnly;
    public GameObject buttonPassWord;
    public GameObject buttonUnlock;
    public GameObject buttonUnlockEx;
    public GameObject buttonClose;
    public UILabel LabelTitle;
    public UILabel LabelContent;
    #endregion

    #region 参数
    /// <summary>
    /// Localized ids used as the fallback when Show receives a null or empty title or content.
    /// </summary>
    public int titleMsgID;                      // 标题ID
    public int contentMsgID;                    // 内容ID
    #endregion

    /// <summary>
    /// Replaced on each Show and invoked by every button handler with a key such as "confirm",
    /// "buy" or "close".
    /// </summary>
    private UIManager.DialogCallback mCallback; // 回调函数
    /// <summary>
    /// Kept so OnBuy can choose where to navigate after the callback.
    /// </summary>
    private UIManager.DialogStyle mStyle;       // Dialog的样式

    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="style">提示框样式</param>
    /// <param name="title">提示框标题</param>
    /// <param name="content">提示框内容</param>
    /// <param name="callback">回调函数</param>
    public void Show(UIManager.DialogStyle style, string title, string content,UIManager.DialogCallback callback,bool isAnim, int[] intParams)
    {
        // 重置
        Reset();

        // Reset has already run, so only the buttons this style turns on are visible, plus the
        // close button Reset shows.
        mCallback = callback;
        mStyle = style;

        // Styles not listed here show only the close button left by Reset.
        switch (style)
        {
            // "确认" "取消"
            case UIManager.DialogStyle.DS_ConfirmCancel:
                buttonConfirm.SetActive(true);
                buttonCancel.SetActive(true);
                break;

            // "关闭"
            case UIManager.DialogStyle.DS_ConfirmOnly:
                buttonConfirmOnly.SetActive(true);
                break;

            // "充值" "取消"
            case UIManager.DialogStyle.DS_RechargeCancel:
                buttonCharge.SetActive(true);
                buttonCancel.SetActive(true);
                break;

            //"兑换"   "取消"
            case UIManager.DialogStyle.DS_RechargeQiuPiaoCancel:
                buttonDuihuan.SetActive(true);
                buttonCancel.SetActive(true);
                break;

            // "购买" "取消"
            case UIManager.DialogStyle.DS_BuyCancel:
            // All five buy styles share one buy button; OnBuy later tells them apart through
            // mStyle.
            case UIManager.DialogStyle.DS_BuyCoinCancel:
            case UIManager.DialogStyle.DS_BuyGemStoneCancel:
            case UIManager.DialogStyle.DS_BuySpecialNoteCancel:
            case UIManager.DialogStyle.DS_BuyNormalNoteCancel:
                buttonBuy.SetActive(true);
                buttonCancel.SetActive(true);
                break;

            // "购买" "取消"
            case UIManager.DialogStyle.DS_BuyEnAndSpCancel:
                buttonBuyEnAndSp.SetActive(true);
                buttonCancel.SetActive(true);
                break;

            // "密码"
            case UIManager.DialogStyle.DS_SecondPassword:
                buttonPassWord.SetActive(true);
                break;
            case UIManager.DialogStyle.DS_UnlockRetiredChapter:
                buttonUnlock.SetActive(true);
                buttonUnlockEx.SetActive(true);
                // This style needs intParams with at least three entries: indexes 0 and 1 are
                // formatted into the star labels with strings 9000023 and 9000024, and index 2 is
                // shown as plain text on the unlock button.
                UILabel labelStarRequired = buttonUnlockEx.transform.FindChild("LabelStarRequired").GetComponent<UILabel>();
                UILabel labelStarCurrent = buttonUnlockEx.transform.FindChild("LabelStarCurrent").GetComponent<UILabel>();
                UILabel diamond = buttonUnlock.transform.FindChild("LabelDiamond").GetComponent<UILabel>();
                labelStarRequired.text = NLocalizer.get_single().get_format_info(9000023, intParams[0]);
                labelStarCurrent.text = NLocalizer.get_single().get_format_info(9000024, intParams[1]);
                diamond.text = intParams[2].ToString();
                break;
            case UIManager.DialogStyle.DS_RecordCancel:
                buttonConfirm.SetActive(true);
                buttonCancel.SetActive(true);
                // Reuses the confirm button with its label text replaced, so pressing it still
                // sends "confirm".
                UILabel btnrecord = buttonConfirm.transform.FindChild("LabelConfirm").GetComponent<UILabel>();
                btnrecord.text = "RECORD";
            
                break;

            default:
                break;
        }

        // A null or empty title falls back to the localized titleMsgID text; content falls back to
        // contentMsgID the same way.
        if (string.IsNullOrEmpty(title))
        {
            LabelTitle.text = NLocalizer.get_single().get_info(titleMsgID);
        }
        else
        {
            LabelTitle.text = title;
        }

        if (string.IsNullOrEmpty(content))
        {
            LabelContent.text = NLocalizer.get_single().get_info(contentMsgID);
        }
        else
        {
            LabelContent.text = content;
        }

        // The Animation component is toggled only when one is attached; isAnim false disables it.
        if (this.animation != null)
        {
            this.animation.enabled = isAnim;
        }
    }

    #region 按钮动作
    /// <summary>
    /// "确定" 按钮动作
    /// </summary>
    private void OnConfirm()
    {
        if (mCallback != null)
        {
            mCallback("confirm");
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// "充值" 按钮动作
    /// </summary>
    private void OnRecharge()
    {
        if (mCallback != null)
        {
            // Opens the recharge page after the callback, then destroys the dialog.
            mCallback("recharge");
        }

        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage");
        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    private void OnDuihuan()
    {
        if (mCallback != null)
        {
            // Sends the same "recharge" key as OnRecharge but opens BuyTicketsControl instead of
            // the recharge page.
            mCallback("recharge");
        }
        UIManager.UIHandler.Instance.ShowControl("BuyTicketsControl");

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// "解锁" 按钮动作
    /// </summary>
    private void OnUnlock()
    {
        if (mCallback != null)
        {
            mCallback("unlock");
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// "购买" 按钮动作
    /// </summary>
    private void OnBuy()
    {
        if (mCallback != null)
        {
            mCallback("buy");
        }

        // Gem-stone, generic, normal-note and special-note styles open ShopViewPage; the coin
        // style stores SupplyParams on UIHelper before showing SupplyControl; any other style only
        // destroys the dialog.
        switch (mStyle)
        {
            // 道具购买:跳转道具商店
            case UIManager.DialogStyle.DS_BuyGemStoneCancel:           
                UIManager.UIHandler.Instance.ShowPage("ShopViewPage");
                break;

            // 铜钱不足:调转供应界面
            case UIManager.DialogStyle.DS_BuyCoinCancel:
                Single<UIManager.UIHelper>.Instance.CurPagePrams = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL, "SupplyControl", 3);
                UIManager.UIHandler.Instance.ShowControl("SupplyControl");
                UIManager.UIHandler.Instance.DestroyDialog(gameObject);
                break;

            // 购买:跳转商店界面
            case UIManager.DialogStyle.DS_BuyCancel:
                UIManager.UIHandler.Instance.ShowPage("ShopViewPage");
                break;

            case UIManager.DialogStyle.DS_BuyNormalNoteCancel:
                UIManager.UIHandler.Instance.ShowPage("ShopViewPage");
                break;

            case UIManager.DialogStyle.DS_BuySpecialNoteCancel:
                UIManager.UIHandler.Instance.ShowPage("ShopViewPage");
                break;
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// 行动力&精力不足:转跳补给界面
    /// </summary>
    private void OnBugEnAndSp()
    {
        if (mCallback != null)
        {
            mCallback("buyEnAndSp");
        }
        // Opens SupplyControl without storing SupplyParams first, unlike the coin case in OnBuy.
        UIManager.UIHandler.Instance.ShowControl("SupplyControl");//转跳补给界面
        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// "关闭" 按钮动作
    /// </summary>
    private void OnClose()
    {
        if (mCallback != null)
        {
            mCallback("close");
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    /// <summary>
    /// 二级密码的按钮动作
    /// </summary>
    private void OnPasswordOk()
    {
        if (mCallback != null)
        {
            // The OK handler reports the key "wrong" to the callback; what that key means is left
            // to the caller.
            mCallback("wrong");
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }

    private void OnPasswordCancel()
    {
        if (mCallback != null)
        {
            mCallback("cancel");
        }

        UIManager.UIHandler.Instance.DestroyDialog(gameObject);
    }
    #endregion
    /// <summary>
    /// Baseline for every Show: hides each action button, including both unlock buttons, and leaves
    /// buttonClose visible for all styles.
    /// </summary>
    private void Reset()
    {
        Debug.Log("DialogController Reset");
        buttonCancel.SetActive(false);
        buttonCharge.SetActive(false);
        buttonDuihuan.SetActive(false);
        buttonBuy.SetActive(false);
        buttonBuyEnAndSp.SetActive(false);
        buttonConfirm.SetActive(false);
        buttonConfirmOnly.SetActive(false);
        buttonPassWord.SetActive(false);
        buttonUnlock.SetActive(false);
        buttonUnlockEx.SetActive(false);
        buttonClose.SetActive(true);  
    }
}
