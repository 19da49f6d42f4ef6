/*
 * Controls one equipment row made from a prefab. The constructor clones the prefab under the root
 * and caches child widgets by name. update_info fills the name, level, slot-type label, quality
 * frame, icon and level bar from an Equip, and points three click components at the target with
 * the row index as their key. The other setters are called afterwards by SelectEquipView. The mark
 * sprites and the alternating dark background share state: m_index from the last update_info
 * decides whether an unmarked row shows its background.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;
using ResourceLoad;

namespace meltania 
{
  public class SelectEquipUnit 
  {
      Equip m_raw_equip;
      Transform m_root;
      GameObject m_go;
      GameObject m_btn;
      GameObject m_CheckBox;
      GameObject m_HeadBack;
      UILabel m_btn_label;
      UILabel m_name_label;
      UILabel m_level_label;
      UILabel m_pos_label;
      UISprite m_quality;
      UISprite m_mark_normal;
      UISprite m_mark_active;
      UISprite m_head;
      UISprite m_main;
      UILabel m_tip;
      UIFilledSprite m_LvSlot;

      bool m_is_mark = false;
      /// <summary>
      /// When set to false it hides the marks straight away, but it does not stop a later set_mark
      /// from showing them.
      /// </summary>
      bool m_can_select = true;
      /// <summary>
      /// Its parity decides the dark background: indexes 0, 2, 4 are dark and odd rows have none.
      /// </summary>
      int m_index;

      /// <summary>
      /// Each lookup is by exact child name, so a prefab without one of these children makes the
      /// matching GetComponent or gameObject access throw. The checkbox starts hidden, both mark
      /// sprites start disabled and the tip starts empty.
      /// </summary>
      public SelectEquipUnit(GameObject _pref, Transform _root) 
      {
          m_root = _root;
          m_go = GameObject.Instantiate(_pref) as GameObject;
          // Setting the parent keeps the world transform, so the local scale is reset to one
          // afterwards.
          m_go.transform.parent = m_root;
          m_go.transform.localScale = Vector3.one;

          m_name_label = m_go.transform.FindChild("Name").GetComponent<UILabel>();
          m_level_label = m_go.transform.FindChild("Level").GetComponent<UILabel>();
          m_pos_label = m_go.transform.FindChild("Pos").GetComponent<UILabel>();
          m_btn = m_go.transform.FindChild("Btn").gameObject;
          m_btn_label = m_btn.transform.FindChild("LblBtn").GetComponent<UILabel>();
          m_quality = m_go.transform.FindChild("Quality").GetComponent<UISprite>();
          m_HeadBack = m_go.transform.FindChild("HeadNew").gameObject;
          m_head = m_go.transform.FindChild("Head").GetComponent<UISprite>();
          m_CheckBox = m_go.transform.Find("Checkbox").gameObject;
          m_CheckBox.SetActive(false);
          m_mark_normal = m_go.transform.FindChild("Checkbox").FindChild("Active").GetComponent<UISprite>();
          m_mark_normal.enabled = false;
          m_mark_active = m_go.transform.FindChild("Select").GetComponent<UISprite>();
          m_mark_active.enabled = false;

          m_LvSlot = m_go.transform.FindChild("LvSlot").GetComponent<UIFilledSprite>();

          m_main = m_go.transform.FindChild("Main").GetComponent<UISprite>();
          m_tip = m_go.transform.FindChild("Tip").GetComponent<UILabel>();
          m_tip.text = string.Empty;
      }

      /// <summary>
      /// Shorthand for a row with the button hidden and no checkbox.
      /// </summary>
      public void update_info(Equip _equip, int _index, GameObject _target) 
      {
          update_info(_equip, _index, _target, false);
      }

      /// <summary>
      /// 设置按钮是否显示以及按钮是否可点
      /// </summary>
      public void update_info(Equip _equip, int _index, GameObject _target, bool _isBtnEbable, bool isCheckShowern = false)
      {
          m_index = _index;
          m_raw_equip = _equip;
          // Items that pass is_bizhang take their name from the converted BiZhangList entry
          // instead of equip.data.
          if (NewStaticData.is_bizhang(_equip.i))
          {
              NetworkFrame.CommonEquipData data = NewStaticData.Instance.BiZhangToEquipData(NewStaticData.Instance.BiZhangList[_equip.i]);
              m_name_label.text = data.n;
          }
          else
          {
              m_name_label.text = _equip.data.n;
          }
          
          m_level_label.text = NLocalizer.get_single().get_format_info(14009, _equip.lv);
          m_btn.SetActive(_isBtnEbable);
          m_CheckBox.SetActive(isCheckShowern);
          // Tip_sprite follows the checkbox's visibility, and checkbox rows use the "selectingB"
          // mark sprite.
          m_go.transform.Find("Tip_sprite").gameObject.SetActive(isCheckShowern);
          if (isCheckShowern) {
              m_mark_active.spriteName = "selectingB";
          } else {
              m_mark_active.spriteName = "selecting";
          }

          if (_index % 2 == 0)
          {
              m_go.transform.Find("Back").GetComponent<UISprite>().enabled = true;
              m_go.transform.Find("Back").GetComponent<UISprite>().spriteName = "bgdark";
          }
          else
          {
              m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
          }
          SpriteHandler h = SpriteHandler.Instance;
          // The icon key is the first entry of data.i as text. spirit_load_del puts the resulting
          // sprite on Head.
          h.LoadIcon(_equip.data.i[0].ToString() , spirit_load_del);

          UIButtonKeyMessage key;
          // All three click components are retargeted on every call, so a reused row reports its
          // current index: Info sends mclick, itemInfo sends infoClick and Btn sends btnClick.
          key = m_go.transform.FindChild("Info").GetComponent<UIButtonKeyMessage>();
          key.target = _target;
          key.functionName = "mclick";
          key.key = _index;

          key = m_go.transform.FindChild("itemInfo").GetComponent<UIButtonKeyMessage>();
          key.target = _target;
          key.functionName = "infoClick";
          key.key = _index;

          key = m_btn.GetComponent<UIButtonKeyMessage>();
          key.target = _target;
          key.functionName = "btnClick";
          key.key = _index;

          // An EQUIP_TYPE not listed here leaves the label with whatever text it had before.
          switch (GameInfo.GetEquipType(_equip))
          { 
              case EQUIP_TYPE.ET_EQUIP:
                  m_pos_label.text = NLocalizer.get_single().get_element(1000).get_info();
                  break;
              case EQUIP_TYPE.ET_HEADDRESS:
                  m_pos_label.text = NLocalizer.get_single().get_element(1001).get_info();
                  break;
              case EQUIP_TYPE.ET_BALLCLOTH:
                  m_pos_label.text = NLocalizer.get_single().get_element(1002).get_info();
                  break;
              case EQUIP_TYPE.ET_SHOES:
                  m_pos_label.text = NLocalizer.get_single().get_element(1003).get_info();
                  break;
              case EQUIP_TYPE.ET_MEDAL:
                  m_pos_label.text = NLocalizer.get_single().get_element(1004).get_info();
                  break;
              case EQUIP_TYPE.ET_TATTO:
                  m_pos_label.text = NLocalizer.get_single().get_element(1005).get_info();
                  break;
              case EQUIP_TYPE.ET_RING:
                  m_pos_label.text = NLocalizer.get_single().get_element(1006).get_info();
                  break;
              case EQUIP_TYPE.ET_BIZHANG:
                  m_pos_label.text = NLocalizer.get_single().get_element(9010142).get_info();
                  break;
              case EQUIP_TYPE.ET_LOGO:
                   m_pos_label.text = NLocalizer.get_single().get_element(9010143).get_info();
                   break;
          }

          // Assigns the quality sprite name, and enables the sprite only when that name is not
          // empty.
          m_quality.enabled = (m_quality.spriteName = GameInfo.GetNewEquipQuality(_equip.data.q)) == string.Empty ? false : true;
          m_quality.MakePixelPerfect();

          // The fill is lv divided by a maximum. For these items the maximum is maxLevel: lv 5 of
          // 20 fills 0.25.
          if (NewStaticData.is_bizhang(_equip.i))
          {
              m_LvSlot.fillAmount = (float)_equip.lv / NewStaticData.Instance.BiZhangQuality[_equip.data.q].maxLevel;
          }
          else 
          {
              // When there is no static data the bar is empty. When qh is positive the fill is
              // lv/qh: lv 3 with qh 12 fills 0.25. When qh is zero or less the bar is full, which
              // also avoids dividing by zero.
              if (NewStaticData.Instance.GetData(_equip.data._id) == null)
              {
                  m_LvSlot.fillAmount = 0f;
              }
              else
              {
                  if ((NewStaticData.Instance.GetData(_equip.data._id) as CommonEquipData).qh > 0) 
                  {
                      m_LvSlot.fillAmount = (float)_equip.lv / (NewStaticData.Instance.GetData(_equip.data._id) as CommonEquipData).qh;
                  }
                  else
                  {
                      m_LvSlot.fillAmount = 1f;
                  }
                  
              }
          }

          m_main.enabled = false;
      }

      private void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
      {
          m_head.atlas = _atlas;
          m_head.spriteName = _us.name;
          m_head.MakePixelPerfect();
      }

      public void set_high_select(bool _isHigh)
      {
          m_HeadBack.SetActive(_isHigh);
      }
      /// <summary>
      /// Marking shows both mark sprites and hides the background. Unmarking restores the
      /// background by index parity.
      /// </summary>
      public void set_mark(bool _mark)
      {
          m_is_mark = _mark;
          if (m_is_mark)
          {
              m_mark_active.enabled = true;
              m_mark_normal.enabled = true;
              m_go.transform.Find("Back").GetComponent<UISprite>().enabled = false;
          }
          else
          {
              m_mark_normal.enabled = false;
              m_mark_active.enabled = false;
              m_go.transform.Find("Back").GetComponent<UISprite>().enabled = m_index % 2 == 0;
          }
      }

      public void set_btn_active(string content) 
      {
          set_btn_active(content, false);
      }
      /// <summary>
      /// Sets the label and calls set_can_select(false), which hides the marks. The button's
      /// visibility is not changed here; the bool overload does that.
      /// </summary>
      public void set_btn_active(string content, bool isEnabled)
      {
          m_btn_label.text = content;
          set_can_select(false);
      }

      public void set_btn_active(bool content) 
      {
          m_btn.SetActive(content);
      }
      public bool get_mark()
      {
          return m_is_mark;
      }

      public Equip get_raw_equip()
      {
          return m_raw_equip;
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
      /// Disabling hides both marks. Enabling does not bring them back.
      /// </summary>
      public void set_can_select(bool _s) 
      {
          m_can_select = _s;
          if (!_s) 
          {
              m_mark_normal.enabled = false;
              m_mark_active.enabled = false;
          }
      }

      public bool get_can_select() 
      {
          return m_can_select;
      }
      /// <summary>
      /// Hides both marks without clearing m_is_mark, so get_mark can still return true.
      /// </summary>
      public void set_current_select()
      {
          m_mark_normal.enabled = m_mark_active.enabled = false;
      }

      public GameObject gameObject
      {
          get { return m_go; }
      }
  }
}
