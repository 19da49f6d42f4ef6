/*
 * Shows one shop item with its name, an "x n" count, a quality frame and an icon. When the id is
 * an item with a fragment type, a fragment marker is shown, and the icon id becomes the piece's
 * target: the card crumb's pid, or the icon id for the equip crumb's pid. The icon loads
 * asynchronously, and the callback sets the atlas and sprite once it arrives.
 */
using UnityEngine;

public class ShopDetailController : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel NumLabel;
    public UISprite FrontSprite;
    public UISprite QualitySprite;
    public UISprite FragmentSprite;

    string m_name;
    int m_num;
    int m_id;
    int m_quality;

    public void SetInfo(string name, int num, int id, int quality)
    {
        m_name = name;
        m_num = num;
        m_id = id;
        m_quality = quality;
        NameLabel.text = m_name;
        // A count of 5 shows as "x 5".
        NumLabel.text = "x " + num.ToString();
        QualitySprite.spriteName = GameCore.GameInfo.GetNewEquipQuality(m_quality);
        // The marker needs both checks: the id must be an item and its fragment type must not be
        // NONE. Other fragment types show the marker but keep the original id for the icon.
        if(GameCore.NewStaticData.Instance.IsItemByID(id) && GameCore.GameInfo.GetFlagmentType(id) != GameCore.ItemFlagmentType.NONE)
        {
            FragmentSprite.enabled = true;
            if(GameCore.GameInfo.GetFlagmentType(id) == GameCore.ItemFlagmentType.PLAYER_CARD)
            {
                m_id = GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaCardCrumbData>(GameCore.NewStaticData.Instance.MeltaniaCardCrumbList, id).pid;
            }
            else if(GameCore.GameInfo.GetFlagmentType(id) == GameCore.ItemFlagmentType.EQUIP)
            {
                m_id = GameCore.NewStaticData.Instance.GetIconID(GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaEquipCrumb>(GameCore.NewStaticData.Instance.MeltaniaEquipCrumbList, id).pid);

            }
        }
        else
        {
            FragmentSprite.enabled = false;
        }

        // The icon is loaded by m_id, which is the original id unless a fragment branch replaced
        // it.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_id, (x, y) =>
        {
            FrontSprite.atlas = x;
            FrontSprite.spriteName = y.name;
			FrontSprite.MakePixelPerfect();
        });
    }
}
