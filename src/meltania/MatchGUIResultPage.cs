/*
 * Drives a stat comparison page of six value rows, indexed 0 to 5 in field order. It works in team
 * mode, with two GuiMatchInfo panels, or in player mode, with two MatchDetailPlayerShower cards
 * and lead masks. set_value_pair feeds each row and adds weighted totals to m_lnum and m_rnum, and
 * refresh_mask compares those totals. fade starts the staggered row animations once until stop
 * resets the page. update must be called every frame to advance them.
 */
using GameCore;
using System;
using UnityEngine;

namespace meltania
{
	public class MatchGUIResultPage
	{
		private const float mc_fade_dis = 1000f;

		private const int mc_score_offset = 20;

		/// <summary>
		/// Set by fade so that repeated fade calls don't restart the animations; stop clears it.
		/// </summary>
		private bool m_init;

		private GameObject m_go;

		private MatchGuiValueLine m_2_v;

		private MatchGuiValueLine m_3_v;

		private MatchGuiValueLine m_rebound_v;

		private MatchGuiValueLine m_steal_v;

		private MatchGuiValueLine m_assit_v;

		private MatchGuiValueLine m_block_v;

		private GuiMatchInfo m_red_info;

		private GuiMatchInfo m_blue_info;

		private MatchDetailPlayerShower m_red_card;

		private MatchDetailPlayerShower m_blue_card;

		/// <summary>
		/// Weighted sums built up across set_value_pair calls; only clear_mask zeroes them.
		/// </summary>
		private int m_lnum;

		private int m_rnum;

		private UISprite m_red_mask;

		private UISprite m_red_mask_back;

		private UISprite m_blue_mask;

		private UISprite m_blue_mask_back;

		private UISprite m_pos_sprite;

		private UILabel m_pos_label;

		public MatchGUIResultPage(GameObject _go, bool _team, bool _create)
		{
			this.m_go = _go;
			// With _create, six rows are cloned from the att_unit prefab, named AttInfo1 to
			// AttInfo6 and stacked 47 units apart from y -14: row 1 at -14, row 6 at -249. Without
			// it, those children must already exist, because the lookups below throw otherwise.
			if (_create)
			{
				for (int i = 1; i < 7; i++)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(GsOver.get_single().att_unit) as GameObject;
					gameObject.transform.parent = this.m_go.transform;
					gameObject.transform.localPosition = new Vector3(0f, (float)((i - 1) * -47 - 14), 0f);
					gameObject.transform.localScale = Vector3.one;
					gameObject.name = "AttInfo" + i.ToString();
				}
			}
			this.m_2_v = new MatchGuiValueLine(NFadeDir.LEFT, this.m_go.transform.FindChild("AttInfo1").gameObject);
			this.m_2_v.set_name(NLocalizer.get_single().get_info(136));
			this.m_3_v = new MatchGuiValueLine(NFadeDir.RIGHT, this.m_go.transform.FindChild("AttInfo2").gameObject);
			this.m_3_v.set_name(NLocalizer.get_single().get_info(137));
			this.m_rebound_v = new MatchGuiValueLine(NFadeDir.LEFT, this.m_go.transform.FindChild("AttInfo3").gameObject);
			this.m_rebound_v.set_name(NLocalizer.get_single().get_info(9030027));
			this.m_steal_v = new MatchGuiValueLine(NFadeDir.RIGHT, this.m_go.transform.FindChild("AttInfo4").gameObject);
			this.m_steal_v.set_name(NLocalizer.get_single().get_info(139));
			this.m_assit_v = new MatchGuiValueLine(NFadeDir.LEFT, this.m_go.transform.FindChild("AttInfo5").gameObject);
			this.m_assit_v.set_name(NLocalizer.get_single().get_info(140));
			this.m_block_v = new MatchGuiValueLine(NFadeDir.RIGHT, this.m_go.transform.FindChild("AttInfo6").gameObject);
			this.m_block_v.set_name(NLocalizer.get_single().get_info(141));
			// Team mode fills only the info panels. Player mode fills the cards, masks and
			// position widgets and deactivates the page. Members of the other mode stay null, so
			// refresh_mask and set_info(NPlayer...) need player mode, and set_info(string...)
			// needs team mode.
			if (_team)
			{
				this.m_red_info = new GuiMatchInfo(this.m_go.transform.FindChild("RedInfo").gameObject);
				this.m_blue_info = new GuiMatchInfo(this.m_go.transform.FindChild("BlueInfo").gameObject);
			}
			else
			{
				this.m_pos_sprite = this.m_go.transform.FindChild("Pos").GetComponent<UISprite>();
				this.m_pos_label = this.m_go.transform.FindChild("PosName").GetComponent<UILabel>();
				this.m_red_card = this.m_go.transform.FindChild("RedInfo").gameObject.GetComponent<MatchDetailPlayerShower>();
				this.m_blue_card = this.m_go.transform.FindChild("BlueInfo").gameObject.GetComponent<MatchDetailPlayerShower>();
				this.m_red_mask = this.m_go.transform.FindChild("RedInfo").FindChild("Mark").GetComponent<UISprite>();
				this.m_red_mask_back = this.m_go.transform.FindChild("RedInfo").FindChild("MarkBack").GetComponent<UISprite>();
				this.m_blue_mask = this.m_go.transform.FindChild("BlueInfo").FindChild("Mark").GetComponent<UISprite>();
				this.m_blue_mask_back = this.m_go.transform.FindChild("BlueInfo").FindChild("MarkBack").GetComponent<UISprite>();
				this.m_go.SetActive(false);
			}
		}

