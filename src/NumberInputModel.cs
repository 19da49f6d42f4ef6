using UnityEngine;

/// <summary>
/// Settings of the number-input pop-up ("NumberInputView"): the range and current value, the hint
/// and button texts, and where its buttons send their messages. ValueChangeDelegate, when set,
/// decides what a typed value becomes (it may clamp it and update the hints).
/// </summary>
public class NumberInputModel
{
    public delegate void ValueChange(NumberInputModel model, int value);

    public int MinValue;
    public int MaxValue;
    public int CurrentValue;

    public string Tip = string.Empty;
    public string LeftHint = string.Empty;
    public string RightHint = string.Empty;
    public string LeftHintMsg = string.Empty;
    public string RightHintMsg = string.Empty;
    public string LeftBtnLabel = string.Empty;
    public string RightBtnLabel = string.Empty;

    public GameObject ButtonTarget;
    public string LeftBtnFunc;
    public string RightBtnFunc;
    public string CloseBtnFunc;

    public ValueChange ValueChangeDelegate;
}
