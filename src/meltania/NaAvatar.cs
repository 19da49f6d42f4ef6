/*
 * Groups named AniSet animations under one root GameObject and shows one of them at a time as the
 * current set. play switches sets through real_play, which hides the old set and passes the cached
 * face, position and depth to the new one, so those setters also work before any set is chosen.
 * For a one-shot animation, m_back_idle_tick is set to its duration. update counts it down, then
 * play_idle picks BallIdle, Idle or Defence from the ball and attack flags. Colour, loop and
 * hiding calls apply to every set, while frame queries read the BODY component of the current set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	public class NaAvatar
	{
		private string m_current_ani = string.Empty;

		private AniSet m_current_set;

		private bool m_active = true;

		private UnityEngine.GameObject m_root;

		private AvatarFace m_face = AvatarFace.DOWN;

		private Dictionary<string, AniSet> m_set_dic = new Dictionary<string, AniSet>();

		private bool m_has_ball;

		public const float mc_idle_guide = 0.3f;

		private bool m_attack;

		private Dictionary<AvatarComType, Color> m_color_dic = new Dictionary<AvatarComType, Color>();

		private Dictionary<AvatarComType, Color> m_base_color_dic = new Dictionary<AvatarComType, Color>();

		private Vector3 m_pos;

		private int m_depth;

		private int m_z;

		private int m_base_depth;

		/// <summary>
		/// Seconds until the automatic return to idle; -1 means none is scheduled.
		/// </summary>
		private float m_back_idle_tick = -1f;

		/// <summary>
		/// The root sits at the panel origin, scaled by _height_offset on x and y. Both colour
		/// tables are seeded with white for all four component types, so get_color finds every key.
		/// </summary>
		public NaAvatar(string _name, Transform _panel_trans, float _height_offset = 1f)
		{
			this.m_root = new UnityEngine.GameObject(_name);
			this.m_root.transform.position = _panel_trans.position;
			this.m_root.transform.parent = _panel_trans.transform;
			this.m_root.gameObject.layer = UnityEngine.LayerMask.NameToLayer("GameUI");
			this.m_root.transform.localPosition = UnityEngine.Vector3.zero;
			this.m_root.transform.localScale = new UnityEngine.Vector3(_height_offset, _height_offset, 1f);
			this.m_color_dic.Add(AvatarComType.BODY, UnityEngine.Color.white);
			this.m_color_dic.Add(AvatarComType.SHOE, UnityEngine.Color.white);
			this.m_color_dic.Add(AvatarComType.CLOTH, UnityEngine.Color.white);
			this.m_color_dic.Add(AvatarComType.HEAD, UnityEngine.Color.white);
			this.m_base_color_dic.Add(AvatarComType.BODY, UnityEngine.Color.white);
			this.m_base_color_dic.Add(AvatarComType.SHOE, UnityEngine.Color.white);
			this.m_base_color_dic.Add(AvatarComType.CLOTH, UnityEngine.Color.white);
			this.m_base_color_dic.Add(AvatarComType.HEAD, UnityEngine.Color.white);
		}

		public GameObject get_root()
		{
			return this.m_root;
		}

		public void swith_active()
		{
			this.m_active = !this.m_active;
			this.m_current_set.switch_active();
		}

		/// <summary>
		/// Reactivating a non-looping set schedules the return to idle after its remaining time.
		/// </summary>
		public void swith_active(bool _p)
		{
			this.m_active = _p;
			this.m_current_set.switch_active(_p);
			if (this.m_active && !this.m_current_set.loop())
			{
				this.m_back_idle_tick = this.m_current_set.get_surplus_time();
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate name. The set's sprites are built under the avatar
		/// root.
		/// </summary>
		public void push_set(string _name, AniSet _set)
		{
			this.m_set_dic.Add(_name, _set);
			_set.build(this.m_root.transform);
		}

		/// <summary>
		/// Playing the animation that is already current with _loop true does not restart it, but a
		/// one-shot always restarts.
		/// </summary>
		public void play(string _ani_name, bool _loop = true, bool _reverse = false, int _pi = -1)
		{
			if (_loop)
			{
				this.m_back_idle_tick = -1f;
				if (_ani_name != this.m_current_ani)
				{
					this.m_current_ani = _ani_name;
					this.real_play(_loop, _reverse, _pi);
				}
			}
			else
			{
				this.m_current_ani = _ani_name;
				this.real_play(_loop, _reverse, _pi);
			}
		}

		public void set_ball(bool _ball, bool _change_now)
		{
			this.m_has_ball = _ball;
			if (_change_now)
			{
				this.reset_idle();
			}
		}

		public void reset_idle()
		{
			this.m_back_idle_tick = NaAvatar.mc_idle_guide;
		}

		/// <summary>
		/// Ball possession takes priority over attack: with the ball it plays BallIdle whatever
		/// m_attack is. The idle sets must be pushed under exactly these names.
		/// </summary>
		private void play_idle()
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.set_render(false);
			}
			if (this.m_has_ball)
			{
				this.m_current_ani = "BallIdle";
			}
			else if (this.m_attack)
			{
				this.m_current_ani = "Idle";
			}
			else
			{
				this.m_current_ani = "Defence";
			}
			this.m_current_set = this.m_set_dic[this.m_current_ani];
			this.m_current_set.set_face(this.m_face);
			this.m_current_set.set_pos(this.m_pos);
			this.m_current_set.set_depth(this.m_depth, this.m_z + this.m_base_depth);
			this.m_current_set.set_render(true);
			this.m_current_set.play(true, false, -1);
		}

		public void change_face(AvatarFace _face)
		{
			this.m_face = _face;
			this.m_current_set.set_face(this.m_face);
		}

		/// <summary>
		/// An unknown name leaves the previous set current and replays it.
		/// </summary>
		private void real_play(bool _loop = true, bool _reverse = false, int _pi = -1)
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.set_render(false);
			}
			if (this.m_set_dic.ContainsKey(this.m_current_ani))
			{
				this.m_current_set = this.m_set_dic[this.m_current_ani];
			}
			this.m_current_set.set_face(this.m_face);
			this.m_current_set.set_pos(this.m_pos);
			this.m_current_set.set_depth(this.m_depth, this.m_z + this.m_base_depth);
			this.m_current_set.set_render(true);
			this.m_current_set.play(_loop, _reverse, _pi);
			// Only one-shot plays with no pause limit schedule idle, using the set's total time.
			// Looping or frame-limited plays cancel any pending idle.
			if (!_loop && _pi == -1)
			{
				this.m_back_idle_tick = this.m_current_set.get_total_time();
			}
			else
			{
				this.m_back_idle_tick = -1f;
			}
		}

		public void update(float _time)
		{
			if (this.m_active)
			{
				// Every set gets force_update, not just the current one, so hidden sets still
				// finish their delayed disable.
				foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
				{
					current.Value.force_update();
				}
				if (this.m_current_set != null)
				{
					this.m_current_set.update(_time);
				}
				// For example, after reset_idle's 0.3, idle starts on the first update whose
				// accumulated time exceeds 0.3 seconds.
				if (this.m_back_idle_tick > 0f)
				{
					this.m_back_idle_tick -= _time;
					if (this.m_back_idle_tick < 0f)
					{
						this.m_back_idle_tick = -1f;
						this.play_idle();
					}
				}
			}
		}

		public void edit_update(bool _main)
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.edit_update(_main);
			}
		}

		public void set_pos(Vector3 _pos)
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.set_pos(_pos);
			}
			this.m_pos = _pos;
		}

		public void set_base_depth(int _base_depth)
		{
			this.m_base_depth = _base_depth;
		}

		/// <summary>
		/// The set receives _z plus the base depth, while the raw _z is cached for later set
		/// switches.
		/// </summary>
		public void set_depth(int _depth, int _z)
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.set_depth(_depth, _z + this.m_base_depth);
			}
			this.m_depth = _depth;
			this.m_z = _z;
		}

		/// <summary>
		/// Applies the colour to every set so a later switch keeps it; with _base it is also
		/// recorded as the base colour.
		/// </summary>
		public void set_color(AvatarComType _type, Color _c, bool _base = false)
		{
			foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
			{
				current.Value.set_color(_type, _c);
			}
			this.m_color_dic[_type] = _c;
			if (_base)
			{
				this.m_base_color_dic[_type] = _c;
			}
		}

		public Color get_color(AvatarComType _type, bool _base = false)
		{
			if (_base)
			{
				return this.m_base_color_dic[_type];
			}
			return this.m_color_dic[_type];
		}

		public void edit_render(Vector2 _pos)
		{
			if (this.m_current_set != null)
			{
				this.m_current_set.edit_render(_pos);
			}
		}

		public void save(System.IO.StreamWriter _sw)
		{
			foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
			{
				current.Value.save(_sw);
			}
		}

		public int get_frame_index()
		{
			return this.m_current_set.get_frame_index(AvatarComType.BODY);
		}

		public int get_frame_begin()
		{
			return this.m_current_set.get_frame_begin(AvatarComType.BODY);
		}

		public int get_frame_end()
		{
			return this.m_current_set.get_frame_end(AvatarComType.BODY);
		}

		public void frame_step(int _index)
		{
			this.m_current_set.frame_step(_index);
		}

		public void release()
		{
			foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
			{
				current.Value.release();
			}
			UnityEngine.MonoBehaviour.DestroyImmediate(this.m_root);
		}

		public AniSet get_set()
		{
			return this.m_current_set;
		}

		public AniSet get_set(string _str)
		{
			return this.m_set_dic[_str];
		}

		/// <summary>
		/// Iterates over the other avatar's names, so this avatar must hold a set for each of them.
		/// </summary>
		public void copy_rel_pos(NaAvatar _avatar)
		{
			foreach (KeyValuePair<string, AniSet> current in _avatar.m_set_dic)
			{
				this.m_set_dic[current.Key].copy_rel_pos(current.Value);
			}
		}

		/// <summary>
		/// Showing affects only the current set, while hiding covers all sets.
		/// </summary>
		public void set_render(bool _render)
		{
			if (_render)
			{
				this.m_current_set.set_render(true);
			}
			else
			{
				foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
				{
					this.m_set_dic[current.Key].set_render(false);
				}
			}
		}

		public Dictionary<string, AniSet> get_set_dic()
		{
			return this.m_set_dic;
		}

		public void set_loop(bool _loop)
		{
			foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
			{
				this.m_set_dic[current.Key].set_loop(_loop);
			}
		}

		public void set_attack(bool _attack)
		{
			this.m_attack = _attack;
		}

		public void bound_edit_ball(NBall _ball)
		{
			foreach (KeyValuePair<string, AniSet> current in this.m_set_dic)
			{
				current.Value.bound_edit_ball(_ball);
			}
		}

		public GameObject get_shadow()
		{
			return this.m_current_set.get_shadow();
		}
	}
}
