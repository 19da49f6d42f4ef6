/*
 * Draws one player head (quality frame, avatar, stars, name, level and awakening frame) for a full
 * card, a card unit, a common card or an empty slot, and reports clicks. Each SetInfo overload
 * hides the mark, allows selection, loads the avatar icon through a callback and stores the index
 * that OnClick sends as the PlayerUnitSelected event. SetEmpty leaves the index unchanged. GetCard
 * and GetCommonCard return whatever the matching overload stored last.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;
using NetworkFrame;

public class PlayerUnitController : MonoBehaviour 
{
	public UISprite QualityBg;
	
	public UISprite Avatar;
	public UISprite Mark;
	public UILabel Info;
	
	private bool mCanSelect = false;
	
	/// <summary>
	/// Index sent by OnClick; -1 until a SetInfo overload sets it.
	/// </summary>
	private int mIndex = -1;
	/// <summary>
	/// Set only by the Card overload and never cleared by the others, so GetCard can return a card
	/// shown earlier.
	/// </summary>
	private Card mCard;
	private CommonCardData mCommonCard;
	
	public UILabel StarCount; 
	public UILabel PlayerName; 
	
	public UISprite AwakeFrame;
	public UISprite AwakeStar;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnClick()
	{
		EventManager.Instance.SendEvent<int>("PlayerUnitSelected", mIndex);
	}
	
	public void SetEmpty(int career)
	{
		Mark.GetComponent<UISprite>().enabled = false;
		mCanSelect = true;
		
		QualityBg.enabled = false;
		
		// The avatar is set when the icon callback runs, not when this method returns.
		SpriteHandler.Instance.LoadIcon(10000,
			(atlas, sprite)=>{
				Avatar.atlas = atlas as UIAtlas;
				Avatar.spriteName = sprite.name;
				Avatar.MakePixelPerfect();
			});
		StarCount.text = string.Empty;
		// With no card, the name label shows the layout name for the career instead.
		PlayerName.text = GameInfo.GetLayoutName(career);
		Info.text = string.Empty;
		
		AwakeFrame.enabled = false;
		AwakeStar.enabled = false;
	}
	
	public void SetInfo(CardUnit cardUnit, int index)
	{
		Mark.GetComponent<UISprite>().enabled = false;
		mCanSelect = true;
		
		QualityBg.spriteName = GameInfo.GetAvatarQuality(cardUnit.card.q);
		// The frame shows only when the card's quality maps to a sprite name.
		QualityBg.enabled =  QualityBg.spriteName == string.Empty ? false : true;
		
		SpriteHandler.Instance.LoadIcon(cardUnit.card._id.ToString(),
			(atlas, sprite)=>{
				Avatar.atlas = atlas as UIAtlas;
				Avatar.spriteName = sprite.name;
				Avatar.MakePixelPerfect();
			});
		StarCount.text = cardUnit.s.ToString();
		PlayerName.text = cardUnit.card.n;
		Info.text = "Lv" + cardUnit.lv;
		
		// Awakening 1 to 3 picks the matching sidebar frame and shows the star; 0 and any other
		// value hide both.
		switch(cardUnit.x)
		{
		case 0:
		default:
			AwakeFrame.enabled = false;
			AwakeStar.enabled = false;
			break;
		case 1:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_01";
			AwakeStar.enabled = true;
			break;
		case 2:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_02";
			AwakeStar.enabled = true;
			break;
		case 3:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_03";
			AwakeStar.enabled = true;
			break;
		}
		
		mIndex = index;
	}
	
	public void SetInfo(Card card, int index)
	{
		// Stored so GetCard can return the card this head shows.
		mCard = card;
		
		Mark.GetComponent<UISprite>().enabled = false;
		mCanSelect = true;		
		
		QualityBg.spriteName = GameInfo.GetAvatarQuality(card.card.q);
		QualityBg.enabled =  QualityBg.spriteName == string.Empty ? false : true;
		
		SpriteHandler.Instance.LoadIcon(card.card._id.ToString(), 
			(atlas, sprite)=>{
				Avatar.atlas = atlas as UIAtlas;
				Avatar.spriteName = sprite.name;
				Avatar.MakePixelPerfect();
			});
		StarCount.text = card.s.ToString();
		PlayerName.text = card.card.n;
		Info.text = "Lv" + card.lv;
		
		switch(card.x)
		{
		case 0:
		default:
			AwakeFrame.enabled = false;
			AwakeStar.enabled = false;
			break;
		case 1:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_01";
			AwakeStar.enabled = true;
			break;
		case 2:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_02";
			AwakeStar.enabled = true;
			break;
		case 3:
			AwakeFrame.enabled = true;
			AwakeFrame.spriteName ="common_rouse sidebar_03";
			AwakeStar.enabled = true;
			break;
		}
		
		mIndex = index;
	}
	
	public void SetInfo(CommonCardData card, int index)
	{
		mCommonCard = card;
		
		Mark.GetComponent<UISprite>().enabled = false;
		mCanSelect = true;		
		
		QualityBg.spriteName = GameInfo.GetAvatarQuality(card.q);
		QualityBg.enabled =  QualityBg.spriteName == string.Empty ? false : true;
		
		SpriteHandler.Instance.LoadIcon(card._id.ToString(), 
			(atlas, sprite)=>{
				Avatar.atlas = atlas as UIAtlas;
				Avatar.spriteName = sprite.name;
				Avatar.MakePixelPerfect();
			});
		// A common card has no owned stats, so fixed zero stars and level 1 are shown.
		StarCount.text = "0";
		PlayerName.text = card.n;
		Info.text = "Lv1";
		
		AwakeFrame.enabled = false;
		AwakeStar.enabled = false;
		
		mIndex = index;
	}
	
	public Card GetCard()
	{
		return mCard;
	}
	
	public CommonCardData GetCommonCard()
	{
		return mCommonCard;
	}
	
	public void SetMark(bool selected)
	{
		if(selected)
		{
			Mark.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			Mark.GetComponent<UISprite>().enabled = false;
		}
	}
	
    public void DragEnable(bool isDrag)
	{
		// Needs a UIDragPanelContents on the same object.
		GetComponent<UIDragPanelContents>().enabled = isDrag;
	}
	
	public bool CanSelect
	{
		get
		{
			return mCanSelect;
		}
		set
		{
			mCanSelect = value;
		}
	}
}
