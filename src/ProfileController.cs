using GameCore;
using UIManager;
using UnityEngine;

/// <summary>
/// The team profile pop-up of the top bar (ProfileControl): the team's logo, name and level, and
/// the way to the team logo page, which shows this pop-up again after a change.
/// </summary>
public class ProfileController : MonoBehaviour
{
    public UITexture Logo;
    public UILabel TeamName;
    public UILabel Level;

    void OnEnable()
    {
        TeamName.text = GameInfo.mPlayerName;
        Level.text = string.Format(NLocalizer.get_single().get_element(35).get_info(), GameInfo.Bank.lv);
        ResourceLoad.TextureHandler.Instance.LoadLogo(GameInfo.mPlayerLogoID.ToString(), delegate(Texture2D tex)
        {
            Logo.mainTexture = tex;
        });
    }

    void OnChangeLogo()
    {
        UIHandler.Instance.ShowPage("ChangeTeamLogoPage");
    }

    void OnClose()
    {
        UIHandler.Instance.HideControl("ProfileControl");
    }
}