		public void fade(float _delay_time = 0f)
		{
			if (!this.m_init)
			{
				if (this.m_red_info != null)
				{
					this.m_red_info.fade(NFadeDir.LEFT, _delay_time, 0.2f);
					this.m_blue_info.fade(NFadeDir.RIGHT, _delay_time, 0.2f);
				}
				// Rows start 0.05 s apart from _delay_time: with a delay of 1, they start at 1.0,
				// 1.05 and so on up to 1.25, each passing a fade time of 0.3.
				this.m_2_v.fade(0f + _delay_time, 0.3f);
				this.m_3_v.fade(0.05f + _delay_time, 0.3f);
				this.m_rebound_v.fade(0.1f + _delay_time, 0.3f);
				this.m_steal_v.fade(0.15f + _delay_time, 0.3f);
				this.m_assit_v.fade(0.2f + _delay_time, 0.3f);
				this.m_block_v.fade(0.25f + _delay_time, 0.3f);
				this.m_init = true;
			}
		}

		public void clear_mask()
		{
			this.m_lnum = (this.m_rnum = 0);
		}

		public void refresh_mask()
		{
			// A side's masks turn on when the other side's weighted total leads by more than 20.
			// With lnum 50 and rnum 29 the gap is 21, so the blue masks show and the red ones
			// hide. Gaps of 20 or less hide all four.
			if (this.m_lnum - this.m_rnum > 20)
			{
				this.m_blue_mask.enabled = (this.m_blue_mask_back.enabled = true);
				this.m_red_mask.enabled = (this.m_red_mask_back.enabled = false);
			}
			else if (this.m_rnum - this.m_lnum > 20)
			{
				this.m_red_mask.enabled = (this.m_red_mask_back.enabled = true);
				this.m_blue_mask.enabled = (this.m_blue_mask_back.enabled = false);
			}
			else
			{
				this.m_red_mask.enabled = (this.m_red_mask_back.enabled = false);
				this.m_blue_mask.enabled = (this.m_blue_mask_back.enabled = false);
			}
		}

		public void set_new_point(int _index, bool isLeft)
		{
			switch (_index)
			{
			case 0:
				this.m_2_v.set_new_point(isLeft);
				break;
			case 1:
				this.m_3_v.set_new_point(isLeft);
				break;
			case 2:
				this.m_rebound_v.set_new_point(isLeft);
				break;
			case 3:
				this.m_steal_v.set_new_point(isLeft);
				break;
			case 4:
				this.m_assit_v.set_new_point(isLeft);
				break;
			case 5:
				this.m_block_v.set_new_point(isLeft);
				break;
			}
		}

		public void set_value_pair(int _index, int _l, int _r, int _lm = -1, int _rm = -1)
		{
			// Weights are ×2 for index 0, ×3 for 1, ×2 for 2, 3 and 5, and ×1 for 4. Only rows 0
			// and 1 show the _lm and _rm maxima. Any other index is ignored. Totals keep growing,
			// so clear_mask must run before the values are refilled.
			switch (_index)
			{
			case 0:
				this.m_lnum += _l * 2;
				this.m_rnum += _r * 2;
				this.m_2_v.set_value(_l, _r, _lm, _rm);
				break;
			case 1:
				this.m_lnum += _l * 3;
				this.m_rnum += _r * 3;
				this.m_3_v.set_value(_l, _r, _lm, _rm);
				break;
			case 2:
				this.m_lnum += _l * 2;
				this.m_rnum += _r * 2;
				this.m_rebound_v.set_value(_l, _r, -1, -1);
				break;
			case 3:
				this.m_lnum += _l * 2;
				this.m_rnum += _r * 2;
				this.m_steal_v.set_value(_l, _r, -1, -1);
				break;
			case 4:
				this.m_lnum += _l;
				this.m_rnum += _r;
				this.m_assit_v.set_value(_l, _r, -1, -1);
				break;
			case 5:
				this.m_lnum += _l * 2;
				this.m_rnum += _r * 2;
				this.m_block_v.set_value(_l, _r, -1, -1);
				break;
			}
		}

		public GameObject get_go()
		{
			return this.m_go;
		}

		public void set_info(string _lname, string _llv, string _rname, string _rlv, int _left_tid, int _right_tid)
		{
			this.m_red_info.set_info(_lname, _llv, _left_tid);
			this.m_blue_info.set_info(_rname, _rlv, _right_tid);
		}

		public void set_info(NPlayer _l, NPlayer _r, int _lskill, int _lskill_lv, int _rskill, int _rskill_lv)
		{
			this.m_red_card.set_info(_l, _lskill, _lskill_lv);
			this.m_blue_card.set_info(_r, _rskill, _rskill_lv);
			// The position sprite and name come from the left player's layout only.
			this.m_pos_sprite.spriteName = GameInfo.GetLayoutName(_l.get_layout());
			this.m_pos_sprite.MakePixelPerfect();
			this.m_pos_label.text = GameInfo.GetLayoutLocalizeName(_l.get_layout());
		}

		public void update()
		{
			if (this.m_red_info != null)
			{
				this.m_red_info.update();
				this.m_blue_info.update();
			}
			this.m_2_v.update();
			this.m_3_v.update();
			this.m_rebound_v.update();
			this.m_steal_v.update();
			this.m_assit_v.update();
			this.m_block_v.update();
		}

		public void stop()
		{
			iTween.Stop(this.m_go);
			// Moving the page to x 1200 and clearing m_init lets the next fade replay the row
			// animations.
			this.m_go.transform.localPosition = new Vector3(1200f, 0f, 0f);
			this.m_init = false;
		}
	}
}
