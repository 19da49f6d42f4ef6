/*
 * Renders one card face on an NGUI widget, either from a player-owned Card or from a bare
 * CommonCardData template. Awake finds the child widgets, builds a row of ten star sprites and
 * hides everything. The set_info overloads then fill the picture, logo, name, level, position,
 * stars, evolution effects and frame; when they run before Awake they only store their arguments,
 * and Awake replays them. The evolution index used throughout is the card's own index plus
 * m_juexing_fixed, which only set_info_next_evol changes. Texture and logo arrive asynchronously
 * through tex_load and logo_load, and the fade, flash, claim and effect methods animate the card
 * once it is filled.
 */
using GameCore;
using NetworkFrame;
using System.Collections.Generic;
using UnityEngine;

public class CardShower : MonoBehaviour
{
    #region component

    public UILabel point;
    public UISprite star;
    public UISprite Back;
    public UISprite bottom;

    public UISprite m_evo_icon;
    public UISprite Eff1;
    public UISprite Eff2;
    public UISprite Eff3;
    public UISprite Eff4;
    public UISprite RP;

    public List<GameObject> EvoEff;
    public TweenAlpha flash;

    public TextureAnimation cardShine;

    public GameObject ClaimedLabel;
    public GameObject ClaimedSprite;
    #endregion

    /// <summary>
    /// Set only from outside; no shown method reads it.
    /// </summary>
    public bool mini_mode;

    /// <summary>
    /// Child widgets found by name in Awake; Frame, VFXAll and Num may be absent, so their fields
    /// can stay null and are checked before each use.
    /// </summary>
    UISprite m_back;
    GameObject m_vfxAll;
    UITexture m_front;
    UISprite m_logo;
    /// <summary>
    /// Ten star sprites: the inspector star at index 0 plus nine clones made in Awake, each filled
    /// by index 0..9 in set_info.
    /// </summary>
    List<UISprite> m_star_list = new List<UISprite>();
    /// <summary>
    /// Only one of m_card and m_Common_card is non-null after a set_info call, because each
    /// overload clears the other, so Awake replays at most one of them.
    /// </summary>
    Card m_card;
    CommonCardData m_Common_card;
    LayoutPosition m_player_type;
    int m_logo_id;

    UILabel m_name;
    UILabel m_level;
    UILabel m_num;
    UILabel m_pos;
    /// <summary>
    /// Evolution index, star count and level kept from the last CommonCardData call so Awake can
    /// replay it and OnEnable can rebuild the picture id.
    /// </summary>
    int m_x_value;
    int m_s_value;
    int m_lv_value;
    bool m_init;
    /// <summary>
    /// Offset added to every evolution index used for picture, effects, stars and icon; set to 0 or
    /// 1 by set_info_next_evol and kept for all later set_info calls until that method runs again.
    /// </summary>
    CardShowerAnjinEvoController evo04;
    int m_juexing_fixed = 0;

