/*
 * Builds and animates one player card in the match HUD. Ids 1 to 5 use the left board prefab and
 * root, and higher ids use the right ones. The constructor instantiates the board, looks up its
 * children, fills level, star, quality and awake sprites, places the card in its column slot and
 * starts an asynchronous head icon load. fade_in slides the card in with a delay staggered by id,
 * and show moves it out or back. play_msg and update share m_state and m_msg_tick to run a message
 * bubble through timed states, so the owner must call update every frame.
 */
using GameCore;
using System;
using UnityEngine;

public class MatchPlayerCard
{
	/// <summary>
	/// States of the message bubble: DUMMY is idle, IN has the bubble sliding in with hidden text,
	/// SHOW has the text visible, and OUT has the bubble sliding back.
	/// </summary>
	private enum MPC_STATE
	{
		DUMMY,
		IN,
		SHOW,
		OUT
	}

	private const float mc_fade_time = 0.5f;

	private const float mc_fade_delay_time = 0.6f;

	private const float mc_adjust_delay_time = 0.03f;

	private const int mc_temp_dis = 30;

	private const int mc_fade_dis = 300;

	private const int mc_hide_dis = 100;

	private const int mc_msg_temp_dis = 200;

	private int m_id;

	private GameObject m_back;

	private Vector3 m_back_base_pos;

	/// <summary>
	/// Position the card jumps to when fade_in starts: the base position moved 30 units inward (+30
	/// x on the left, -30 x on the right).
	/// </summary>
	private Vector3 m_back_temp_pos;

	/// <summary>
	/// Resting spot the bubble slides back to after a message: 200 units outward from its shown x
	/// of 0, at the same y of -20.
	/// </summary>
	private Vector3 m_msg_base_pos;

	private GameObject m_msg_go;

	private UILabel m_msg_label;

	private GameObject m_head_go;

	private UILabel m_level_label;

	private UILabel m_star_label;

	private MatchPlayerCard.MPC_STATE m_state;

	private UISprite m_head;

	private UISprite m_light;

	private UISprite m_back_s;

	private GameObject m_ball_sprite;

	/// <summary>
	/// Seconds left in the current bubble state; -1 while no message has started.
	/// </summary>
	private float m_msg_tick = -1f;

	/// <summary>
	/// Set by show; while false, play_msg drops messages instead of queuing them.
	/// </summary>
	private bool m_show = true;

