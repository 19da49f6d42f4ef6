/*
 * Fills one level-gift row: it loads the gift icon, shows the level in the title and description,
 * tags both button messages with that level, and enables the accept button only once the player
 * has reached it.
 */
using UnityEngine;
using UIManager;

using GameCore;

public class ActiveLevelUpItemController : MonoBehaviour, ICompleted
{
    public UILabel title;
    public UILabel description;
    public UISprite item;
    public UIButton accetp;
    public UISprite EquipQuality;
    public UIButtonKeyMessage acceptMessage;
    public UIButtonKeyMessage detailMessage;

    /// <summary>
    /// Calls accetp.Awake() before checking, then returns true only if every serialized reference
    /// is assigned.
    /// </summary>
    public bool Completed
    {
        get
        {
            accetp.Awake();
            return title && description && item && accetp && EquipQuality && acceptMessage && detailMessage; 
        }
    }
    
    public void Show(NetworkFrame.LevelGift data)
    {
        // The first icon id is used; a missing or empty list falls back to 0.
        int icon_id = data.icon != null && data.icon.Count > 0 ? data.icon[0] : 0;
        ResourceLoad.SpriteHandler.Instance.LoadIcon(icon_id, (atlas, sprite) =>
        {
            item.atlas = atlas;
            item.SetAtlasSprite(sprite);
            item.Make3DPixelPerfect();
        });

        title.text = "Level\n" + data.lv;


        NLocalizeElement temp = NLocalizer.get_single().get_element(description.ID);
        temp.SetText(description, data.lv);

        // quality is fixed at 0 here; if GetEquipQuality returns an empty name, the frame sprite
        // is hidden.
        int quality = 0;

        string tempQuality = GameCore.GameInfo.GetEquipQuality(quality);
        EquipQuality.spriteName = tempQuality;
        EquipQuality.enabled = tempQuality == string.Empty ? false : true;

        acceptMessage.key = data.lv;
        detailMessage.key = data.lv;

        // For a level 20 gift, bank level 25 enables the button and bank level 15 disables it.
        bool shortLevel = GameInfo.Bank.lv >= data.lv;
        if (shortLevel)
        {
            this.accetp.isEnabled = true;
        }
        else
        {
            this.accetp.isEnabled = false;
        }
    }
}