    /// <summary>
    /// Finds the child widgets, fixes their layout, clones the stars, hides every part and then
    /// replays any set_info call that came before it.
    /// </summary>
    void Awake()
    {

        if (transform.FindChild("Frame") != null)
        {
            m_back = transform.FindChild("Frame").GetComponent<UISprite>();
        }

        if (transform.FindChild("VFXAll") != null)
        {
            m_vfxAll = transform.FindChild("VFXAll").gameObject;
        }

        m_front = transform.FindChild("Front").GetComponent<UITexture>();
        m_logo = transform.FindChild("Logo").GetComponent<UISprite>();
        m_name = transform.FindChild("Name").GetComponent<UILabel>();
        m_level = transform.FindChild("Level").GetComponent<UILabel>();
        // Num is optional; a null m_num is skipped later by HandleItem.
        if (transform.FindChild("Num") != null)
        {
            m_num = transform.FindChild("Num").GetComponent<UILabel>();
        }
        else
        {
            m_num = null;
        }

        // These positions and the front size (286 x 370) are the layout for ordinary quality;
        // set_info restores the same values for non-golden cards after a golden one moved them.
        m_level.pivot = UIWidget.Pivot.Left;
        m_level.transform.localPosition = new Vector3(-70f, -142f, -50f);
        m_pos = transform.FindChild("Pos").GetComponent<UILabel>();
        m_pos.transform.localPosition = new Vector3(60f, -142f, -50f);

        m_front.transform.localPosition = new Vector3(m_front.transform.localPosition.x, 23.0f, -40f);
        m_front.transform.localScale = new Vector3(286f, 370f, 1f);
        if (Back)
        {
            Back.transform.localPosition = new Vector3(0f, 1f, 0f);
        }
        bottom.transform.localPosition = new Vector3(-5f, -140f, -45f);
        m_logo.transform.localPosition = new Vector3(-112f, 180f, -60f);
        star.transform.localPosition = new Vector3(-80f, 187f, -5f);
        m_name.transform.localPosition = new Vector3(2f, -185f, -50f);
        point.transform.localPosition = new Vector3(point.transform.localPosition.x, point.transform.localPosition.y, -50f);

        m_star_list.Add(star);

        star.enabled = false;

        // Stars are reparented beside the bottom strip and moved 40 units further along negative z
        // before cloning, so every clone copies that parent and depth.
        star.transform.parent = bottom.transform.parent;
        star.transform.localPosition = star.transform.localPosition + new Vector3(0f, 0f, -40f);

        // Nine clones spaced 23 units apart along x from the original; for example the clone with
        // i = 3 sits 69 units to its right.
        for (int i = 1; i < 10; i++)
        {
            GameObject star_clone = Object.Instantiate(star.gameObject) as GameObject;
            star_clone.transform.parent = star.transform.parent;
            star_clone.transform.localScale = star.transform.localScale;
            if (i < 10)
            {
                star_clone.transform.localPosition = star.transform.localPosition + new Vector3(23 * i, 0f, 0f);
            }
            else
            {
                star_clone.transform.localPosition = star.transform.localPosition + new Vector3(0f, -23f, 0f);
            }

            m_star_list.Add(star_clone.GetComponent<UISprite>());
        }

        if (Back) Back.enabled = false;
        if (m_back) m_back.enabled = false;
        if (m_evo_icon) m_evo_icon.enabled = false;
        // Everything starts hidden, so a card with no data shows nothing until a set_info call
        // enables the parts.
        bottom.enabled = m_front.enabled = point.enabled = m_pos.enabled = m_level.enabled = m_name.enabled = m_logo.enabled = false;
        if (m_vfxAll)
            m_vfxAll.SetActive(false);

        if (EvoEff != null && EvoEff.Count > 0)
        {
            for (int i = 0; i < EvoEff.Count; i++)
            {
                EvoEff[i].SetActive(false);
            }
        }

        // m_init must be set before replaying, or the replayed set_info would store its arguments
        // and return again.
        m_init = true;
        if (m_card != null)
        {
            set_info(m_card, m_player_type, m_logo_id);
        }
        if (m_Common_card != null)
        {
            set_info(m_Common_card, m_player_type, m_logo_id, m_x_value, m_s_value, m_lv_value);
        }
    }

    /// <summary>
    /// Shows or hides the level, name and score labels together; the position label is left as it
    /// is.
    /// </summary>
    public void set_font_show(bool _pshow)
    {
        UILabel label_pos = point;
        m_level.enabled = m_name.enabled = label_pos.enabled = _pshow;
    }

