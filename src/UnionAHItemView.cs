/*
 * Shows one auction entry and drives bidding on it. SyncDataToUI copies the model into the labels
 * and button, plays the leave tween on the old owner or price label when it differs from the new
 * one, and wires item clicks to OnDetail. Update counts down to FinishTime using server time, and
 * once that passes it closes betting and resyncs once. OnBet opens a NumberInputView whose buttons
 * call OnComfirm or OnClose by name, and OnComfirm sends the chosen value to UnionTourController.
 */
using UnityEngine;
using System;

using GameCore;
using NetworkFrame;
using UIManager;

public class UnionAHItemView : GUIView<UnionAHItemModel>
{
    public ItemGroupInfoItem Item;

    public UILabel CurrentPriceLabel;
    public UILabel HighestUserLabel;
    public UILabel ButtonLabel;
    public UILabel ExpiredLabel;
    public UILabel CountdownLabel;
    public UIButton Button;

    public UILabel OldPrice;
    public UILabel NewPrice;
    public UILabel OldOwner;
    public UILabel NewOwner;

    /// <summary>
    /// These two fields remember the state last pushed after expiry. The expiry branch in Update
    /// uses them to resync only when something changed, not every frame.
    /// </summary>
    private string _lastCountdownLabel = string.Empty;
    private bool _lastFrameCanBet;
    /// <summary>
    /// Set when the input popup opens. OnComfirm reads the chosen value from it.
    /// </summary>
    private NumberInputView inputView;

    public override void SyncDataToUI()
    {
        Button.EnabledSpriteName = "common_buttonnew01";

        CurrentPriceLabel.text = _data.CurrentPriceHead;
        HighestUserLabel.text = _data.HighestUserNameHead;
        ButtonLabel.text = _data.ButtonLabel;
        ExpiredLabel.text = _data.ExpiredLabel;
        Button.isEnabled = _data.CanBet;
        Button.gameObject.SetActive(_data.ShowButton);

        NewOwner.text = _data.NewHighestUser;
        OldOwner.text = _data.OldHighestUser;

        NewPrice.text = _data.NewPrice;
        OldPrice.text = _data.OldPrice;

        // The label texts are compared right after both were assigned. A difference plays the
        // tweens on the old label so it moves out.
        if (NewOwner.text != OldOwner.text)
            OldOwnerLeave();

        if (NewPrice.text != OldPrice.text)
            OldPriceLeave();

        Item.Show(_data.Item);
        // The UIButtonKeyMessage is added once and reused on later syncs. It sends OnDetail to
        // this object by name, and the added collider makes the item widget clickable.
        if (Item.msg == null)
        {
            Item.msg = Item.gameObject.AddComponent<UIButtonKeyMessage>();
        }
        NGUITools.AddWidgetCollider(Item.gameObject);
        Item.msg.target = this.gameObject;
        Item.msg.functionName = "OnDetail";
        Item.msg.enabled = true;

        _lastFrameCanBet = _data.CanBet;
    }

    void Update()
    {
        if (_data == null)
            return;

        // Example: 125 seconds left gives TotalMinutes 2.08, which is cast to 2, and Seconds 5.
        // These are formatted as 02:05 inside the localized text.
        if (_data.FinishTime > MonoTimer.CurServerTime)
        {
            TimeSpan sp = _data.FinishTime - MonoTimer.CurServerTime;
            ExpiredLabel.text = string.Format(NLocalizer.get_single().get_info(3000446), string.Format("{0:00}:{1:00}", (int)sp.TotalMinutes, sp.Seconds));
        }
        else
        {
            // After expiry this block runs while the saved state differs from the current state.
            // It sets CanBet false and saves the label it writes, so on the next frame both match
            // and SyncDataToUI is not called again.
            if (_lastFrameCanBet != _data.CanBet || _lastCountdownLabel != ExpiredLabel.text)
            {
                _data.CanBet = false;
                _data.ShowButton = false;
                // The expired text depends on whether BetInfo.lt is zero. It is also saved into
                // the model, because SyncDataToUI copies ExpiredLabel from there.
                if (_data.BetInfo.lt == 0)
                    ExpiredLabel.text = NLocalizer.get_single().get_info(30000002);
                else
                    ExpiredLabel.text = NLocalizer.get_single().get_info(3000447);
                _data.ExpiredLabel = ExpiredLabel.text;

                _lastFrameCanBet = _data.CanBet;
                _lastCountdownLabel = ExpiredLabel.text;

                SyncDataToUI();
            }
        }
    }

