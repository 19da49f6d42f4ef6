/*
 * Fills one icon slot from a ShowElement: the count label, a quality-coloured name, a quality
 * frame sprite, the isFlagment marker and an icon loaded through SpriteHandler. Show picks one of
 * three branches by id: card ids, item ids whose GetFlagmentType is nonzero, and everything else.
 * Only the middle branch makes the slot clickable, adding a BoxCollider and a UIButtonKeyMessage
 * that calls OnDetail with the id. OnDetail repeats the item and type checks before opening
 * DetailInfoControl for that item.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;

public class ItemGroupInfoItem : MonoBehaviour,ICompleted
{
	public bool Completed{
		// Uses Unity object truthiness, so an unassigned or destroyed reference counts as false;
		// nname, countSpriteBg and msg are optional and not checked.
		get{return cardImage && count && isFlagment && EquipQuality;}
	}
	public UISprite cardImage;
	public UILabel count;
	public UILabel nname;
	public UISprite isFlagment;
	public UISprite EquipQuality;
	public UISprite countSpriteBg;
	
	/// <summary>
	/// Avatar offset is used for card ids and type 1; equip offset for type 2 and the fallback
	/// branch.
	/// </summary>
	public Vector3 avatarQualityOffset = new Vector3(0,-2,0);
	public Vector3 equipQualityOffset = new Vector3(0,-2,0);
	/// <summary>
	/// Kept across calls: created on demand in the nonzero-type branch and disabled in the other
	/// branches, so a reused slot stops reacting to clicks.
	/// </summary>
	public UIButtonKeyMessage msg;
	
    /// <summary>
    /// Null data leaves the slot unchanged; isNewIcon false swaps the frame to GetAvatarQuality at
    /// the end, detail false skips adding a collider, isNewCount drops the "x" prefix.
    /// </summary>
    public void Show(ShowElement data, bool isNewIcon=true, bool detail = true, bool isNewCount = false)
    {
		if(data!=null)
		{
			int iconId = 0;
			// A count of 5 shows "x5", or "5" with isNewCount; zero or negative hides the label
			// and its background.
			if(data.count > 0)
			{
				count.enabled = true;
				if(!isNewCount)
				{
					count.text = "x" + data.count;
				}
				else 
				{
					count.text = data.count.ToString();
				}
				if(countSpriteBg != null)
				{
					countSpriteBg.enabled = true;
				}
			}
			else
			{
				count.enabled = false;
				if(countSpriteBg != null)
				{
					countSpriteBg.enabled = false;
				}
			}
			
			if (nname!= null) {
				nname.text = Utility.QualityColorFonts(data.n, data.quality);
			}
			
			if(GameCore.NewStaticData.Instance.IsCardByID(data.id))
			{
				iconId = data.id;
				isFlagment.gameObject.SetActive(false);
				// The sprite name is assigned first, then the frame is enabled only if that name
				// is not empty.
				EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
				EquipQuality.MakePixelPerfect();
				EquipQuality.transform.localPosition = avatarQualityOffset;
				if(msg != null)
				{
					msg.enabled = false;
				}
			}
			else if(GameCore.NewStaticData.Instance.IsItemByID(data.id) && GameCore.GameInfo.GetFlagmentType(data.id) != 0)
			{
				// Only item ids with a nonzero type reach here; a type other than 1 or 2 leaves
				// iconId at 0 and the frame as it was.
				isFlagment.gameObject.SetActive(true);
				if(GameCore.GameInfo.GetFlagmentType(data.id) == 1)
				{
					// Type 1 uses the pid from MeltaniaCardCrumbList directly as the icon id,
					// while type 2 passes its pid through GetIconID.
					iconId = GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(data.id).pid;
					EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
					EquipQuality.MakePixelPerfect();
					EquipQuality.transform.localPosition = avatarQualityOffset;
				}
				else if(GameCore.GameInfo.GetFlagmentType(data.id) == 2)
				{
					iconId = GameCore.NewStaticData.Instance.GetIconID(GameCore.NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(data.id).pid);
					EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
					EquipQuality.MakePixelPerfect();
					EquipQuality.transform.localPosition = equipQualityOffset;
				}
				// The 90 by 90 collider is added once and kept; with detail false none is added,
				// yet msg is still enabled below.
				if(gameObject.collider == null && detail)
				{
					BoxCollider collider = gameObject.AddComponent<BoxCollider>();
					collider.size = new Vector3(90,90,0);
				}
				if(msg == null)
				{
					msg = gameObject.AddComponent<UIButtonKeyMessage>();
					msg.target = gameObject;
					msg.functionName = "OnDetail";
				}
				msg.enabled = true;
				// This key is the id later handed to OnDetail.
				msg.key = data.id; 
				
				
			}
			else
			{
				iconId = data.id;
				isFlagment.gameObject.SetActive(false);
				EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
				EquipQuality.MakePixelPerfect();
				EquipQuality.transform.localPosition = equipQualityOffset;
				if(msg != null)
				{
					msg.enabled = false;
				}
			}
			// Runs after the branches, so it replaces only the sprite name; position and pixel
			// size set above stay.
			if(!isNewIcon)
			{
				EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetAvatarQuality(data.quality)) == string.Empty ? false : true;	
			}
			
			// cardImage is changed only inside the callback LoadIcon gives the atlas and sprite
			// for iconId.
			SpriteHandler.Instance.LoadIcon(iconId, delegate(UIAtlas atlas, UIAtlas.Sprite sprite) {					
					cardImage.atlas = atlas;
					cardImage.SetAtlasSprite(sprite);
					cardImage.Make3DPixelPerfect();
			  });
			
		}
	}
	
	/// <summary>
	/// Called by name through msg; other ids and types do nothing, and the item data is read only
	/// once the control's GameObject is passed in.
	/// </summary>
	public void OnDetail(int key)
	{
		
		if(GameCore.NewStaticData.Instance.IsItemByID(key))
		{
			int type = GameCore.GameInfo.GetFlagmentType(key);
			if(type == 1 || type == 2)
			{
				UIManager.UIHandler.Instance.ShowControl("DetailInfoControl",delegate(GameObject go){
					NetworkFrame.CommonItemData data = GameCore.NewStaticData.Instance.ItemDataList.GetElement(key);
					DetailInfoController con = go.GetComponent<DetailInfoController>();
					con.SetInfo(data, UIManager.ControlStyle.CS_SCAN);
				});
			}
		}
		
	}
}
