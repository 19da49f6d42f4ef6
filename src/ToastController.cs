using UnityEngine;

/// <summary>
/// The "ToastControl" pop-up: one line of text that hides itself after the given seconds.
/// </summary>
public class ToastController : MonoBehaviour
{
    public UILabel Message;

    public void ShowMessage(int seconds, string message)
    {
        Message.text = message;
        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }

    void Hide()
    {
        UIManager.UIHandler.Instance.HideControl("ToastControl");
    }
}
