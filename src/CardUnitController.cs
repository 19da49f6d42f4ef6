/*
 * Fills one card tile from any of three sources: a server card, static card data, or an item that
 * stands for card fragments. Each SetInfo overload sets the quality frame, loads the avatar icon
 * asynchronously, and writes the star, name and level labels. Only the server-card path shows the
 * awakening frame. The first two overloads keep their source so the getters can return it later.
 */
using UnityEngine;
using ResourceLoad;
using NetworkFrame;
using GameCore;

public class CardUnitController : MonoBehaviour {
	public UISprite QualityBg;
	public UISprite Avatar;
	public UILabel Info;
	
	/// <summary>
	/// Set only by the server-card overload. The item overload leaves it and mCommonCard unchanged,
	/// so the getters return whatever an earlier call stored.
	/// </summary>
	private NetworkFrame.Card mCard;
    private CommonCardData mCommonCard;
	public UILabel StarCount;
	public UILabel PlayerName;
	public UISprite AwakeFrame;
	public UISprite AwakeStar;
    public UISprite StarBg;
	
	public void SetInfo(NetworkFrame.Card card)
	{
		mCard = card;
        StarBg.enabled = true;
        // The sprite name is assigned and tested in one expression: a quality with no sprite
        // (empty name) hides the frame instead of showing a blank one.
        QualityBg.enabled = ((QualityBg.spriteName = GameInfo.GetAvatarQuality(card.card.q)) == string.Empty)?false:true;
		// The icon arrives through a callback, so Avatar keeps its previous sprite until LoadIcon
		// delivers the new atlas and sprite.
		SpriteHandler.Instance.LoadIcon(card.card._id.ToString(),
                                        (UIAtlas atlas, UIAtlas.Sprite sprite)=>
                                        {
                                            Avatar.atlas = atlas;
		                                    Avatar.spriteName = sprite.name;
		                                    Avatar.MakePixelPerfect();
                                        });
		StarCount.text = card.s.ToString();
		PlayerName.text = card.card.n;
		Info.text = "Lv" + card.lv.ToString();
      
        // Values 1 to 3 choose one of three sidebar sprites and show the star. Zero and any other
        // value hide both, for example x = 7 shows no awakening frame.
        switch (card.x)
        {
            case 0:
            default:
                AwakeFrame.enabled = false;
                AwakeStar.enabled = false;
                break;
            case 1:
                AwakeFrame.enabled = true;
                AwakeFrame.spriteName = "common_rouse sidebar_01";
                AwakeStar.enabled = true;
                break;
            case 2:
                AwakeFrame.enabled = true;
                AwakeFrame.spriteName = "common_rouse sidebar_02";
                AwakeStar.enabled = true;
                break;
            case 3:
                AwakeFrame.enabled = true;
                AwakeFrame.spriteName = "common_rouse sidebar_03";
                AwakeStar.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Static card data carries no progress, so the star count and level are fixed at "0" and
    /// "Lv1", and no awakening frame is shown.
    /// </summary>
    public void SetInfo(CommonCardData card)
    {
        mCommonCard = card;
        StarBg.enabled = true;
        QualityBg.enabled = ((QualityBg.spriteName = GameInfo.GetAvatarQuality(card.q)) == string.Empty) ? false : true;
        SpriteHandler.Instance.LoadIcon(card._id.ToString(),
                                        (UIAtlas atlas, UIAtlas.Sprite sprite) =>
                                        {
                                            Avatar.atlas = atlas;
                                            Avatar.spriteName = sprite.name;
                                            Avatar.MakePixelPerfect();
                                        });
        StarCount.text = "0";
        PlayerName.text = card.n;
        Info.text = "Lv1";
        AwakeFrame.enabled = false;
        AwakeStar.enabled = false;
    }

    public void SetInfo(CommonItemData item)
    {
        // Resolves the item to a card in two steps: the item id finds the crumb entry, and its pid
        // finds the card data. The stars, level and star background are hidden because a fragment
        // has none.
        CommonCardData card = NewStaticData.Instance.PlayerDataList.GetElement(NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(item._id).pid);

        StarBg.enabled = false;
        QualityBg.enabled = ((QualityBg.spriteName = GameInfo.GetAvatarQuality(card.q)) == string.Empty) ? false : true;
        SpriteHandler.Instance.LoadIcon(card._id.ToString(),
                                        (UIAtlas atlas, UIAtlas.Sprite sprite) =>
                                        {
                                            Avatar.atlas = atlas;
                                            Avatar.spriteName = sprite.name;
                                            Avatar.MakePixelPerfect();
                                        });
        StarCount.text = string.Empty;
        PlayerName.text = card.n;
        Info.text =string.Empty;
        AwakeFrame.enabled = false;
        AwakeStar.enabled = false;
    }

    public NetworkFrame.Card GetCard()
	{
		return mCard;
	}

    public CommonCardData GetCommonCard()
    {
        return mCommonCard;
    }
}
