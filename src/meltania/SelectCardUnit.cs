/*
 * SelectCardUnit instantiates a card-row prefab under a root, caches its named child widgets once
 * in the constructor, and fills them from a PlayerCardModel in update_info. The set_* methods then
 * toggle single parts such as the mark, button, tip and catalyst. update_info stores the row index
 * used both for the alternating background and as the key of every button message, so it should
 * run before set_mark. Without that, the index stays 0 and the row is treated as even. Logo and
 * head icons arrive through the SpriteHandler callbacks logo_load and spirit_load_del.
 */
using UnityEngine;
using NetworkFrame;

using System.Collections.Generic;

namespace meltania
{
    public class SelectCardUnit
    {
        public const int mc_unit_height = 95;
        Card m_raw_card;
        int m_index;
        Transform m_root;
        GameObject m_go;
        GameObject m_btn;
        GameObject m_CheckBox;
        GameObject m_HeadBack;
        UILabel m_btn_label;
        UILabel m_name_label;
        UILabel m_level_label;
        UILabel m_pos_label;
        UISprite m_head_back;
        UILabel m_lineup_label;
        UISprite m_cataBg;
        UISprite m_cataBg2;
        UILabel m_cata;
        UISprite m_mark_normal;
        UISprite m_mark_active;
        UISprite m_head;
        UISprite m_main;
        UILabel m_tip;
        UILabel m_select_tip;
        UISprite m_select_back;
        UISprite m_quality;
        UISprite m_logo;
        UISprite m_bestplayer;
        UILabel m_score;
        bool m_is_mark;
        bool m_can_select = true;
        /// <summary>
        /// Holds Star1..Star10 at indices 0..9, filled by the constructor loop.
        /// </summary>
        List<UISprite> m_star_list = new List<UISprite>();
        GameObject m_tip_root;
        GameObject m_superstar_root;
        GameObject m_superstar_lvroot;
        UILabel m_superstar_point;
        UILabel m_superstar_username;
        UILabel m_superstar_invitation;

        public UILabel xp_label;

