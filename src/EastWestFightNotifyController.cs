using UnityEngine;

/// <summary>
/// Battle 魔力搏擊通知item
/// </summary>
public class EastWestFightNotifyController : MonoBehaviour
{
    public UISprite logo;
    public UILabel nName;

    public bool Completed
    {
        get
        {
            return logo != null && nName != null;
        }
    }

    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="data">資料</param>
    public void Show(NetworkFrame.DksNotification data)
    {
        // Only s equal to 1 shows the east logo; any other value shows west.
        this.LoadLogo(this.logo, data.s == 1);
        NLocalizeElement nname = NLocalizer.get_single().get_element(3000037);
        // Localized text 3000037 is formatted with the player name and the win count.
        nname.SetText(nName, data.n, data.win);
    }


    /// <summary>
    /// Load logo
    /// </summary>
    /// <param name="target">logo物件</param>
    /// <param name="isEast">東營勝</param>
    private void LoadLogo(UISprite target, bool isEast)
    {
        target.spriteName = isEast ? "east-small" : "west-small";
    }
}
