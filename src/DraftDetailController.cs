/*
 * Shows a player card's details from static data by id: name, quality frame, score, star count,
 * position names, portrait and team logo. It can also open the full card view.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;
using ResourceLoad;

public class DraftDetailController : MonoBehaviour
{
    public UISprite QualitySprite;
    public UILabel NameLabel;
    public UILabel ScoreLabel;
    public GameObject StarRootGo;
    public UILabel PositionLabel;
    public UISprite PortraitSprite;

    public UISprite TeamLogoSprite;

    private CommonCardData data;
    private List<UISprite> m_star_list;

    public void SetInfo(int id)
    {
        data = NewStaticData.Instance.PlayerDataList.GetElement(id);

        NameLabel.text = data.n;
        QualitySprite.spriteName = GameInfo.GetPlayerListQuality(data.q);
        ScoreLabel.text = data.sc.ToString();

        // The ten star sprites, Star1 to Star10 under StarRootGo, are looked up on the first call
        // and cached.
        if (null == m_star_list)
        {
            m_star_list = new List<UISprite>();
            for (int i = 1;i <= 10;i++)
            {
                m_star_list.Add(StarRootGo.transform.FindChild("Star" + i).GetComponent<UISprite>());
            }
        }
        int _star_num = GameInfo.get_card_max_star(data, 0);
        // For example, 4 stars enable entries 0 to 3 and disable entries 4 to 9.
        for (int i = 0;i < _star_num;i++)
            m_star_list[i].enabled = true;
        for (int i = _star_num;i < 10;i++)
            m_star_list[i].enabled = false;

        // When there is a first position, it replaces the label text from an earlier call. Later
        // positions above 0 are appended with a slash separator.
        if (data.c.Count > 0)
        {
            PositionLabel.text = GameInfo.GetLayoutName(data.c[0]);
        }
        for (int i = 1; i < data.c.Count; i++)
        {
            if (data.c[i] > 0)
            {
                PositionLabel.text += "/" + GameInfo.GetLayoutName(data.c[i]);  
            }
        }
        
        // The portrait loads by the card id and the logo by the team value t, both passed as
        // strings; the callbacks fill the sprites once loaded.
        SpriteHandler.Instance.LoadIcon(data._id.ToString(), spirit_load_del);
        SpriteHandler.Instance.LoadIcon(data.t.ToString(), logo_load);
    }

    private void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
    {
        TeamLogoSprite.enabled = true;
        TeamLogoSprite.atlas = _atals;
        TeamLogoSprite.spriteName = _logo.name;
        TeamLogoSprite.MakePixelPerfect();
    }

    void spirit_load_del(UIAtlas _atlas,UIAtlas.Sprite _us)
    {
        PortraitSprite.enabled = true;
        PortraitSprite.atlas = _atlas;
        PortraitSprite.spriteName = _us.name;
        PortraitSprite.MakePixelPerfect();
    }

    private void OnDetail(int key)
    {
        // Once the card info control is created, it receives the cached card data in scan style.
        UIManager.UIHandler.Instance.ShowControl("CardInfoControl", control =>
        {
            control.GetComponent<CardInfoController>().SetInfo(data, UIManager.ControlStyle.CS_SCAN);
        });
    }
}