        /// <summary>
        /// Each child looked up here except "Xp" is required, because a missing one leaves a null
        /// that is dereferenced immediately. The unit starts with checkbox, mark, look, itemInfo
        /// and all stars hidden and the tip empty.
        /// </summary>
        public SelectCardUnit(GameObject _pref, Transform _root)
        {
            m_root = _root;
            m_go = Object.Instantiate(_pref) as GameObject;
            m_go.transform.parent = m_root;
            m_go.transform.localScale = Vector3.one;

            m_name_label = m_go.transform.FindChild("Name").GetComponent<UILabel>();
            m_level_label = m_go.transform.FindChild("Level").GetComponent<UILabel>();
            m_pos_label = m_go.transform.FindChild("Pos").GetComponent<UILabel>();
            m_btn = m_go.transform.FindChild("Btn").gameObject;
            m_btn_label = m_btn.transform.FindChild("LblBtn").GetComponent<UILabel>();
            m_score = m_go.transform.FindChild("Score").GetComponent<UILabel>();

            m_HeadBack = m_go.transform.FindChild("HeadNew").gameObject;
            m_quality = m_go.transform.FindChild("Quality").GetComponent<UISprite>();
            m_head = m_go.transform.FindChild("Head").GetComponent<UISprite>();
            m_logo = m_go.transform.FindChild("Logo").GetComponent<UISprite>();
            m_head_back = m_go.transform.FindChild("HeadBack").GetComponent<UISprite>();
            m_CheckBox = m_go.transform.Find("Checkbox").gameObject;
            m_CheckBox.SetActive(false);
            m_cataBg = m_go.transform.Find("CalatBG").GetComponent<UISprite>();
            m_cataBg2 = m_go.transform.Find("CalatBG2").GetComponent<UISprite>();
            m_cata = m_go.transform.Find("Cata").GetComponent<UILabel>();
            m_mark_normal = m_go.transform.FindChild("Checkbox").FindChild("Active").GetComponent<UISprite>();
            m_mark_normal.enabled = false;
            m_mark_active = m_go.transform.FindChild("Select").GetComponent<UISprite>();
            m_mark_active.enabled = false;
            m_go.transform.FindChild("look").gameObject.SetActive(false);
            m_go.transform.FindChild("itemInfo").gameObject.SetActive(false);

            m_bestplayer = m_go.transform.FindChild("BestPlayer").GetComponent<UISprite>();
            m_tip_root = m_go.transform.FindChild("TipRoot").gameObject;
            m_superstar_root = m_go.transform.FindChild("SuperStarRoot").gameObject;
            m_main = m_go.transform.FindChild("TipRoot/Main").GetComponent<UISprite>();
            m_lineup_label = m_go.transform.FindChild("TipRoot/LineupLabel").GetComponent<UILabel>();
            m_tip = m_go.transform.FindChild("TipRoot/Tip").GetComponent<UILabel>();

            m_tip.text = string.Empty;

            m_superstar_lvroot = m_go.transform.FindChild("SuperStarLv").gameObject;
            m_superstar_point = m_go.transform.FindChild("SuperStarLv/SuperLv").GetComponent<UILabel>();

            m_superstar_username = m_go.transform.FindChild("SuperStarRoot/Lv").GetComponent<UILabel>();
            m_superstar_invitation = m_go.transform.FindChild("SuperStarRoot/InviteNum").GetComponent<UILabel>();

            // i runs 1..10 to match the child names, so each sprite lands at i - 1.
            for (int i = 1; i <= 10; i++)
            {
                m_star_list.Add(m_go.transform.FindChild("StarRoot").FindChild("Star" + i).GetComponent<UISprite>());
                m_star_list[i - 1].enabled = false;
            }

            // "Xp" is the only optional child; xp_label stays null when the prefab lacks it.
            if (m_go.transform.FindChild("Xp") != null)
            {
                xp_label = m_go.transform.FindChild("Xp").GetComponent<UILabel>();
            }
            else
            {
                xp_label = null;
            }
            
        } 
        /// <summary>
        /// Shorthand for a row with no button, no checkbox and isSwitch -1.
        /// </summary>
        public void update_info(PlayerCardModel playerCardModel)
        {
            update_info(playerCardModel,false);
        }
        public void update_info(PlayerCardModel playerCardModel, bool btnShown, bool checkShown = false,int isSwitch = -1)
        {
            m_index = playerCardModel.Index;
            m_raw_card = playerCardModel.Card;
            m_name_label.text = m_raw_card.card.n;
            m_level_label.text = "Lv" + m_raw_card.lv;

            m_btn.SetActive(btnShown);
            
            // The checkbox variant uses a different selection sprite ("selectingB") from the plain
            // row ("selecting").
            if (checkShown)
            {
                m_mark_active.spriteName = "selectingB";
            }
            else
            {
                m_mark_active.spriteName = "selecting";
            }
            m_CheckBox.SetActive(checkShown);
            m_score.text = m_raw_card.card.sc.ToString();
            ResourceLoad.SpriteHandler.Instance.LoadIcon(m_raw_card.card.t.ToString(), logo_load);

            // Alternates row backgrounds by index parity. Index 4 shows "bgdark", and index 3
            // hides the background. set_mark restores this same rule when a row is unmarked.
            if (m_index % 2 == 0)
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = true;
                m_go.transform.Find("Back").GetComponent<UISprite>().spriteName = "bgdark";
            }
            else
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
            }

            // Joins layout names for every non-negative entry of card.c with "/", coloring the one
            // equal to the card's own c in yellow. For c list [2, -1, 5] with own c 5, this gives
            // name(2) + "/" + yellow name(5). The trailing slash is cut below, and an empty list
            // gives an empty label.
            string pos = string.Empty;
            foreach (int num in m_raw_card.card.c)
            {
                if (num >= 0)
                {
                    if (m_raw_card.c == num)
                    {
                        pos += Utility.YellowColor(GameCore.GameInfo.GetLayoutName(num)) + "/";
                    }
                    else
                    {
                        pos += GameCore.GameInfo.GetLayoutName(num) + "/";
                    }
                }
            }
            m_pos_label.text = pos == string.Empty ? string.Empty : pos.Substring(0, pos.Length - 1);

