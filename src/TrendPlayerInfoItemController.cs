/*
 * Fills one row of a player trend ranking with the rank number, name, optional background, an
 * asynchronously loaded icon, a quality frame and a sprite for the rank movement.
 */
using UnityEngine;
using GameCore;

public class TrendPlayerInfoItemController : MonoBehaviour
{
    public UILabel rank;
    public UILabel name;
    public UISprite rankState;
    public UISprite portraitBG;
    public UISprite icon;
    public UISprite BG;

    /// <summary>
    /// Maps quality 0 to 6 to frame sprites; 5 and 6 both use red, and unknown values fall back to
    /// white.
    /// </summary>
    private string GetQuality(int q)
    {
        switch (q)
        {
            case 0:
                return "headinlist_Qualitycolorbg_white";
            case 1:
                return "headinlist_Qualitycolorbg_green";
            case 2:
                return "headinlist_Qualitycolorbg_blue";
            case 3:
                return "headinlist_Qualitycolorbg_purple";
            case 4:
                return "headinlist_Qualitycolorbg_orange";
            case 5:
                return "headinlist_Qualitycolorbg_red";
            case 6:
                return "headinlist_Qualitycolorbg_red";
            default:
                return "headinlist_Qualitycolorbg_white";
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(NetworkFrame.PlayerTrendRankUnitData data, bool hasBG, int m_rank)
    {

        rank.text = m_rank.ToString();
        rank.enabled = true;
        name.text = data.n;
        name.enabled = true;
        BG.enabled = hasBG;
        // The icon is filled in when the load callback runs, not during this call.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(data._id, new ResourceLoad.AtlasLoadedCallBack(delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        {
            icon.atlas = atlas;
            icon.SetAtlasSprite(sprite);
        }));

        string quality = GetQuality(data.q);
        // The assignment both sets the sprite and yields the chosen name, which is then compared
        // to decide whether the frame is shown.
        portraitBG.enabled = (portraitBG.spriteName = quality) == string.Empty ? false : true;

        // States 0 to 2 select rise, go down and unchanged; 3 and any other value show NEW.
        switch (data.rankState)
        {
            case 0:
                rankState.spriteName = "rise";
                break;
            case 1:
                rankState.spriteName = "go down";
                break;
            case 2:
                rankState.spriteName = "unchanged";
                break;
            case 3:
                rankState.spriteName = "NEW";
                break;
            default:
                rankState.spriteName = "NEW";
                break;
        }
        rankState.MakePixelPerfect();
    }
}
