/*
 * Shows one bracket team: the logo loads through a callback by team id, the name and derived level
 * appear at once, and the selfTeam marker shows only when isSelfTeam is true. Completed reports
 * whether all four widgets are assigned.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;

public class GoldCupTeamViewController : MonoBehaviour
{
    public UITexture teamLogo;
    public UISprite selfTeam;
    public UILabel teamName;
    public UILabel teamLevel;

    public bool Completed
    {
        get
        {
            return teamLogo && selfTeam && teamName && teamLevel;
        }
    }

    public void Show(TeamChance data, bool isSelfTeam)
    {
        ResourceLoad.TextureHandler.Instance.LoadLogo(data.i.ToString(), (t) =>
            {
                teamLogo.mainTexture = t;
            });
        teamName.text = data.n;
        teamLevel.text = "Lv." + GameInfo.get_level_frome_exp(data.ex); 
        selfTeam.gameObject.SetActive(isSelfTeam);
    }
}