	public MatchPlayerCard(int _id, meltania.NPlayer _player)
	{
		this.m_id = _id;
		// Any id of 5 or less, including zero or negatives, is treated as a left-side card.
		if (this.m_id <= 5)
		{
			this.m_back = (UnityEngine.Object.Instantiate(MatchMain.get_single().lplayer_board_pref, Vector3.zero, Quaternion.identity) as GameObject);
		}
		else
		{
			this.m_back = (UnityEngine.Object.Instantiate(MatchMain.get_single().rplayer_board_pref, Vector3.zero, Quaternion.identity) as GameObject);
		}
		this.m_msg_go = this.m_back.transform.FindChild("Msg").gameObject;
		this.m_head_go = this.m_back.transform.FindChild("Head").gameObject;
		this.m_head = this.m_head_go.transform.FindChild("Front").GetComponent<UISprite>();
		this.m_msg_label = this.m_msg_go.transform.FindChild("Label").GetComponent<UILabel>();
		this.m_level_label = this.m_head_go.transform.FindChild("Level").GetComponent<UILabel>();
		UILabel levelLabel = this.m_level_label;
		string str = "Lv";
		int num = _player.get_level();
		levelLabel.text = str + num.ToString();
		this.m_star_label = this.m_head_go.transform.FindChild("Star").GetComponent<UILabel>();
		UILabel starLabel = this.m_star_label;
		num = _player.get_star();
		starLabel.text = num.ToString();
		this.m_light = this.m_head_go.transform.FindChild("Light").GetComponent<UISprite>();
		string qualitySprite = GameInfo.GetAvatarQuality(_player.get_quality());
		this.m_light.spriteName = qualitySprite;
		// This first enable is overridden below, where a quality of 0 alone decides whether the
		// light shows.
		this.m_light.enabled = (qualitySprite != string.Empty);
		this.m_back_s = this.m_head_go.transform.FindChild("Back").GetComponent<UISprite>();
		this.m_ball_sprite = this.m_back.transform.Find("Ball").gameObject;
		// Awake values 1 to 3 pick their matching sidebar, and any other value, including 0, uses
		// the _00 sprite.
		switch (_player.get_awake())
		{
		default:
			this.m_back_s.spriteName = "common_rouse sidebar_00";
			break;
		case 1:
			this.m_back_s.spriteName = "common_rouse sidebar_01";
			break;
		case 2:
			this.m_back_s.spriteName = "common_rouse sidebar_02";
			break;
		case 3:
			this.m_back_s.spriteName = "common_rouse sidebar_03";
			break;
		}
		this.m_back_s.MakePixelPerfect();
		if (_player.get_quality() == 0)
		{
			this.m_light.enabled = false;
		}
		else
		{
			this.m_light.MakePixelPerfect();
			this.m_light.enabled = true;
		}
		this.m_msg_go.SetActive(false);
		m_ball_sprite.SetActive(false);
		if (this.m_id <= 5)
		{
			this.m_back.transform.parent = MatchMain.get_single().left_player_ui_root.transform;
		}
		else
		{
			this.m_back.transform.parent = MatchMain.get_single().right_player_ui_root.transform;
		}
		this.m_back.transform.localPosition = Vector3.zero;
		this.m_back.transform.localScale = new Vector3(1f, 1f, 1f);
		if (this.m_id <= 5)
		{
			// Slots are 92 units apart from y = 275 - id*92: id 1 sits at 183 and id 5 at -185.
			// Right-side ids subtract 5 first, so id 6 also sits at 183.
			this.m_back.transform.localPosition = new Vector3(-5f, (float)(275 - this.m_id * 92), 0f);
		}
		else
		{
			this.m_back.transform.localPosition = new Vector3(5f, (float)(275 - (this.m_id - 5) * 92), 0f);
		}
		this.m_back_base_pos = this.m_back.transform.localPosition;
		if (this.m_id <= 5)
		{
			this.m_back_temp_pos = this.m_back_base_pos + new Vector3(30f, 0f, 0f);
			this.m_msg_base_pos = new Vector3(-200f, -20f, 0f);
		}
		else
		{
			this.m_back_temp_pos = this.m_back_base_pos - new Vector3(30f, 0f, 0f);
			this.m_msg_base_pos = new Vector3(200f, -20f, 0f);
		}
		ResourceLoad.SpriteHandler spriteHandler = ResourceLoad.SpriteHandler.Instance;
		int num2 = _player.get_card_id();
		// The icon arrives later through spirit_load_del, so the head sprite stays as in the
		// prefab until then.
		spriteHandler.LoadIcon(num2.ToString(), new ResourceLoad.AtlasLoadedCallBack(this.spirit_load_del));
	}

	private void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
	{
		this.m_head.atlas = _atlas;
		this.m_head.spriteName = _us.name;
		this.m_head.MakePixelPerfect();
	}

