/*
 * Fills one super-star lineup slot, either as vacant or with a card and the user who provided it.
 * SetSuperInfo writes the user and invitation tips, picks the action button sprite from btnType,
 * hands the card to SetInfo and then shows the filled root. SetVacant shows the add button and the
 * vacant root. SetInfo fills the card labels, points both buttons at target, and sets stars,
 * evolution frame and name background, while the portrait arrives later through spirit_load_del.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

public class SuperStarLineupItemController : MonoBehaviour
{
    public GameObject filledRoot;
    public GameObject vacantRoot;
    public UIButtonKeyMessage switchIconBtn;
    public UIButtonKeyMessage switchBGBtn;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel megaStarLv;
    public UILabel cardPosition;
    public List<UISprite> stars;
    public UISprite portrait;
    public UILabel mUserTip;
    public UILabel invitationTip;
    public UISprite qualityBG;
    public UISprite cardNameBG;
    public UISprite btnSprite;//0:更换 1:取消

    UInfo mUserInfo;

    void Start()
    {

    }

    void Update()
    {
    }

    public void SetSuperInfo(NetworkFrame.Super super, int index, GameObject target,int btnType)
    {
        mUserInfo = super.u;
        mUserTip.text = NLocalizer.get_single().get_format_info(9030095, mUserInfo.n, mUserInfo.lv.ToString());
        invitationTip.text = NLocalizer.get_single().get_format_info(9030096, mUserInfo.c.ToString(),NewStaticData.Instance.superStarConfig.friend_invite_daily.ToString());
        // The invitation tip is hidden for btnType 0 and shown for any other value.
        if (btnType == 0)
            invitationTip.enabled = false;
        else
            invitationTip.enabled = true;

        switch (btnType)
        {
            case 0:
                btnSprite.spriteName = "megastar_button_change";
                btnSprite.enabled = true;
                break;
            case 1:
                btnSprite.spriteName = "megastar_button_cancel";
                btnSprite.enabled = true;
                break;
            // Any btnType other than 0 or 1 leaves the button sprite as it was, for example the
            // add sprite set by SetVacant.
            default:
                break;
        }

        SetInfo(super.p, index, target);
        filledRoot.SetActive(true);
        vacantRoot.SetActive(false);
    }

    public void SetVacant()
    {
        btnSprite.spriteName = "megastar_button_add";
        btnSprite.enabled = true;
        filledRoot.SetActive(false);
        vacantRoot.SetActive(true);
    }

    public void SetInfo(Card card, int index, GameObject target)
    {
        cardName.text = card.card.n;
        cardLv.text = NLocalizer.get_single().get_format_info(9030124, card.lv.ToString());
        megaStarLv.text = card.SUPER_LV.ToString();
        // Both buttons send btnClick to target with the slot index as key, so the receiver can
        // tell slots apart.
        switchIconBtn.target = target;
        switchIconBtn.functionName = "btnClick";
        switchIconBtn.key = index;
        switchBGBtn.target = target;
        switchBGBtn.functionName = "btnClick";
        switchBGBtn.key = index;
        string positionStr = string.Empty;
        // Negative layout ids are skipped, names are joined with a slash, and the trailing slash
        // is cut. Ids {2, -1, 5} give two names with one slash between them, and no valid id gives
        // an empty label.
        foreach (int layourId in card.card.c)
        {
            if (layourId >= 0)
                positionStr = positionStr + GameInfo.GetLayoutName(layourId) + "/";
        }
        cardPosition.text = positionStr == string.Empty ? string.Empty : positionStr.Substring(0, positionStr.Length - 1);

        // Covers ten star slots, so stars needs at least ten entries. With s = 3 and a maximum of
        // 5, slots 0 to 2 are filled, 3 and 4 are empty, and 5 to 9 are hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < card.s)
            {
                stars[i].enabled = true;
                stars[i].spriteName = "playerbgpieSMALL_star";
            }

            else if (i < GameInfo.get_card_max_star(card))
            {
                stars[i].enabled = true;
                stars[i].spriteName = "playerbgpieSMALL_star_empty";
            }

            else
            {
                stars[i].enabled = false;
            }
            stars[i].MakePixelPerfect();
        }

        //加载头像
        ResourceLoad.SpriteHandler.Instance.LoadIcon(card.card._id.ToString(), new ResourceLoad.AtlasLoadedCallBack(spirit_load_del));

        // Evolution values outside 0 to 3 leave qualityBG with its previous sprite and visibility.
        switch (card.x) //设置进化边框
        {
            case 0:
                qualityBG.enabled = true;
                qualityBG.spriteName = "playerbgpieSMALL_EVO0";
                break;
            case 1:
                qualityBG.enabled = true;
                qualityBG.spriteName = "playerbgpieSMALL_EVO1";
                break;
            case 2:
                qualityBG.enabled = true;
                qualityBG.spriteName = "playerbgpieSMALL_EVO2";
                break;
            case 3:
                qualityBG.enabled = true;
                qualityBG.spriteName = "playerbgpieSMALL_EVO3";
                break;
        }
        qualityBG.MakePixelPerfect();

        // Likewise, a quality outside 0 to 6 keeps the previous name background.
        switch (card.card.q)  //设置卡牌姓名背景
        {
            case 0://white
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_white";
                break;

            case 1://绿
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_green";
                break;
            case 2://蓝
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_blue";
                break;
            case 3://紫
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_purple";
                break;
            case 4://橙
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_orange";
                break;
            case 5://红
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_red";
                break;
            case 6://gold
                cardNameBG.enabled = true;
                cardNameBG.spriteName = "common_playersheildsmall_golden_new";
                break;
        }
        cardNameBG.MakePixelPerfect();
    }

    /// <summary>
    /// Load callback for the portrait requested in SetInfo; it swaps in the loaded atlas and
    /// sprite, then resizes with MakePixelPerfect.
    /// </summary>
    void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
    {
        portrait.atlas = _atlas;
        portrait.spriteName = _us.name;

        portrait.MakePixelPerfect();
    }
}