    /// <summary>
    /// Same as the six-argument overload, with logo and layout given in the other order.
    /// </summary>
    public void set_info(CommonCardData _card, int _logo, LayoutPosition _type, int _x, int _s, int _lv)
    {
        set_info(_card, _type, _logo, _x, _s, _lv);
    }
    /// <summary>
    /// Defaults to evolution index 0, zero filled stars and level 1, and takes the logo from the
    /// card's t field via the five-argument overload.
    /// </summary>
    public void set_info(CommonCardData _card, LayoutPosition _type)
    {
        set_info(_card, _type, 0, 0, 1);
    }
    public void set_info(CommonCardData _card, LayoutPosition _type, int _logo)
    {
        set_info(_card, _type, _logo, 0, 0, 1);
    }
    public void set_info(CommonCardData _card, LayoutPosition _type, int _x, int _s, int _lv)
    {
        set_info(_card, _type, _card.t, _x, _s, _lv);
    }
    /// <summary>
    /// Main CommonCardData path: stores the arguments, clears m_card, and if Awake has run, loads
    /// the picture and logo and fills every widget.
    /// </summary>
    public void set_info(CommonCardData _card, LayoutPosition _type, int _logo, int _x, int _s, int _lv)
    {
        m_Common_card = _card;
        // Layout values outside 0..4 are replaced by the card's first c entry, so a caller can
        // pass any out-of-range value to mean the card's default.
        if ((int)_type > 4 || (int)_type < 0)
        {
            m_player_type = (LayoutPosition)_card.c[0];
        }
        else
        {
            m_player_type = _type;
        }

        m_logo_id = _logo;
        m_x_value = _x;
        m_s_value = _s;
        m_lv_value = _lv;
        m_card = null;

        // Before Awake the widgets are not yet found; the stored values are applied when Awake
        // calls this again.
        if (!m_init)
        {
            return;
        }

        // A null card hides every part, matching the state Awake leaves, and loads nothing.
        if (m_Common_card == null)
        {
            if (Back) Back.enabled = false;
            if (m_back) m_back.enabled = false;
            if (m_evo_icon) m_evo_icon.enabled = false;
            bottom.enabled = m_front.enabled = point.enabled = m_pos.enabled = m_level.enabled = m_name.enabled = m_logo.enabled = false;

            if (m_vfxAll)
                m_vfxAll.SetActive(false);

            if (EvoEff != null && EvoEff.Count > 0)
            {
                for (int i = 0; i < EvoEff.Count; i++)
                {
                    EvoEff[i].SetActive(false);
                }
            }
            return;
        }

        // Picture id is chosen by the shifted evolution index: with _x = 1 and an offset of 1 it
        // reads i[2].
        int _picid = m_Common_card.i[_x + m_juexing_fixed];

        ResourceLoad.TextureHandler.Instance.LoadCard(_picid.ToString(), new ResourceLoad.TextureLoadedCallBack(tex_load));

        ResourceLoad.SpriteHandler.Instance.LoadIcon(_logo.ToString(), new ResourceLoad.AtlasLoadedCallBack(logo_load));

        m_name.text = m_Common_card.n.ToString();

        m_level.enabled = true;
        m_level.text = "Lv. " + _lv;

        m_pos.text = GameInfo.GetLayoutName(m_player_type);

        // All effects are switched off first so that only those picked below stay on after a
        // previous card was shown.
        if (EvoEff != null && EvoEff.Count > 0)
        {
            for (int i = 0; i < EvoEff.Count; i++)
            {
                EvoEff[i].SetActive(false);
            }

            if (m_Common_card.q != 6)
            {
                // Picks effects by shifted evolution index and quality: 0 uses effect 0; 3 uses
                // effect 2 at quality 4 and effect 3 otherwise; 2 uses effect 4; any other index
                // uses effect 5 plus effect 6, 1 or 7 for quality 4, 3 or the rest. For example
                // index 1 at quality 3 lights effects 5 and 1.
                switch (_x + m_juexing_fixed)
                {
                    case 0: EvoEff[0].SetActive(true); break;
                    case 3:

                        if (m_Common_card.q == 4)
                            EvoEff[2].SetActive(true);
                        else
                            EvoEff[3].SetActive(true); break;
                    case 2: EvoEff[4].SetActive(true); break;
                    default:
                        EvoEff[5].SetActive(true);
                        if (m_Common_card.q == 4)
                            EvoEff[6].SetActive(true);
                        else if (m_Common_card.q == 3)
                            EvoEff[1].SetActive(true);
                        else
                            EvoEff[7].SetActive(true);
                        break;
                }
            }
            else
            {

                // Quality 6 uses a ninth effect; while the list holds fewer than nine entries the
                // prefab is loaded and its clone, named Evo4, is parented to this card and
                // appended to EvoEff.
                if (EvoEff.Count < 9)
                {

                    ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/AnJinEffectItem", res =>
                    {
                        GameObject clone = Object.Instantiate(res) as GameObject;
                        clone.transform.parent = gameObject.transform;
                        clone.transform.localPosition = new Vector3(0.0f, 0.0f, -25f);
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        clone.transform.name = "Evo4";
                        EvoEff.Add(clone);
                    });
                }

                EvoEff[8].SetActive(true);
            }
        }

