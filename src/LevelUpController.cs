using UnityEngine;
using GameCore;

/// <summary>
/// Level-up pop-up ("LevelUpControl"): shows the team's new level. Whoever opens it hands in, with
/// SetCloseCb, what to run when the player closes it.
/// </summary>
public class LevelUpController : MonoBehaviour
{
    public delegate void CloseCallback();

    public UILabel LevelLabel;

    static CloseCallback s_close_cb = null;

    public static void SetCloseCb(CloseCallback _cb)
    {
        s_close_cb = _cb;
    }

    void OnEnable()
    {
        if (LevelLabel != null)
        {
            LevelLabel.text = GameInfo.Bank.lv.ToString();
        }
    }

    /// <summary>
    /// The callback runs once; a later opening needs a new one.
    /// </summary>
    void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("LevelUpControl");
        CloseCallback cb = s_close_cb;
        s_close_cb = null;
        if (cb != null)
        {
            cb();
        }
    }
}
