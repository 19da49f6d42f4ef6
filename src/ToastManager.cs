using UnityEngine;

/// <summary>
/// Shows a toast from anywhere (Lua scripts included): the ToastControl with the message, for the
/// given seconds.
/// </summary>
public class ToastManager
{
    private static ToastManager mInstance = null;
    public static ToastManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ToastManager();
            }
            return mInstance;
        }
    }

    public void ShowMessage(int seconds, string message)
    {
        UIManager.UIHandler.Instance.ShowControl("ToastControl", delegate(GameObject go)
        {
            go.GetComponent<ToastController>().ShowMessage(seconds, message);
        });
    }
}