    private void OnBet()
    {
        NumberInputModel inputModel = new NumberInputModel();

        // The minimum adds mp to cp while cp is below mp, and otherwise adds ip. For example, cp
        // 50 with mp 100 gives 150, and cp 200 with mp 100 and ip 10 gives 210.
        inputModel.MinValue = _data.BetInfo.cp + (_data.BetInfo.cp < _data.BetInfo.mp ? _data.BetInfo.mp : _data.BetInfo.ip);
        // When BetInfo.u equals the player's id, cp is added on top of the bank balance to get the
        // maximum. Otherwise the maximum is the balance alone.
        inputModel.MaxValue = _data.BetInfo.u == GameCore.GameInfo.mPlayerID ?
            GameCore.GameInfo.GetBankInfo(GameCore.BankAttType.Julebu_Gx) + _data.BetInfo.cp :
            GameCore.GameInfo.GetBankInfo(GameCore.BankAttType.Julebu_Gx);

        // The popup opens only if the range is usable. When u is another id, MinValue must not
        // exceed MaxValue; when u is this player and non-zero, betPoint must not exceed MaxValue.
        // If neither holds, nothing happens.
        if ((_data.BetInfo.u != GameCore.GameInfo.mPlayerID && inputModel.MinValue <= inputModel.MaxValue) ||
            (_data.BetInfo.u == GameCore.GameInfo.mPlayerID && _data.BetInfo.u != 0 && _data.betPoint <= inputModel.MaxValue))
            UIHandler.Instance.ShowControl("NumberInputView", delegate(GameObject control)
            {
                // The model is filled inside the show callback, once the control exists. It is
                // assigned to the view last, so the view receives it complete.
                inputModel.CurrentValue = inputModel.MinValue;
                inputModel.LeftHintMsg = NLocalizer.get_single().get_info(3000379);
                inputModel.RightHintMsg = NLocalizer.get_single().get_info(3000380);
                inputModel.ValueChangeDelegate = UnionBetValueChange;
                inputModel.Tip = string.Empty;
                inputModel.LeftHint = string.Format(inputModel.LeftHintMsg, GameCore.GameInfo.GetBankInfo(GameCore.BankAttType.Julebu_Gx));
                inputModel.RightHint = string.Format(inputModel.RightHintMsg, inputModel.MinValue);
                inputModel.ButtonTarget = this.gameObject;
                // Button handlers are looked up as method names on ButtonTarget, so OnComfirm and
                // OnClose must keep these exact names.
                inputModel.LeftBtnFunc = "OnComfirm";
                inputModel.RightBtnFunc = "OnClose";
                inputModel.CloseBtnFunc = "OnClose";
                inputModel.LeftBtnLabel = NLocalizer.get_single().get_info(24001);
                inputModel.RightBtnLabel = NLocalizer.get_single().get_info(24002);
                inputView = control.GetComponent<NumberInputView>();
                inputView.Data = inputModel;
            });
    }

    public void OnClose()
    {
        UIHandler.Instance.HideControl("NumberInputView");
    }

    public void OnComfirm()
    {
        if (inputView != null && inputView.Data != null)
        {
            // Sends the item's Id and cp together with the current value, which
            // UnionBetValueChange has already clamped. The popup closes whether or not a request
            // was sent.
            UnionTourController.Instance.RequestCreatingBet(_data.Id, _data.cp, inputView.Data.CurrentValue);
        }
        OnClose();
    }

    private void UnionBetValueChange(NumberInputModel model, int value)
    {
        if (model == null)
            return;

        // Keeps any entered value within MinValue and MaxValue. For example, a range of 150 to 500
        // turns 900 into 500, and the right hint then shows 500.
        model.CurrentValue = Mathf.Clamp(value, model.MinValue, model.MaxValue);
        model.RightHint = string.Format(model.RightHintMsg, model.CurrentValue);
    }

    private void OnDetail()
    {
        // Only equipment ids open the detail control, in scan style. Any other item id does
        // nothing.
        if (GameCore.NewStaticData.Instance.IsEquipByID(_data.ItemId))
        {
            CommonEquipData cedata = GameCore.NewStaticData.Instance.EquipDataList.GetElement(_data.ItemId);

            UIHandler.Instance.ShowControl("DetailInfoControl", delegate(GameObject control)
            {
                DetailInfoController ctr = control.GetComponent<DetailInfoController>();
                ctr.SetInfo(cedata, ControlStyle.CS_SCAN);
            });
            return;
        }
    }

    //Old Price的动画
    private void OldPriceLeave()
    {
        // Hides the new label and its tweens, then enables the old one. Reset followed by
        // Play(true), sent via SendMessage, restarts every component on that object that handles
        // those messages.
        NewPrice.GetComponent<UILabel>().enabled = false;
        NewPrice.GetComponent<TweenPosition>().enabled = false;
        NewPrice.GetComponent<TweenAlpha>().enabled = false;

        OldPrice.GetComponent<UILabel>().enabled = true;
        OldPrice.GetComponent<TweenPosition>().enabled = true;
        OldPrice.GetComponent<TweenAlpha>().enabled = true;

        OldPrice.gameObject.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        OldPrice.gameObject.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);

    }
    /// <summary>
    /// Mirror of OldPriceLeave: hides the old label and restarts the tweens on the new one.
    /// </summary>
    private void NewPriceEnter()
    {
        OldPrice.GetComponent<UILabel>().enabled = false;
        OldPrice.GetComponent<TweenPosition>().enabled = false;
        OldPrice.GetComponent<TweenAlpha>().enabled = false;

        NewPrice.GetComponent<UILabel>().enabled = true;
        NewPrice.GetComponent<TweenPosition>().enabled = true;
        NewPrice.GetComponent<TweenAlpha>().enabled = true;

        NewPrice.gameObject.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        NewPrice.gameObject.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
    }

    //Old Owner的动画
    private void OldOwnerLeave()
    {
        NewOwner.GetComponent<UILabel>().enabled = false;
        NewOwner.GetComponent<TweenPosition>().enabled = false;
        NewOwner.GetComponent<TweenAlpha>().enabled = false;

        OldOwner.GetComponent<UILabel>().enabled = true;
        OldOwner.GetComponent<TweenPosition>().enabled = true;
        OldOwner.GetComponent<TweenAlpha>().enabled = true;

        OldOwner.gameObject.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        OldOwner.gameObject.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);

    }
    private void NewOwnerEnter()
    {
        OldOwner.GetComponent<UILabel>().enabled = false;
        OldOwner.GetComponent<TweenPosition>().enabled = false;
        OldOwner.GetComponent<TweenAlpha>().enabled = false;

        NewOwner.GetComponent<UILabel>().enabled = true;
        NewOwner.GetComponent<TweenPosition>().enabled = true;
        NewOwner.GetComponent<TweenAlpha>().enabled = true;

        NewOwner.gameObject.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        NewOwner.gameObject.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
    }
}
