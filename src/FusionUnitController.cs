/*
 * Shows one fusion slot, either as an empty placeholder or as a card's score, star count, level
 * and portrait, and reports the slotted card's id to the page.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;
using ResourceLoad;

public class FusionUnitController : MonoBehaviour
{
    public GameObject EmptyGo;
    public UILabel EmptySelectLabel;
    public GameObject AvatarGo;
    public UITexture AvatarTexture;
    public UILabel AvatarScoreLabel;
    public UILabel AvatarStarLabel;
    public UILabel AvatarLvLabel;

    Card mCard;

    public void SetInfo(Card card)
    {
        mCard = card;
        if (mCard == null)
        {
            EmptyGo.SetActive(true);
            AvatarGo.SetActive(false);
            return;
        }
        EmptyGo.SetActive(false);
        AvatarGo.SetActive(true);
        // The texture stays hidden until the portrait has loaded, and it stays hidden if the load
        // returns null.
        AvatarTexture.enabled = false;
        AvatarScoreLabel.text = mCard.card.sc.ToString(); 
        AvatarStarLabel.text = mCard.s.ToString();
        AvatarLvLabel.text = string.Format(NLocalizer.get_single().get_info(35), mCard.lv);
        TextureHandler.Instance.LoadPortrait(mCard.card._id.ToString(), delegate (Texture2D texture) 
        {
            AvatarTexture.mainTexture = texture;
            AvatarTexture.enabled = texture != null;
        });
    }

    /// <summary>
    /// A return of 0 means the slot is empty, and the page treats it that way when it builds the
    /// fusion list.
    /// </summary>
    public int get_raw_card_id()
    {
        if (mCard != null)
            return mCard._id;

        return 0;
    }
}