            // Only x values 0 to 3 set the head background. Any other value leaves the sprite and
            // enabled state from earlier data untouched.
            switch(m_raw_card.x)
            {
                case 0:
                    m_head_back.enabled = true;
                    m_head_back.spriteName = "playerbgnormal";
                break;
                case 1:
                    m_head_back.enabled = true;
                    m_head_back.spriteName = "playerbgEVO1";
                break;
                case 2:
                    m_head_back.enabled = true;
                    m_head_back.spriteName = "playerbgEVO2";
                break;
                case 3:
                    m_head_back.enabled = true;
                    m_head_back.spriteName = "playerbgEVO3";
                break;
            }

            // The assignment inside the condition sets the quality sprite first, then enables it
            // only when the returned name is non-empty.
            m_quality.enabled = (m_quality.spriteName = GameCore.GameInfo.GetPlayerListQuality(m_raw_card.card.q)) == string.Empty ? false : true;
           
            ResourceLoad.SpriteHandler.Instance.LoadIcon(m_raw_card.card._id.ToString(), spirit_load_del);

            // All four buttons send to the model's Target with the row index as key, differing
            // only in the method name: mclick, detailClick, checkClick and infoClick.
            UIButtonKeyMessage temp = m_go.transform.FindChild("Info").GetComponent<UIButtonKeyMessage>();
            temp.target = playerCardModel.Target;
            temp.functionName = "mclick";
            temp.key = m_index;

            UIButtonKeyMessage UIBKMltemp = m_go.transform.FindChild("itemInfo").GetComponent<UIButtonKeyMessage>();
            UIBKMltemp.target = playerCardModel.Target;
            UIBKMltemp.functionName = "detailClick";
            UIBKMltemp.key = m_index;


            UIButtonKeyMessage temp2 = m_CheckBox.GetComponent<UIButtonKeyMessage>();
            temp2.target = playerCardModel.Target;
            temp2.functionName = "checkClick";
            temp2.key = m_index;

            UIButtonKeyMessage temp3 = m_btn.GetComponent<UIButtonKeyMessage>();
            temp3.target = playerCardModel.Target;
            temp3.functionName = "infoClick";
            temp3.key = m_index;

