/*
 * Fills one icon slot from a ShowElement: a plain numeric count, a quality-coloured name, a
 * quality frame, the isFlagment marker and an icon loaded through SpriteHandler. Show branches on
 * the id, and only item ids with a nonzero GetFlagmentType get a BoxCollider and a
 * UIButtonKeyMessage routing clicks to OnDetail. The other branches disable any existing msg so a
 * reused slot does not stay clickable.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;

public class ItemGroupInfoItemUS : MonoBehaviour,ICompleted
{
	public bool Completed{
		// Unity truthiness: each of the four required references is false when unassigned or
		// destroyed; the rest are optional.
		get{return cardImage && count && isFlagment && EquipQuality;}
	}
	public UISprite cardImage;
	public UILabel count;
	public UILabel nname;
	public UISprite isFlagment;
	public UISprite EquipQuality;
	public UISprite countSpriteBg;
	
	public Vector3 avatarQualityOffset = new Vector3(0,-2,0);
	public Vector3 equipQualityOffset = new Vector3(0,-2,0);
	public UIButtonKeyMessage msg;
	
    /// <summary>
    /// Null data leaves every widget as it was.
    /// </summary>
    public void Show(ShowElement data)
    {
		if(data!=null)
		{
			int iconId = 0;
			// A count of 5 shows "5"; zero or below hides the label and any background.
			if(data.count > 0)
			{
				count.enabled = true;
				count.text = data.count.ToString();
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
				// Assigning the name inside the comparison sets the sprite, then enables the frame
				// only for a non-empty name.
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
				// A type other than 1 or 2 still shows the marker and wiring but leaves iconId at
				// 0.
				isFlagment.gameObject.SetActive(true);
				if(GameCore.GameInfo.GetFlagmentType(data.id) == 1)
				{
					// Type 1 takes the pid as the icon id; type 2 below resolves its pid through
					// GetIconID.
					iconId = GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(data.id).pid;
					EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
					EquipQuality.MakePixelPerfect();
					EquipQuality.transform.localPosition = avatarQualityOffset;
				}
				else if(GameCore.GameInfo.GetFlagmentType(data.id) == 2)
				{
					iconId = GameCore.NewStaticData.Instance.GetIconID(GameCore.NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(data.id).pid);
					// This branch alone picks the frame with GetEquipQuality instead of
					// GetNewEquipQuality.
					EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetEquipQuality(data.quality)) == string.Empty ? false : true;
					EquipQuality.MakePixelPerfect();
					EquipQuality.transform.localPosition = equipQualityOffset;
				}
				// Added once, 90 by 90, and reused on later calls.
				if(gameObject.collider == null)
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
				// The id sent back to OnDetail on click.
				msg.key = data.id; 
				
				
			}
			else
			{
				iconId = data.id;
				isFlagment.gameObject.SetActive(false);
				EquipQuality.enabled = (EquipQuality.spriteName = GameCore.GameInfo.GetNewEquipQuality(data.quality)) == string.Empty ? false : true;
				// No MakePixelPerfect here, so the frame keeps whatever size it had before.
				EquipQuality.transform.localPosition = equipQualityOffset;
				if(msg != null)
				{
					msg.enabled = false;
				}
			}
			
			// The icon is applied only when LoadIcon calls back with the atlas and sprite.
			SpriteHandler.Instance.LoadIcon(iconId, delegate(UIAtlas atlas, UIAtlas.Sprite sprite) {					
				cardImage.atlas = atlas;
				cardImage.SetAtlasSprite(sprite);
				cardImage.Make3DPixelPerfect();
			});
		}
	}
	
	/// <summary>
	/// Opens DetailInfoControl in CS_SCAN style for item types 1 and 2; anything else is ignored.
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
