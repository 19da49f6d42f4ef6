/*
 * Shows up to two resource costs on a button, or a cash price instead, and vets clicks against the
 * player's balance. Awake hooks FilterAction onto whichever button message components are assigned
 * and renders the initial cost; OnDestroy removes the hooks. Every SetMoney overload ends in the
 * four-argument one, which stores the types and clamped amounts that FilterAction later compares
 * against GameInfo.
 */
using UnityEngine;
using System;
using UIManager;
using GameCore;

public class CostMoneyBtnController : MonoBehaviour {

    public UIButton button;
    public UIButtonMessage buttonMessage;       // 代理需要消耗兑换物品属性的方法
    public UIButtonKeyMessage keyMessage;       // 代理需要消耗兑换物品属性的方法
    public UILabel text;
    public bool disableFilter = false;

    [HideInInspector]
    public GameObject first;
    [HideInInspector]
    public UISprite icon;						// 前面资源显示的图标
    [HideInInspector]
    public UILabel unmberText;					// 前面资源显示的文本
    [HideInInspector]
    public int number = 0;						// 默认的需要的资源数（耗损）
    public UIManager.DialogStyle dialogStyle = UIManager.DialogStyle.DS_RechargeCancel;
    public GameCore.BankAttType attType = GameCore.BankAttType.Game_Coin;	// 默认类型为货币
    /// <summary>
    /// 0 means no title, and the dialog is then shown with a null title.
    /// </summary>
    public int titleID;							// 标题ID
    public int msgID = 1030;					// 消息ID
    [HideInInspector]
    public GameObject second;
    [HideInInspector]
    public UISprite icon1;
    [HideInInspector]
    public UILabel unmberText1;
    public GameCore.BankAttType attType1;
    public int number1 = 0;
    public UIManager.DialogStyle dialogStyle1 = UIManager.DialogStyle.DS_RechargeCancel;
    public int msgID1;
    /// <summary>
    /// Optional check run before the balance checks. When it returns true, FilterAction returns
    /// true without showing any dialog.
    /// </summary>
    public System.Func<bool> filter;
    public GameObject cashGo;
    public UILabel cashNumLabel;

    void Awake() {

        if (buttonMessage) {
            buttonMessage.filterAction += FilterAction;
        }
        if (keyMessage) {
            keyMessage.filterAction += FilterAction;
        }
        SetMoney(attType, number);
    }

    void OnDestroy() {
        if (buttonMessage) {
            buttonMessage.filterAction -= FilterAction;
        }
        if (keyMessage) {
            keyMessage.filterAction -= FilterAction;
        }
        
    }

    /// <summary>
    /// Returns true when the custom filter says so, or when either resource balance is below its
    /// cost, after showing that resource's dialog. Returns false when disableFilter is set or all
    /// checks pass. The first resource is checked before the second, so at most one dialog appears.
    /// </summary>
    bool FilterAction() {
        if (disableFilter) {
            return false;
        }
        if (filter != null && filter()) {
            return true;
        }
        if (attType != GameCore.BankAttType.None && GameCore.GameInfo.GetAttElement(attType) < number) {
            if (titleID == 0) {
                UIManager.UIHandler.Instance.ShowDialog(dialogStyle, null, msgID, false);
            } else {
                UIManager.UIHandler.Instance.ShowDialog(dialogStyle, titleID, msgID, false);
            }
            // For this dialog style, SupplyParams gets 1 when the resource is Energy and 2 for any
            // other type.
            if (dialogStyle == UIManager.DialogStyle.DS_BuyEnAndSpCancel) {
                if (attType == GameCore.BankAttType.Energy) {
                    UIManager.UIHelper.Instance.CurPagePrams  = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",1);
                } else {
                    UIManager.UIHelper.Instance.CurPagePrams = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",2);
                }
            }
            return true;
        }
        if (attType1 != GameCore.BankAttType.None && GameCore.GameInfo.GetAttElement(attType1) < number1) {
            UIManager.UIHandler.Instance.ShowDialog(dialogStyle1, null, msgID1, false);
            if (dialogStyle == UIManager.DialogStyle.DS_BuyEnAndSpCancel) {
                if (attType == GameCore.BankAttType.Energy) {
                    UIManager.UIHelper.Instance.CurPagePrams  = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",1);
                } else {
                    UIManager.UIHelper.Instance.CurPagePrams = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",2);
                }
            }
            return true;
        }
        return false;
    }

    public void SetMoney(int number) {
        this.number = number;
        SetMoney(attType, number);
    }

    public void SetMoney(int number, int number1) {
        this.number = number;
        this.number1 = number1;
        SetMoney(attType, number, attType1, number1);
    }

    /// <summary>
    /// Keeps the stored second resource and its amount.
    /// </summary>
    public void SetMoney(GameCore.BankAttType attType, int number) {
        SetMoney(attType, number, attType1, number1);
    }

    /// <summary>
    /// Negative amounts are stored as 0. first and second must be assigned, unlike cashGo and
    /// cashNumLabel, which are null-checked. Icons arrive through the LoadIcon callback and may be
    /// set after this returns, while the amount labels update at once.
    /// </summary>
    public void SetMoney(GameCore.BankAttType attType, int number, GameCore.BankAttType attType1, int number1) {
        this.attType = attType;
        this.number = Mathf.Max(0, number);
        this.attType1 = attType1;
        this.number1 = Mathf.Max(0, number1);
        if(cashGo != null){
        	cashGo.SetActive(false);
        }
        if (attType != GameCore.BankAttType.None) {
        	first.SetActive(true);
            ResourceLoad.SpriteHandler.Instance.LoadIcon((int)attType, (UIAtlas atlas, UIAtlas.Sprite sprite) =>
            {
                icon.atlas = atlas;
                icon.SetAtlasSprite(sprite);
            });
            unmberText.text = number.ToString();
        }else{
        	first.SetActive(false);
        }

        if (attType1 != GameCore.BankAttType.None) {
        	second.SetActive(true);
            ResourceLoad.SpriteHandler.Instance.LoadIcon((int)attType1, (UIAtlas atlas, UIAtlas.Sprite sprite) =>
            {
                icon1.atlas = atlas;
                icon1.SetAtlasSprite(sprite);
            });

            unmberText1.text = number1.ToString();
        }else{
        	second.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the display to a cash price. The stored resource types and amounts stay as they
    /// were, so FilterAction still checks them.
    /// </summary>
    public void SetCash(double num){
    	first.SetActive(false);
    	second.SetActive(false);
    	if(cashGo != null){
    		cashGo.SetActive(true);
        }
        if(cashNumLabel != null){
        	cashNumLabel.text = "$" + num.ToString();
        }
    }
    
    public void SetState(bool isEnabled) {
        button.isEnabled = isEnabled;
    }
}
