/*
 * Shows one equipment slot using NGUI widgets: a background, a quality frame, an icon, an optional
 * level label, an optional border and an optional worn marker. Each SetInfo overload first puts
 * the slot into an empty look, with the icon hidden, the background shown and the border grey. It
 * then asks SpriteHandler for the icon and finishes the slot only inside the callback. The
 * overloads differ in the data type they read and in what they do with the level label and the
 * border.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;

public class EquipUnitController : MonoBehaviour
{
    /// <summary>
    /// 装备底框
    /// </summary>
    public UISprite EquipBg;
    /// <summary>
    /// 装备品质
    /// </summary>
    public UISprite EquipQuality;
    /// <summary>
    /// 装备图标
    /// </summary>
    public UISprite EquipIcon;
    /// <summary>
    /// 等级
    /// </summary>
    public UILabel Level;
    /// <summary>
    /// 边框
    /// </summary>
    public UISprite Frame;
    /// <summary>
    /// 是否穿戴标志
    /// </summary>
    public UISprite State;

	public void DragEnable(bool isDrag)
	{
		// Throws if this object has no UIDragPanelContents component.
		this.gameObject.GetComponent<UIDragPanelContents>().enabled = isDrag;
	}

	/// 设置是否穿戴标志
	public void SetState(bool state)
	{
		// State is optional, so without it this call does nothing.
		if(State != null)
			State.enabled = state;
	}
	
	public void SetInfo(NetworkFrame.Equip equip)
	{
        // Resets the slot to its empty look before loading. The quality frame takes whatever
        // GetNewEquipQuality returns for 0 and is hidden when that name is empty.
        EquipIcon.enabled = false;
        EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(0)) == string.Empty ? false : true;
        EquipBg.enabled = true;
		if(Frame != null)
			Frame.color = Color.gray;
		// The callback fills the slot only when an atlas comes back. With a null atlas the slot
		// keeps its empty look and the border stays grey.
		if(equip != null){
			SpriteHandler.Instance.LoadIcon(equip.data.i[0].ToString(),delegate(UIAtlas atlas,UIAtlas.Sprite sprite){
				
				if(atlas != null){
                    EquipIcon.enabled = true;
                    // The frame sprite is chosen from equip.data.q and is hidden when the lookup
                    // gives an empty name.
                    EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(equip.data.q)) == string.Empty ? false : true;
					EquipQuality.MakePixelPerfect();
					EquipIcon.atlas = atlas;
					EquipIcon.spriteName = sprite.name;
					EquipIcon.MakePixelPerfect();
                    EquipBg.enabled = false;
					// For example, an equip with lv 12 shows "Lv12".
					if(Level != null)
						Level.text = "Lv" + equip.lv;
					if(Frame != null)
						Frame.color = Color.white;
				}
			});
		}else{
			// With no equip the slot stays empty but the border is turned white, unlike a failed
			// load.
			if(Level != null)
				Level.text = string.Empty;
			if(Frame != null)
				Frame.color = Color.white;
		}
		
	}

    /// <summary>
    /// Works like the Equip overload, but reads the icon key from equip.i[0] and quality from
    /// equip.q, and always clears the level label.
    /// </summary>
    public void SetInfo(NetworkFrame.CommonEquipData equip)
    {
        EquipIcon.enabled = false;
        EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(0)) == string.Empty ? false : true;
        EquipBg.enabled = true;
        if (Frame != null)
            Frame.color = Color.gray;
        if (equip != null)
        {
            SpriteHandler.Instance.LoadIcon(equip.i[0].ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                if (atlas != null)
                {
                    EquipIcon.enabled = true;
                    EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(equip.q)) == string.Empty ? false : true;
                    EquipQuality.MakePixelPerfect();
                    EquipIcon.atlas = atlas;
                    EquipIcon.spriteName = sprite.name;
                    EquipIcon.MakePixelPerfect();
                    EquipBg.enabled = false;
                    if (Level != null)
                        Level.text = string.Empty;
                    if (Frame != null)
                        Frame.color = Color.white;
                }
            });
        }
        else
        {
            if (Level != null)
                Level.text = string.Empty;
            if (Frame != null)
                Frame.color = Color.white;
        }

    }

    /// <summary>
    /// Item version: it hides the border instead of tinting it, clears the level before loading and
    /// keys the icon by item._id. It sets the quality frame from item.q before the load as well as
    /// after it.
    /// </summary>
    public void SetInfo(NetworkFrame.CommonItemData item)
    {
        EquipIcon.enabled = false;
        EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(item.q)) == string.Empty ? false : true;
        EquipBg.enabled = true;
        if (Frame != null)
            Frame.enabled = false;
        
        if (Level != null)
            Level.text = string.Empty;
        if (item != null)
        {
            SpriteHandler.Instance.LoadIcon(item._id.ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {

                if (atlas != null)
                {
                    EquipIcon.enabled = true;
                    EquipQuality.enabled = (EquipQuality.spriteName = GameInfo.GetNewEquipQuality(item.q)) == string.Empty ? false : true;
                    EquipQuality.MakePixelPerfect();
                    EquipIcon.atlas = atlas;
                    EquipIcon.spriteName = sprite.name;
                    EquipIcon.MakePixelPerfect();
                    EquipBg.enabled = false;
                }
            });
        }

    }
}