	public void fade_in()
	{
		// Stopping running tweens first keeps an earlier slide from fighting the new one.
		iTween.Stop(this.m_back);
		this.m_back.transform.localPosition = this.m_back_temp_pos;
		if (this.m_id <= 5)
		{
			// MoveFrom animates from 300 units outward to the temp position over 0.5 s after
			// id*0.6 s. The MoveTo then snaps the card 30 units to its base in 0.03 s once that
			// slide ends. For id 3, the slide runs from 1.8 s to 2.3 s and the snap ends at 2.33
			// s.
			iTween.MoveFrom(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back.transform.localPosition - new Vector3(300f, 0f, 0f),
				"time",
				0.5f,
				"delay",
				(float)this.m_id * 0.6f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
			iTween.MoveTo(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back_base_pos,
				"time",
				0.03f,
				"delay",
				(float)this.m_id * 0.6f + 0.5f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
		}
		else
		{
			// Mirror of the left branch: the card comes from +300 x, and the delay uses id-5, so
			// id 6 starts at 0.6 s like id 1.
			iTween.MoveFrom(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back.transform.localPosition + new Vector3(300f, 0f, 0f),
				"time",
				0.5f,
				"delay",
				(float)(this.m_id - 5) * 0.6f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
			iTween.MoveTo(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back_base_pos,
				"time",
				0.03f,
				"delay",
				(float)(this.m_id - 5) * 0.6f + 0.5f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
		}
	}

	public void release()
	{
		// Destroys the instantiated board; the card must not be used after this.
		UnityEngine.Object.Destroy(this.m_back);
	}

	public void play_msg(string _msg)
	{
		if (!this.m_show)
		{
			return;
		}
		this.m_msg_label.text = _msg;
		this.m_msg_go.SetActive(true);
		// The text stays hidden while the bubble slides in, and update enables it when the 0.5 s
		// IN timer runs out.
		this.m_msg_label.enabled = false;
		// The slide length matches the 0.5 s IN timer, so the text appears as the bubble arrives.
		// A new message during a running bubble restarts it from IN.
		iTween.MoveTo(this.m_msg_go, iTween.Hash(new object[]
		{
			"position",
			new Vector3(0f, -20f, 0f),
			"time",
			0.5f,
			"islocal",
			true,
			"ignoretimescale",
			false
		}));
		this.m_msg_tick = 0.5f;
		this.m_state = MatchPlayerCard.MPC_STATE.IN;
	}

	/// <summary>
	/// The caller passes elapsed seconds. Each state counts m_msg_tick down and, at zero, sets the
	/// next state's timer: IN 0.5 s, SHOW 1 s, OUT 0.5 s, then DUMMY with the bubble deactivated,
	/// about 2 s per message.
	/// </summary>
	public void update(float _time)
	{
		switch (this.m_state)
		{
		case MatchPlayerCard.MPC_STATE.DUMMY:
			break;
		case MatchPlayerCard.MPC_STATE.IN:
			if (this.m_msg_tick > 0f)
			{
				this.m_msg_tick -= _time;
				if (this.m_msg_tick <= 0f)
				{
					this.m_msg_tick = 1f;
					this.m_msg_label.enabled = true;
					this.m_state = MatchPlayerCard.MPC_STATE.SHOW;
				}
			}
			break;
		case MatchPlayerCard.MPC_STATE.SHOW:
			if (this.m_msg_tick > 0f)
			{
				this.m_msg_tick -= _time;
				if (this.m_msg_tick <= 0f)
				{
					this.m_msg_tick = 0.5f;
					this.m_msg_label.enabled = false;
					this.m_state = MatchPlayerCard.MPC_STATE.OUT;
					// The bubble slides out with its text already hidden, and the OUT timer
					// matches the 0.5 s slide.
					iTween.MoveTo(this.m_msg_go, iTween.Hash(new object[]
					{
						"position",
						this.m_msg_base_pos,
						"time",
						0.5f,
						"islocal",
						true,
						"ignoretimescale",
						false
					}));
				}
			}
			break;
		case MatchPlayerCard.MPC_STATE.OUT:
			if (this.m_msg_tick > 0f)
			{
				this.m_msg_tick -= _time;
				if (this.m_msg_tick <= 0f)
				{
					this.m_msg_go.SetActive(false);
					this.m_state = MatchPlayerCard.MPC_STATE.DUMMY;
				}
			}
			break;
		}
	}

	public void show(bool _show)
	{
		this.m_show = _show;
		// Hiding moves the card 100 units outward from its current position rather than from its
		// base. Showing always returns it to m_back_base_pos over 0.5 s.
		iTween.Stop(this.m_back);
		if (_show)
		{
			iTween.MoveTo(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back_base_pos,
				"time",
				0.5f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
		}
		else if (this.m_id <= 5)
		{
			iTween.MoveTo(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back.transform.localPosition - new Vector3(100f, 0f, 0f),
				"time",
				0.5f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
		}
		else
		{
			iTween.MoveTo(this.m_back.gameObject, iTween.Hash(new object[]
			{
				"position",
				this.m_back.transform.localPosition + new Vector3(100f, 0f, 0f),
				"time",
				0.5f,
				"islocal",
				true,
				"ignoretimescale",
				false
			}));
		}
	}

	public void showBallSprite(bool isTakingBall)
	{
		// The ball marker starts hidden from the constructor and is toggled only here.
		this.m_ball_sprite.SetActive(isTakingBall);
	}
}
