/*
 * Controls one row of a skill or talent list. The constructor clones the prefab and caches widgets
 * by name. Each update_info overload fills the level text, the two progress bars, the tip, the
 * name, the icon and the Info click target, from either a SkillLevel or a TalentTag with its
 * TalentUnit. A locked row is dimmed through the "cover" state. m_is_cover lasts across
 * update_info calls: both overloads only turn it on, and only set_cover(false) turns it off and
 * restores the colours. spirit_load_del reads m_is_cover when the icon arrives to pick the icon
 * tint.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;
using ResourceLoad;

namespace meltania 
{
    public class SelectSkillUnit {
        CommonSkillData m_raw_skill;
        Transform m_root;
        GameObject m_go;
        UILabel m_name_label;
        UILabel m_level_label;
        UISprite m_icon;

        GameObject m_checkBox;
        UILabel m_pos;
        UISprite m_head;
        GameObject m_Cover;
        UILabel m_CoverLab;

        UILabel m_tip;
        UISprite m_select_back;
        /// <summary>
        /// The doing bar shows partial progress as a fill fraction. The done bar is switched on
        /// only at full level.
        /// </summary>
        UIFilledSprite m_LvSlot_doing;
        UIFilledSprite m_LvSlot_done;

        bool m_is_mark = false;
        /// <summary>
        /// Once set by an update_info, it stops the cover from being applied again.
        /// </summary>
        bool m_is_cover = false;
        bool m_can_select = true;
        int m_index;

        /// <summary>
        /// Clones the prefab under the root and resets its local scale to one. A missing named
        /// child, such as Cover/Des or Checkbox/Head, makes the matching GetComponent call throw.
        /// </summary>
        public SelectSkillUnit(GameObject _pref, Transform _root) {
            m_root = _root;
            m_go = GameObject.Instantiate(_pref) as GameObject;
            m_go.transform.parent = m_root;
            m_go.transform.localScale = Vector3.one;
            m_name_label = m_go.transform.FindChild("Name").GetComponent<UILabel>();
            m_level_label = m_go.transform.FindChild("Level").GetComponent<UILabel>();
            m_checkBox = m_go.transform.FindChild("Checkbox").gameObject;
            m_Cover = m_go.transform.FindChild("Cover").gameObject;
            m_CoverLab = m_go.transform.FindChild("Cover/Des").GetComponent<UILabel>();
            m_icon = m_go.transform.FindChild("Icon").GetComponent<UISprite>();
            m_head = m_go.transform.FindChild("Checkbox/Head").GetComponent<UISprite>();
            m_pos = m_go.transform.FindChild("Checkbox/Pos").GetComponent<UILabel>();

            m_LvSlot_doing = m_go.transform.FindChild("LvSlot_doing").GetComponent<UIFilledSprite>();
            m_LvSlot_done = m_go.transform.FindChild("LvSlot_done").GetComponent<UIFilledSprite>();

            m_select_back = m_go.transform.FindChild("Select").GetComponent<UISprite>();
            m_tip = m_go.transform.FindChild("Tip").GetComponent<UILabel>();
            m_tip.text = string.Empty;
        }

        /// <summary>
        /// The skill counts as unlocked when its lv is no higher than GameInfo.Bank.lv. Progress is
        /// cur_lv against the number of entries stored for _id1.
        /// </summary>
        public void update_info(SkillLevel skillLevel, int pos, int _index, GameObject _target) 
        {
            m_index = _index;
            m_tip.text = string.Empty;

            if (skillLevel.lv <= GameInfo.Bank.lv)
            {
                m_level_label.text = string.Format(NLocalizer.get_single().get_info(11104), skillLevel.cur_lv, NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count);
                // At cur_lv 5 of 5 the done bar shows and the doing fill is left unchanged. At
                // cur_lv 2 of 5 the done bar is hidden and the doing bar fills 0.4.
                if (skillLevel.cur_lv == NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count)
                {
                    m_LvSlot_done.gameObject.SetActive(true);
                }
                else
                {
                    m_LvSlot_done.gameObject.SetActive(false);
                    m_LvSlot_doing.fillAmount = (float)skillLevel.cur_lv / NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count;
                }

                // The tip is the d text of entry cur_lv - 1. At level 0 it stays empty from the
                // reset at the top.
                if (skillLevel.cur_lv != 0)
                {
                    m_tip.text = NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1)[skillLevel.cur_lv - 1].d;
                }
            }
            else
            {
                // Locked rows are dimmed only once. The cover text is 11207 formatted with the
                // required lv. Bars and the level label show 0 on every call.
                if (!m_is_cover)
                {
                    m_is_cover = true;
                    m_Cover.SetActive(true);
                    m_name_label.color = new Color(4f / 255f, 34f/255f,31f/255f);
                    m_tip.color = new Color(64f / 255f, 64f/255f,64f/255f);
                    m_level_label.color = new Color(64f / 255f, 64f/255f,64f/255f);
                    m_CoverLab.text = string.Format(NLocalizer.get_single().get_element(11207).get_info(),skillLevel.lv);
                }
                m_LvSlot_done.gameObject.SetActive(false);
                m_LvSlot_doing.fillAmount = 0f;
                m_level_label.text = string.Format(NLocalizer.get_single().get_info(11104), 0, NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count);
            }

            // The name and icon come from _id's first entry, while the progress above uses _id1.
            // The icon key is that entry's first i value minus 1000.
            m_name_label.text = NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id)[0].n;
            m_select_back.enabled = false;
            SpriteHandler.Instance.LoadIcon(NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id)[0].i[0] - 1000, spirit_load_del);

            //添加详情的点击事件
            UIButtonKeyMessage key;
            key = m_go.transform.FindChild("Info").GetComponent<UIButtonKeyMessage>();
            key.target = _target;
            key.functionName = "mclick";
            key.key = _index;
            // A non-negative pos shows the Checkbox group with that layout's name and loads the
            // head icon of its card. A negative pos hides the group.
            if (pos >= 0)
            {
                m_checkBox.SetActive(true);
                m_pos.text = GameInfo.GetLayoutName(pos);
                SpriteHandler.Instance.LoadIcon(GameInfo.GetLayoutCard(pos).card.i1, head_load_del);
            }
            else 
            {
                m_checkBox.SetActive(false);
            }
           

            // Even indexes get the dark background, and set_mark later restores the same parity.
            if (_index % 2 == 0)
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = true;
                m_go.transform.Find("Back").GetComponent<UISprite>().spriteName = "bgdark";
            }
            else
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
            }
        }

        /// <summary>
        /// A null talent_tag means no points: the done bar is hidden, the doing bar is empty and
        /// the label shows 0 of the count of talent_unit.d.
        /// </summary>
        public void update_info(TalentTag talent_tag, TalentUnit talent_unit, int _index, GameObject _target, int points)
        {
            m_index = _index;
            m_tip.text = string.Empty;

            if(talent_tag != null){
                m_level_label.text = string.Format(NLocalizer.get_single().get_info(11104), talent_tag.p, talent_unit.d.Count);
                // Compares p with the count of d: p 1 of 3 fills 0.333, and p 3 of 3 shows the
                // done bar. The tip is the ed text of entry p - 1.
                if (talent_tag.p == talent_unit.d.Count)
                {
                    m_LvSlot_done.gameObject.SetActive(true);
                }
                else
                {
                    m_LvSlot_done.gameObject.SetActive(false);
                    m_LvSlot_doing.fillAmount = (float)talent_tag.p / talent_unit.d.Count;
                }
                
                if (talent_tag.p != 0) 
                {
                    m_tip.text = talent_unit.d[talent_tag.p - 1].ed;
                }
            }else{
                m_LvSlot_done.gameObject.SetActive(false);
                m_LvSlot_doing.fillAmount = 0f;
                m_level_label.text = string.Format(NLocalizer.get_single().get_info(11104), 0, talent_unit.d.Count);
            }
            m_name_label.text = talent_unit.d[0].n;
            m_select_back.enabled = false;

            if (!m_is_cover)
            {
                // Remaining points are Bank.TalentPoints minus the points argument. With 10 - 4 =
                // 6 and con[2] of 8 the row is covered, and the text 11126 shows 8. Once covered,
                // this check is not run again.
                int _leftPoint = GameInfo.Bank.TalentPoints - points;
                if (_leftPoint < talent_unit.d[0].con[2])
                {
                    m_is_cover = true;
                    m_Cover.SetActive(true);
                    m_name_label.color = new Color(4f / 255f, 34f/255f,31f/255f);
                    m_tip.color = new Color(64f / 255f, 64f/255f,64f/255f);
                    m_level_label.color = new Color(64f / 255f, 64f/255f,64f/255f);
                    m_CoverLab.text = string.Format(NLocalizer.get_single().get_info(11126), talent_unit.d[0].con[2].ToString());
                }
            }
               
           

            // The talent icon key is d[0].i[0] used directly.
            SpriteHandler.Instance.LoadIcon(talent_unit.d[0].i[0], spirit_load_del);

            // Talent rows never show the Checkbox group.
            m_checkBox.SetActive(false);
            //添加详情的点击事件
            UIButtonKeyMessage key;
            key = m_go.transform.FindChild("Info").GetComponent<UIButtonKeyMessage>();
            key.target = _target;
            key.functionName = "mclick";
            key.key = _index;

            if (_index % 2 == 0)
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = true;
                m_go.transform.Find("Back").GetComponent<UISprite>().spriteName = "bgdark";
            }
            else
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
            }
        }

        private void head_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
        {
            m_head.atlas = _atlas;
            m_head.spriteName = _us.name;
            m_head.MakePixelPerfect();
        }

        /// <summary>
        /// The tint is dark grey (64/255) when covered and white otherwise. set_cover does not
        /// touch the icon, so a cover change after the icon has loaded leaves the tint as it was.
        /// </summary>
        private void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
        {
            m_icon.atlas = _atlas;
            m_icon.spriteName = _us.name;
            m_icon.MakePixelPerfect();
            if (m_is_cover)
            {
                m_icon.color = new Color(64f/255f, 64f/255f, 64f/255f);
            }
            else
            {
                m_icon.color = new Color(1f, 1f, 1f);
            }

        }

        /// <summary>
        /// The Select sprite follows the flag. The background is hidden while marked and otherwise
        /// restored by index parity.
        /// </summary>
        public void set_mark(bool _mark)
        {
            m_is_mark = _mark;
            m_select_back.enabled = _mark;
            if (_mark)
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
            }
            else
            {
                m_go.transform.Find("Back").GetComponent<UISprite>().enabled = m_index % 2 == 0;
            }
        }
        
        public bool get_cover()
        {
            return m_is_cover;
        }
        /// <summary>
        /// Covering uses the same dim colours as update_info but cover text 9000368. Uncovering
        /// sets the name colour to (30, 238, 216)/255, sets the tip and level to white, and hides
        /// the Cover object.
        /// </summary>
        public void set_cover(bool _mark)
        {
            m_is_cover = _mark;
            if (_mark)
            {
                m_Cover.SetActive(true);
                m_name_label.color = new Color(4f / 255f, 34f/255f,31f/255f);
                m_tip.color = new Color(64f / 255f, 64f/255f,64f/255f);
                m_level_label.color = new Color(64f / 255f, 64f/255f,64f/255f);
                m_CoverLab.text = NLocalizer.get_single().get_info(9000368);
            }
            else
            {
                m_name_label.color =new Color(30f / 255f, 238f / 255f, 216f / 255f);
                m_tip.color = new Color(1f, 1f, 1f);
                m_level_label.color = new Color(1f, 1f, 1f);
                m_Cover.SetActive(false);
            }
        }

        /// <summary>
        /// Only calls set_can_select(false).
        /// </summary>
        public void set_btn_active(string content)
        {
            set_can_select(false);
        }

       

        public bool get_mark()
        {
            return m_is_mark;
        }

        public CommonSkillData get_raw_skill()
        {
            return m_raw_skill;
        }

        public void set_enable(bool _active)
        {
            m_go.SetActive(_active);
        }

        public void set_tip(string _info)
        {
            m_tip.text = _info;
        }

        /// <summary>
        /// Only stores the flag, which get_can_select returns.
        /// </summary>
        public void set_can_select(bool _s)
        {
            m_can_select = _s;
            if (!_s)
            {
            }
        }

        public bool get_can_select()
        {
            return m_can_select;
        }
        /// <summary>
        /// Shows the Select sprite without setting m_is_mark, so get_mark does not change.
        /// </summary>
        public void set_current_select()
        {
            m_select_back.enabled = true;
        }

        public GameObject gameObject
        {
            get { return m_go; }
        }
    }
}
