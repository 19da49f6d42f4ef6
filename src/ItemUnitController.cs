/*
 * Shows one item slot using NGUI widgets: a background, a quality frame, an icon, a count label
 * with its own background, and a fragment marker. SetInfo accepts either CommonItemData or
 * ItemSet; the overloads without a count pass 0, which hides the count. For a fragment, the code
 * looks up the card or equip it belongs to through the crumb tables and uses that target's icon.
 * IsNewStyle picks which GameInfo lookup names the quality frame sprite. Icons are applied in the
 * callback given to SpriteHandler.LoadIcon.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;

public class ItemUnitController : MonoBehaviour
{
    /// <summary>
    /// 装备底框
    /// </summary>
    public UISprite ItemBg;
    /// <summary>
    /// 装备品质
    /// </summary>
    public UISprite ItemQuality;
    /// <summary>
    /// 装备图标
    /// </summary>
    public UISprite ItemIcon;
    /// <summary>
    /// 拥有数量
    /// </summary>
    public UILabel Count;
    /// <summary>
    /// 碎片标志
    /// </summary>
    public UISprite Fragment;
    /// <summary>
    /// 数量背景图
    /// </summary>
    public UISprite NumberBG;

    /// <summary>
    /// 是否使用红白底色 背景图新样式
    /// </summary>
    public bool IsNewStyle = true;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
    }

    /// <summary>
    /// 设置拖动
    /// </summary>
    /// <param name="isDrag"></param>
    public void DragEnable(bool isDrag)
    {
        // Throws if this object has no UIDragPanelContents component.
        this.gameObject.GetComponent<UIDragPanelContents>().enabled = isDrag;
    }

    /// <summary>
    /// 设置道具信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="count"></param>
    public void SetInfo(NetworkFrame.CommonItemData item, int count)
    {
        ItemBg.enabled = true;
        // A count of 3 shows "3", coloured by QualityColorFonts for item.q, and shows NumberBG. A
        // count of 0 or less clears the text and hides NumberBG.
        if (count > 0)
        {
            if (NumberBG != null)
                NumberBG.enabled = true; 
            Count.text = Utility.QualityColorFonts(count.ToString(), item.q);
        }
        else
        {
            Count.text = string.Empty;

            if (NumberBG != null)
                NumberBG.enabled = false; 
        }
        if (item != null)
        {
            // A card fragment takes its frame and icon from the card it belongs to, not from the
            // fragment item.
            if (GameCore.GameInfo.GetFlagmentType(item._id) == GameCore.GameInfo.FlagmentType.Object)
            {
                if (Fragment != null)
                    Fragment.enabled = true;
                // Two lookups: the crumb entry keyed by item._id gives pid, and that pid is then
                // looked up in PlayerDataList to get the card.
                NetworkFrame.CommonCardData card = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonCardData>(NewStaticData.Instance.PlayerDataList, GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaCardCrumbData>(NewStaticData.Instance.MeltaniaCardCrumbList, item._id).pid);
                // In the old style the frame comes from GetAvatarQuality of the card's quality.
                ItemQuality.enabled = (ItemQuality.spriteName = IsNewStyle ? GameCore.GameInfo.GetNewEquipQuality(card.q) : GameCore.GameInfo.GetAvatarQuality(card.q)) == string.Empty ? false : true;

                SpriteHandler.Instance.LoadIcon(card._id.ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
                {
                    ItemIcon.atlas = atlas;
                    ItemIcon.spriteName = sprite.name;
                    ItemIcon.MakePixelPerfect();
                });

            }
            else if (GameCore.GameInfo.GetFlagmentType(item._id) == GameCore.GameInfo.FlagmentType.Equip)
            {
                if (Fragment != null)
                    Fragment.enabled = true;
                // The equip crumb's pid is looked up in EquipDataList, and the icon key is the
                // equip's i[0].
                NetworkFrame.CommonEquipData equip = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonEquipData>(NewStaticData.Instance.EquipDataList, GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaEquipCrumb>(NewStaticData.Instance.MeltaniaEquipCrumbList, item._id).pid);
                // In the old style the frame comes from GetEquipQuality of the equip's quality.
                ItemQuality.enabled = (ItemQuality.spriteName = IsNewStyle ? GameCore.GameInfo.GetNewEquipQuality(equip.q) : GameInfo.GetEquipQuality(equip.q)) == string.Empty ? false : true;
                SpriteHandler.Instance.LoadIcon(equip.i[0].ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
                {
                    ItemIcon.atlas = atlas;
                    ItemIcon.spriteName = sprite.name;
                    ItemIcon.MakePixelPerfect();
                });
            }
            else
            {
                // An ordinary item uses its own q in the new style and GetItemQuality of its id in
                // the old style. Only this branch skips the icon when the atlas is null.
                ItemQuality.enabled = (ItemQuality.spriteName = IsNewStyle ? GameCore.GameInfo.GetNewEquipQuality(item.q) : GameInfo.GetItemQuality(item._id)) == string.Empty ? false : true;
                if (Fragment != null)
                    Fragment.enabled = false;

                SpriteHandler.Instance.LoadIcon(item._id, delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
                {
                    if (atlas != null)
                    {
                        ItemIcon.atlas = atlas;
                        ItemIcon.spriteName = sprite.name;
                        ItemIcon.MakePixelPerfect();
                    }
                });
            }
            // Runs after any of the three branches, so the frame widget takes its new sprite's
            // size.
            ItemQuality.MakePixelPerfect();
        }
    }

    public void SetInfo(NetworkFrame.CommonItemData item)
    {
        // A count of 0 leaves the count label empty.
        SetInfo(item, 0);
    }


    /// <summary>
    /// 设置道具信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="count"></param>
    public void SetInfo(NetworkFrame.ItemSet item, int count)
    {
        ItemBg.enabled = true;
        if (count > 0)
        {
            if (NumberBG != null)
                NumberBG.enabled = true; 
            Count.text = Utility.QualityColorFonts(count.ToString(), item.q);
        }
        else
        {
            Count.text = string.Empty;

            if (NumberBG != null)
                NumberBG.enabled = false;
        }
        if (item != null)
        {
            // Only the first entry of item.icon is used. A null or empty list gives 0.
            int icon = item.icon != null && item.icon.Count > 0 ? item.icon[0] : 0;
            int id = 0;
            // The branches below only decide the fragment marker and which id to load. The frame
            // always comes from item.q.
            if (NewStaticData.Instance.IsCardByID(icon))
            {
                //球员卡
                Fragment.enabled = false;
                id = icon;
            }
            else if (NewStaticData.Instance.IsItemByID(icon) && GameInfo.GetFlagmentType(icon) != GameCore.GameInfo.FlagmentType.None)
            {
                Fragment.enabled = true;
                //球员卡碎片
                if (GameInfo.GetFlagmentType(icon) == GameCore.GameInfo.FlagmentType.Object)
                {
                    // A card fragment loads the card's id (pid) directly.
                    id = GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaCardCrumbData>(NewStaticData.Instance.MeltaniaCardCrumbList, icon).pid;
                }
                else if (GameInfo.GetFlagmentType(icon) == GameCore.GameInfo.FlagmentType.Equip)
                {
                    // An equip fragment goes through GetIconID with the equip's pid, because an
                    // equip's icon id is looked up separately.
                    id = NewStaticData.Instance.GetIconID(GameCore.MyExtensions.GetElement<int, NetworkFrame.MeltaniaEquipCrumb>(NewStaticData.Instance.MeltaniaEquipCrumbList, icon).pid);
                }
            }
            else
            {
                //是否装备，道具
                Fragment.enabled = false;
                id = icon;
            }

            ItemQuality.enabled = (ItemQuality.spriteName = IsNewStyle ? GameInfo.GetNewEquipQuality(item.q) : GameInfo.GetAvatarQuality(item.q)) == string.Empty ? false : true;
            SpriteHandler.Instance.LoadIcon(id, delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                ItemIcon.atlas = atlas;
                ItemIcon.spriteName = sprite.name;
                ItemIcon.MakePixelPerfect();
            });
            ItemQuality.MakePixelPerfect();
        }
    }

    public void SetInfo(NetworkFrame.ItemSet item)
    {
        // Passes 0, so the count label is cleared and NumberBG is hidden.
        SetInfo(item, 0);
    }

}
