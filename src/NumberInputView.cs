using UnityEngine;

/// <summary>
/// Pop-up that asks for a whole number. Typing goes through the model's ValueChangeDelegate (or is
/// clamped to the range when none is set), and the three buttons forward to the model's target
/// under the function names the model gives.
/// </summary>
public class NumberInputView : GUIView<NumberInputModel>
{
    public UIInput ValueInput;
    public UILabel Tip;
    public UILabel LeftHint;
    public UILabel RightHint;
    public UILabel LeftBtnLabel;
    public UILabel RightBtnLabel;

    public override void SyncDataToUI()
    {
        if (ValueInput != null)
        {
            ValueInput.text = _data.CurrentValue.ToString();
        }
        if (Tip != null)
        {
            Tip.text = _data.Tip;
        }
        if (LeftHint != null)
        {
            LeftHint.text = _data.LeftHint;
        }
        if (RightHint != null)
        {
            RightHint.text = _data.RightHint;
        }
        if (LeftBtnLabel != null)
        {
            LeftBtnLabel.text = _data.LeftBtnLabel;
        }
        if (RightBtnLabel != null)
        {
            RightBtnLabel.text = _data.RightBtnLabel;
        }
    }

    /// <summary>
    /// Sent by the input when the player submits; text that is not a number keeps the old value.
    /// </summary>
    void OnSubmit(string _text)
    {
        if (_data == null)
        {
            return;
        }
        int value;
        if (!int.TryParse(_text, out value))
        {
            value = _data.CurrentValue;
        }
        if (_data.ValueChangeDelegate != null)
        {
            _data.ValueChangeDelegate(_data, value);
        }
        else
        {
            _data.CurrentValue = Mathf.Clamp(value, _data.MinValue, _data.MaxValue);
        }
        SyncDataToUI();
    }

    void OnLeft()
    {
        Send(_data == null ? null : _data.LeftBtnFunc);
    }

    void OnRight()
    {
        Send(_data == null ? null : _data.RightBtnFunc);
    }

    void OnClose()
    {
        Send(_data == null ? null : _data.CloseBtnFunc);
    }

    void Send(string _func)
    {
        // A value typed but not yet submitted counts too.
        if (ValueInput != null && _data != null && ValueInput.text != _data.CurrentValue.ToString())
        {
            OnSubmit(ValueInput.text);
        }
        if (_data != null && _data.ButtonTarget != null && !string.IsNullOrEmpty(_func))
        {
            _data.ButtonTarget.SendMessage(_func, SendMessageOptions.DontRequireReceiver);
        }
    }
}