        bottom.spriteName = GameInfo.GetCardBottomQuality(m_Common_card.q);
        if (Back) Back.spriteName = GameInfo.GetCardBackQuality(m_Common_card.q, _x + m_juexing_fixed);

        // With _s = 3 and a maximum of 5 for this card and stage, stars 0..2 use the filled
        // sprite, 3..4 the dark sprite and 5..9 are hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < _s)
            {
                m_star_list[i].enabled = true;

                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcard_star"));

            }
            else if (i < GameInfo.get_card_max_star(m_Common_card, _x + m_juexing_fixed))
            {
                m_star_list[i].enabled = true;

                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcar_starblack"));

            }
            else
            {
                m_star_list[i].enabled = false;
            }
        }
        point.text = m_Common_card.sc.ToString();
        if (m_evo_icon != null)
        {
            m_evo_icon.transform.localPosition = new Vector3(-128f, -194f, -45f);
            m_evo_icon.transform.localScale = new Vector3(36f, 42f, 1f);

            // Icon by shifted evolution index: 0, 2 and 3 get their own sprite and every other
            // value, such as 1 or 4, gets EVO1.
            switch (_x + m_juexing_fixed)
            {
                case 0: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO0"; break;
                case 3: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO3"; break;
                case 2: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO2"; break;
                default: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO1"; break;
            }


        }

        if (Back) Back.enabled = true;
        if (m_back)
        {
            if (m_Common_card.q == 6)
            {
                m_back.spriteName = "card_frame_golden";
            }
            else
            {
                m_back.spriteName = "card-frame";
            }
            m_back.enabled = true;

        }
        // The level label is left out here because it was already enabled above.
        bottom.enabled = m_front.enabled = point.enabled = m_pos.enabled = m_name.enabled = m_logo.enabled = true;
        if (m_vfxAll)
            m_vfxAll.SetActive(true);

        // Quality 6 gets the golden frame chosen above, a brown name, lower labels and a narrower
        // bottom strip, and turns VFXAll back off after it was just enabled; other qualities
        // restore the default layout from Awake.
        if (m_Common_card.q == 6)
        {
            m_name.gameObject.transform.localPosition = new Vector3(2f, -188f, -50f);
            m_name.color = new Color(79 / 255f, 30 / 255f, 0 / 255f);
            m_pos.gameObject.transform.localPosition = new Vector3(60f, -148f, -50f);
            m_level.gameObject.transform.localPosition = new Vector3(-70f, -148f, -50f);
            bottom.gameObject.transform.localPosition = new Vector3(0f, -144f, -45f);
            bottom.gameObject.transform.localScale = new Vector3(280f, 50f, 1f);
            if (m_vfxAll)
                m_vfxAll.SetActive(false);
        }
        else
        {
            m_name.gameObject.transform.localPosition = new Vector3(2f, -185f, -50f);
            m_name.color = new Color(64 / 255f, 64 / 255f, 64 / 255f);
            m_pos.gameObject.transform.localPosition = new Vector3(60f, -142f, -50f);
            m_level.gameObject.transform.localPosition = new Vector3(-70f, -142f, -50f);
            bottom.gameObject.transform.localPosition = new Vector3(-5f, -140f, -45f);
            bottom.gameObject.transform.localScale = new Vector3(300f, 50f, 1f);
            if (m_vfxAll)
                m_vfxAll.SetActive(true);
        }

    }

    /// <summary>
    /// Shows the card one evolution stage ahead while its x is below the third config value of its
    /// quality's entry, otherwise at its own stage; a null card also sets the offset to 1 and is
    /// then hidden. The offset stays for later calls.
    /// </summary>
    public void set_info_next_evol(Card _card)
    {
        if (_card != null)
        {
            if (_card.x < NewStaticData.Instance.SystemQualityList[_card.card.q].config[2])
            {
                m_juexing_fixed = 1;
            }
            else
            {
                m_juexing_fixed = 0;
            }
        }
        else
        {
            m_juexing_fixed = 1;
        }
        set_info(_card);
    }

    public void set_info(Card _card)
    {
        set_info(_card, GameInfo.mPlayerLogoID);
    }

    /// <summary>
    /// A c value below 5 is used directly as the layout; otherwise the card data's first c entry
    /// is. A null card goes through with LayoutPosition_C so the main overload can hide everything.
    /// </summary>
    public void set_info(Card _card, int _logo)
    {
        if (_card != null)
        {
            if (_card.c < 5)
            {
                set_info(_card, (LayoutPosition)_card.c, _logo);
            }
            else
            {
                set_info(_card, (LayoutPosition)_card.card.c[0], _logo);
            }
        }
        else
        {
            set_info(_card, LayoutPosition.LayoutPosition_C, _logo);
        }
    }

    /// <summary>
    /// Refreshes the lifetime of the picture this card loaded, rebuilding the same id from
    /// whichever card kind is stored and the current offset.
    /// </summary>
    void OnEnable()
    {
        if (m_Common_card != null)
        {
            ResourceLoad.TextureHandler.Instance.UpdateLifeTimes(m_Common_card.i[m_x_value + m_juexing_fixed].ToString());
        }
        else if (m_card != null)
        {
            ResourceLoad.TextureHandler.Instance.UpdateLifeTimes(m_card.card.i[m_card.x + m_juexing_fixed].ToString());
        }
    }

    /// <summary>
    /// Main Card path: stores the card, clears m_Common_card, and if Awake has run fills every
    /// widget from the card and its card data, then applies HandleItem and clears the claimed
    /// marks.
    /// </summary>
    public void set_info(Card _card, LayoutPosition _type, int _logo)
    {
        m_card = _card;

        m_player_type = _type;
        // Same out-of-range rule as the CommonCardData path, but the fallback reads _card.card, so
        // it needs a non-null card.
        if ((int)_type > 4 || (int)_type < 0)
        {
            m_player_type = (LayoutPosition)_card.card.c[0];
        }
        else
        {
            m_player_type = _type;
        }
        m_logo_id = _logo;
        m_Common_card = null;
        if (!m_init)
        {
            return;
        }

        // Stars are all cleared first because the fill loop below has no branch that hides the
        // stars past the maximum.
        for (int i = 0; i < 10; i++)
        {
            m_star_list[i].enabled = false;
        }

        if (_card == null)
        {
            if (Back) Back.enabled = false;
            if (m_back) m_back.enabled = false;
            if (m_evo_icon) m_evo_icon.enabled = false;
            bottom.enabled = m_front.enabled = point.enabled = m_pos.enabled = m_level.enabled = m_name.enabled = m_logo.enabled = false;

            if (m_vfxAll)
                m_vfxAll.SetActive(false);

            if (EvoEff != null && EvoEff.Count > 0)
            {
                for (int i = 0; i < EvoEff.Count; i++)
                {
                    EvoEff[i].SetActive(false);
                }
            }
            return;
        }

        int picid = _card.card.i[_card.x + m_juexing_fixed];

        ResourceLoad.TextureHandler.Instance.LoadCard(picid.ToString(), new ResourceLoad.TextureLoadedCallBack(tex_load));
        ResourceLoad.SpriteHandler.Instance.LoadIcon(_logo.ToString(), new ResourceLoad.AtlasLoadedCallBack(logo_load));

        m_name.text = _card.card.n.ToString();

        // A level of zero or less hides the level label instead of showing "Lv. 0".
        if (_card.lv > 0)
        {
            m_level.enabled = true;
            m_level.text = ("Lv. " + _card.lv).ToString();
        }
        else
        {
            m_level.enabled = false;
        }


        m_pos.text = GameInfo.GetLayoutName(m_player_type);
        bottom.spriteName = GameInfo.GetCardBottomQuality(_card.card.q);

        if (Back) Back.spriteName = GameInfo.GetCardBackQuality(_card.card.q, _card.x);

        // Same effect selection as the CommonCardData path, using the card's own x plus the
        // offset.
        if (EvoEff != null && EvoEff.Count > 0)
        {
            for (int i = 0; i < EvoEff.Count; i++)
            {
                EvoEff[i].SetActive(false);
            }

            if (_card.card.q != 6)
            {
                switch (_card.x + m_juexing_fixed)
                {
                    case 0: EvoEff[0].SetActive(true); break;
                    case 3:

                        if (_card.card.q == 4)
                            EvoEff[2].SetActive(true);
                        else
                            EvoEff[3].SetActive(true); break;
                    case 2: EvoEff[4].SetActive(true); break;
                    default:
                        EvoEff[5].SetActive(true);
                        if (_card.card.q == 4)
                            EvoEff[6].SetActive(true);
                        else if (_card.card.q == 3)
                            EvoEff[1].SetActive(true);
                        else
                            EvoEff[7].SetActive(true);
                        break;
                }
            }
            else
            {

                if (EvoEff.Count < 9)
                {

                    ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/AnJinEffectItem", res =>
                    {
                        GameObject clone = Object.Instantiate(res) as GameObject;
                        clone.transform.parent = gameObject.transform;
                        clone.transform.localPosition = new Vector3(0.0f, 0.0f, -25f);
                        clone.transform.localRotation = Quaternion.identity;
                        clone.transform.localScale = Vector3.one;
                        clone.transform.name = "Evo4";
                        EvoEff.Add(clone);
                    });
                }

                EvoEff[8].SetActive(true);
            }

        }

        // Same star rule as the CommonCardData path, with the filled count from the card's s;
        // stars past the maximum stay hidden from the clearing loop above.
        for (int i = 0; i < 10; i++)
        {
            if (i < m_card.s)
            {
                m_star_list[i].enabled = true;

                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcard_star"));

            }
            else if (i < GameInfo.get_card_max_star(m_card.card, m_card.x + m_juexing_fixed))
            {
                m_star_list[i].enabled = true;

                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcar_starblack"));


            }
        }
        if (m_evo_icon != null)
        {
            m_evo_icon.transform.localPosition = new Vector3(-128f, -194f, -45f);
            m_evo_icon.transform.localScale = new Vector3(36f, 42f, 1f);

            switch (m_card.x + m_juexing_fixed)
            {
                case 0: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO0"; break;
                case 3: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO3"; break;
                case 2: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO2"; break;
                default: m_evo_icon.enabled = true; m_evo_icon.spriteName = "EVO1"; break;
            }

        }


        if (RP != null )
            RP.enabled = false;

        point.text = _card.card.sc.ToString();
        if (Back) Back.enabled = true;
        if (m_back)
        {
            if (_card.card.q == 6)
            {
                m_back.spriteName = "card_frame_golden";
            }
            else
            {
                m_back.spriteName = "card-frame";
            }
            m_back.enabled = true;

        }
        bottom.enabled = m_front.enabled = point.enabled = m_pos.enabled = m_name.enabled = m_logo.enabled = true;
        if (m_vfxAll)
            m_vfxAll.SetActive(true);

        // Runs after every part is enabled so that, for non-player cards, its hiding and its
        // replacement texture, name and count win over the values set above.
        HandleItem();

        // Every newly assigned card starts without the claimed marks.
        SetClaimed(false);

        if (_card.card.q == 6)
        {
            m_name.gameObject.transform.localPosition = new Vector3(2f, -188f, -50f);
            m_name.color = new Color(79 / 255f, 30 / 255f, 0 / 255f);
            m_pos.gameObject.transform.localPosition = new Vector3(60f, -148f, -50f);
            m_level.gameObject.transform.localPosition = new Vector3(-70f, -148f, -50f);
            bottom.gameObject.transform.localPosition = new Vector3(0f, -144f, -45f);
            bottom.gameObject.transform.localScale = new Vector3(280f, 50f, 1f);
            if (m_vfxAll)
                m_vfxAll.SetActive(false);
        }
        else
        {
            m_name.gameObject.transform.localPosition = new Vector3(2f, -185f, -50f);
            m_name.color = new Color(64 / 255f, 64 / 255f, 64 / 255f);
            m_pos.gameObject.transform.localPosition = new Vector3(60f, -142f, -50f);
            m_level.gameObject.transform.localPosition = new Vector3(-70f, -142f, -50f);
            bottom.gameObject.transform.localPosition = new Vector3(-5f, -140f, -45f);
            bottom.gameObject.transform.localScale = new Vector3(300f, 50f, 1f);
            if (m_vfxAll)
                m_vfxAll.SetActive(true);
        }
    }

    /// <summary>
    /// Callback for the asynchronous card picture load; the last load to finish sets the texture.
    /// </summary>
    private void tex_load(Texture2D _tex)
    {
        m_front.mainTexture = _tex;
    }

    /// <summary>
    /// Callback for the logo load; the logo widget takes the loaded atlas and sprite and is resized
    /// to the sprite's own pixel size.
    /// </summary>
    private void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
    {
        m_logo.atlas = _atals;
        m_logo.spriteName = _logo.name;
        m_logo.MakePixelPerfect();
    }

    public Card get_card()
    {
        return m_card;
    }

    /// <summary>
    /// Plays quality effects: 3 starts the flow light on Eff2, 4 through 9 start the frame light on
    /// Eff1 and the yellow light on Eff3, and 0 to 2 play nothing. It reads m_card, so a Card must
    /// have been assigned, since the CommonCardData overloads set m_card to null.
    /// </summary>
    public void ActiveEffect(bool rp)
    {
        switch (m_card.card.q)
        {
            case 0:
            case 1:
            case 2:
                break;
            case 3:
                Eff2.GetComponent<SpriteAnim>().SetInfo("PickEffectAtlas", "FlowLight", 1, 8, false);
                Eff2.GetComponent<SpriteAnim>().Active = true;
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                Eff1.GetComponent<SpriteAnim>().SetInfo("PickEffectAtlas", "FrameLight", 1, 6, false);
                Eff1.GetComponent<SpriteAnim>().Active = true;
                Eff3.GetComponent<SpriteAnim>().SetInfo("RPEffectAtlas", "YellowLight", 1, 6, false);
                Eff3.GetComponent<SpriteAnim>().Active = true;
                break;
            default:
                break;
        }

        // With rp, Eff4 is configured now but only started half a second later through the timer,
        // while RP is shown at once.
        if (rp)
        {
            Debug.Log("Eff4");
            Eff4.GetComponent<SpriteAnim>().SetInfo("FullTiper", string.Empty, 1, 6, false, 0);
            Single<TimerMgr>.Instance.Wait(0.5f, () =>
            {
                Eff4.GetComponent<SpriteAnim>().Active = true;
            });
            RP.enabled = true;
        }
    }

    /// <summary>
    /// Replays the flash tween from its start, sized to the front picture so the flash covers it.
    /// </summary>
    public void FlashCard()
    {
        flash.gameObject.SetActive(true);
        flash.Reset();
        flash.gameObject.transform.localScale = m_front.transform.localScale;
        flash.Play(true);
    }

    /// <summary>
    /// Needs child objects named Static and Evo0 with TweenAlpha components, as well as one on this
    /// object. True hides RP, stops the shine and replays all three tweens; false only rewinds
    /// them.
    /// </summary>
    public void SetHide(bool b)
    {
        TweenAlpha t = gameObject.GetComponent<TweenAlpha>();
        TweenAlpha ts = transform.Find("Static").GetComponent<TweenAlpha>();
        TweenAlpha tevo = transform.Find("Evo0").GetComponent<TweenAlpha>();
        if (b)
        {
            RP.enabled = false;
            if (cardShine != null)
            {
                cardShine.Active = false;
            }
            t.Reset();
            t.Play(true);

            ts.Reset();
            ts.Play(true);

            tevo.Reset();
            tevo.Play(true);
        }
        else
        {
            t.Reset();
            ts.Reset();
            tevo.Reset();
        }
    }

    /// <summary>
    /// Sets all three alpha tweens to go from 0 to 1 over the given duration and rewinds them
    /// without playing; FadeIn later starts them and keeps this duration.
    /// </summary>
    public void ResetFadeIn(float duration)
    {
        TweenAlpha t = gameObject.GetComponent<TweenAlpha>();
        TweenAlpha ts = transform.Find("Static").GetComponent<TweenAlpha>();
        TweenAlpha tevo = transform.Find("Evo0").GetComponent<TweenAlpha>();
        t.from = 0;
        t.to = 1;
        t.duration = duration;
        ts.from = 0;
        ts.to = 1;
        ts.duration = duration;
        tevo.from = 0;
        tevo.to = 1;
        tevo.duration = duration;

        t.Reset();
        ts.Reset();
        tevo.Reset();
    }

    /// <summary>
    /// Starts the three alpha tweens from 0 to 1 with their current durations, after hiding RP and
    /// stopping the shine.
    /// </summary>
    public void FadeIn()
    {
        TweenAlpha t = gameObject.GetComponent<TweenAlpha>();
        TweenAlpha ts = transform.Find("Static").GetComponent<TweenAlpha>();
        TweenAlpha tevo = transform.Find("Evo0").GetComponent<TweenAlpha>();

        t.from = 0;
        t.to = 1;
        ts.from = 0;
        ts.to = 1;
        tevo.from = 0;
        tevo.to = 1;

        RP.enabled = false;
        if (cardShine != null)
        {
            cardShine.Active = false;
        }

        t.Reset();
        t.Play(true);

        ts.Reset();
        ts.Play(true);

        tevo.Reset();
        tevo.Play(true);
    }

    /// <summary>
    /// True shows the claimed label with alpha and scale tweens and the claimed sprite with an
    /// alpha tween, both replayed from the start; false just deactivates both. Either object may be
    /// left unassigned.
    /// </summary>
    public void SetClaimed(bool b)
    {
        if (b)
        {
            if (ClaimedLabel != null)
            {
                ClaimedLabel.SetActive(true);
                ClaimedLabel.GetComponent<TweenAlpha>().Reset();
                ClaimedLabel.GetComponent<TweenAlpha>().Play(true);
                ClaimedLabel.GetComponent<TweenScale>().Reset();
                ClaimedLabel.GetComponent<TweenScale>().Play(true);
            }

            if (ClaimedSprite != null)
            {
                ClaimedSprite.SetActive(true);
                ClaimedSprite.GetComponent<TweenAlpha>().Reset();
                ClaimedSprite.GetComponent<TweenAlpha>().Play(true);
            }
        }
        else
        {
            if (ClaimedLabel != null)
            {
                ClaimedLabel.SetActive(false);
            }

            if (ClaimedSprite != null)
            {
                ClaimedSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For cards that GameInfo does not count as players, hides the stars and shine, loads another
    /// picture, shows an "x" count from en_a and a localized name; then shows level, score,
    /// position and logo only for players, and the count label only for the others.
    /// </summary>
    void HandleItem()
    {
        bool isPlayer = IsPlayer;

        if (!isPlayer)
        {
            for (int i = 0; i < 10; i++)
            {
                m_star_list[i].enabled = false;
            }

            ResourceLoad.TextureHandler.Instance.LoadCard(m_card.i.ToString(), new ResourceLoad.TextureLoadedCallBack(tex_load));

            if (cardShine != null)
            {
                cardShine.Active = false;
            }

            if (m_card != null && m_num != null)
            {
                m_num.text = "x " + m_card.en_a.ToString();
            }

            m_name.text = NLocalizer.get_single().get_info(9000050);
        }



        m_level.enabled = isPlayer;
        point.enabled = isPlayer;
        m_pos.enabled = isPlayer;
        m_logo.enabled = isPlayer;
        if (m_num != null) m_num.enabled = !isPlayer;
    }

    /// <summary>
    /// With no Card assigned, including the CommonCardData path, the card counts as a player.
    /// </summary>
    bool IsPlayer
    {
        get
        {
            if (m_card != null)
            {
                return GameInfo.is_card_player(m_card);
            }

            return true;
        }
    }
}