            // The first s stars are filled, the ones up to the card's max star use "starnone", and
            // the rest are hidden. With s = 3 and max 5, this gives 3 filled, 2 empty and 5
            // hidden.
            for (int i = 0; i < 10; i++)
			{
                if (i < m_raw_card.s)
                {
                    m_star_list[i].enabled = true;
                    m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("star"));
                }
                else if (i < GameCore.GameInfo.get_card_max_star(m_raw_card))
                {
                    m_star_list[i].enabled = true;
                    m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("starnone"));
                }
                else
                {
                    m_star_list[i].enabled = false;
                }
            }
            // The label is disabled first so every path that doesn't set it leaves it hidden. Text
            // is chosen only when isSwitch is -1. When c is below 5, the card shows 9030046 if it
            // is in the league player list and LeagueType is above 1, and 9030044 otherwise. When
            // c is 5 or more, 9030045 needs that same league condition.
            m_lineup_label.enabled = false;
            if ((int)m_raw_card.c < 5 && isSwitch == -1)
            {
                if (GameCore.GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(m_raw_card._id))
                {
                    m_main.enabled = true;
                    m_lineup_label.text = NLocalizer.get_single().get_info(9030046);
                    m_lineup_label.enabled = true;
                }
                else
                {
                    m_main.enabled = true;
                    m_lineup_label.text = NLocalizer.get_single().get_info(9030044);
                    m_lineup_label.enabled = true;
                }
            } else if (GameCore.GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(m_raw_card._id) && isSwitch == -1)
            {
                m_main.enabled = true;
                m_lineup_label.text = NLocalizer.get_single().get_info(9030045);
                m_lineup_label.enabled = true;
            }
            else
            {
                m_main.enabled = false;
            }


            // For positive isSwitch, regular or master leagues or isSwitch 1 use the "_a" lists,
            // and other leagues use the "_s" lists. Daily is checked before weekly, so a card in
            // both gets "LEAGUE_BestPlayer01".
            if (isSwitch <= 0)
            {
                m_bestplayer.enabled = false;
            }
            else
            {
                if (GameCore.GameInfo.Bank.LeagueType == (int)eLeaugeType.E_REGULAR_LEAUGE || isSwitch == 1 || GameCore.GameInfo.Bank.LeagueType == (int)eLeaugeType.E_MASTER_LEAUGE)
                {
                    if (PlayerTrainDatar.m_daily_player_a.Contains(m_raw_card.card._id))
                    {
                        m_bestplayer.enabled = true;
                        m_bestplayer.spriteName = "LEAGUE_BestPlayer01";
                    }
                    else if (PlayerTrainDatar.m_weekly_player_a.Contains(m_raw_card.card._id))
                    {
                        m_bestplayer.enabled = true;
                        m_bestplayer.spriteName = "LEAGUE_BestPlayer02";
                    }
                    else
                    {
                        m_bestplayer.enabled = false;
                    }
                }
                else
                {
                    if (PlayerTrainDatar.m_daily_player_s.Contains(m_raw_card.card._id))
                    {
                        m_bestplayer.enabled = true;
                    
                        m_bestplayer.spriteName = "LEAGUE_BestPlayer01";
                    }
                    else if (PlayerTrainDatar.m_weekly_player_s.Contains(m_raw_card.card._id))
                    {
                        m_bestplayer.enabled = true;
                        m_bestplayer.spriteName = "LEAGUE_BestPlayer02";
                    }
                    else
                        m_bestplayer.enabled = false;
                }
            }

            // The super-star level shows only when both quality and level reach the configured
            // minimums.
            if (m_raw_card.card.q < GameCore.NewStaticData.Instance.superStarConfig.player_q_min
                || m_raw_card.lv < GameCore.NewStaticData.Instance.superStarConfig.player_lv_min)
            {
                m_superstar_lvroot.SetActive(false);
            }
            else
            {
                m_superstar_lvroot.SetActive(true);
                m_superstar_point.text = m_raw_card.SUPER_LV.ToString();
            }

            //userinfo
            if (playerCardModel.mUserInfo != null)
            {
                // When mUserInfo is null, both labels keep whatever text they had before. The
                // invitation label reads as the user's count over the configured daily limit, e.g.
                // "Invitation: 2/5".
                m_superstar_username.text = playerCardModel.mUserInfo.n;
                m_superstar_invitation.text = "Invitation: " + playerCardModel.mUserInfo.c + "/" + GameCore.NewStaticData.Instance.superStarConfig.friend_invite_daily;
            }
        }
        /// <summary>
        /// Callback for the async logo load; pixel-perfect sizing must follow the atlas and sprite
        /// change so the widget matches the new sprite.
        /// </summary>
        void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
        {
            
            m_logo.atlas = _atals;

            m_logo.spriteName = _logo.name;
            m_logo.MakePixelPerfect();
        }

        void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
        {
            m_head.atlas = _atlas;
            m_head.spriteName = _us.name;
            m_head.MakePixelPerfect();
        }
        /// <summary>
        /// Marking hides the row background and shows itemInfo, and it shows "look" unless this is
        /// a super-star invitation. It also switches the catalyst sprites and tints the catalyst
        /// text cyan. Unmarking restores the parity background, hides both extras, and tints the
        /// text gold.
        /// </summary>
        public void set_mark(bool _mark, bool isSuperStarInvitation = false)
        {
            m_is_mark = _mark;
            if (m_is_mark)
            {
                m_mark_active.enabled = true;
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
                if (!isSuperStarInvitation) m_go.transform.FindChild("look").gameObject.SetActive(true);
                m_go.transform.FindChild("itemInfo").gameObject.SetActive(true);
                m_cataBg.spriteName = "evelotion_catalyst_selecte";
                m_cataBg2.spriteName = "selected_bg";
                m_cata.color = new Color(28 / 255f, 240 / 255f, 222 / 255f);
            }
            else 
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = m_index % 2 == 0;
                m_mark_active.enabled = false;
                m_go.transform.FindChild("look").gameObject.SetActive(false);
                m_go.transform.FindChild("itemInfo").gameObject.SetActive(false);
                m_cataBg.spriteName = "evelotion_catalyst";
                m_cataBg2.spriteName = "catalyst_bg";
                m_cata.color = new Color(240 / 255f, 182 / 255f, 28 / 255f);
            }
            // The checkbox tick mirrors the mark in both cases.
            m_mark_normal.enabled = _mark;
        }

        /// <summary>
        /// Setting a label also forces the row selectable, so any later set_can_select(false) must
        /// come after this call.
        /// </summary>
        public void set_btn_active(string content)
        {
            m_btn_label.text = content;
            set_can_select(true);
        }

        public void set_btn_active(bool active)
        {
            m_btn.SetActive(active);

        }
        public bool get_mark()
        {
            return m_is_mark;
        }

        public Card get_raw_card()
        {
            return m_raw_card;
        }
        public GameObject gameObject
        {
            get
            {
                return m_go;
            }
        }

        public void set_enable(bool _active)
        {
            m_go.SetActive(_active);
        }

        public void set_tip(string _info,bool isCoin = false)
        {
            m_tip.text = _info;
            m_go.transform.Find("Tip_sprite").gameObject.SetActive(isCoin);
        } 
        /// <summary>
        /// Clearing selectability hides the highlight and the look/itemInfo extras. It does not
        /// change m_is_mark or the checkbox tick.
        /// </summary>
        public void set_can_select(bool _s)
        {
            m_can_select = _s;
            if (_s == false)
            {
                m_mark_active.enabled = false;
                m_go.transform.FindChild("look").gameObject.SetActive(false);
                m_go.transform.FindChild("itemInfo").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// An inactive button is switched on briefly and back off, so the enabled state is set
        /// without changing visibility. The label gets the same dark grey whatever the value of
        /// _active.
        /// </summary>
        public void set_btn_enable(bool _active)
        {
            if (m_btn.activeSelf)
            {
                m_btn.GetComponent<UIButton>().isEnabled = _active;
                m_btn_label.color = new Color(0.25f, 0.25f, 0.25f);
            }
            else
            {
                m_btn.SetActive(true);
                m_btn.GetComponent<UIButton>().isEnabled = _active;
                m_btn_label.color = new Color(0.25f, 0.25f, 0.25f);
                m_btn.SetActive(false);
            }   
        }

        /// <summary>
        /// The two catalyst backgrounds and the catalyst label are always shown or hidden together.
        /// </summary>
        public void set_cata_enable(bool _active)
        {
            m_cataBg.gameObject.SetActive(_active);
            m_cataBg2.gameObject.SetActive(_active);
            m_cata.gameObject.SetActive(_active);
        }

        public bool get_can_select()
        {
            return m_can_select;
        }

        public void set_current_select()
        {
            
        }

        public void set_high_select(bool _isHigh)
        {
            m_HeadBack.SetActive(_isHigh);
        }

        /// <summary>
        /// The inverse of set_enable: true hides the row.
        /// </summary>
        public void set_hide(bool b)
        {
            this.m_go.SetActive(!b);
        }

        /// <summary>
        /// Exactly one of the normal tip root and the super-star root is active after this call.
        /// </summary>
        public void SetSuperStarInvTip(bool hasSuperStarTip)
        {
            if (hasSuperStarTip)
            {
                m_tip_root.SetActive(false);
                m_superstar_root.SetActive(true);
            }
            else
            {
                m_tip_root.SetActive(true);
                m_superstar_root.SetActive(false);
            }
        }

        /// <summary>
        /// SelectCardView calls this after set_mark so invitation rows never show "look".
        /// </summary>
        public void SetLookBtn()
        {
            m_go.transform.FindChild("look").gameObject.SetActive(false);
        }
    }


}
