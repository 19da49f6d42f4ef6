/*
 * Runs short timed visual effects for a match. Each effect counts elapsed time against an end
 * time. The shared MatchEffecter calls begin when an effect is pushed, advances every listed
 * effect each frame, and calls end and drops it once its time is reached. Subclasses make their
 * visible change in begin and undo it in end, and must call base.update so the timer advances. The
 * ball trail pairs MeBallShadow, which spawns fading NBallShodow objects, with those objects,
 * which place themselves in UI space and destroy their own GameObject when faded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using meltania;
using UnityEngine;

namespace meltania
{
	/*特效*/
	
	public abstract class MatchEffect
	{
		/// <summary>
		/// Seconds elapsed so far; only base.update adds to it, so an override that skips the base
		/// call never finishes.
		/// </summary>
		protected float m_time;
		protected float m_end_time;
		
		public MatchEffect(float _time)
		{
			m_end_time = _time;
		}
		
		public abstract void begin();
		public abstract void end();
		
		public virtual void update(float _time)
		{
			m_time += _time;
		}
		
		/// <summary>
		/// Over once elapsed time reaches the duration; a duration of zero or less is over on the
		/// first update.
		/// </summary>
		public bool is_over()
		{
			return m_time>=m_end_time;
		}
	}
	
	/// <summary>
	/// Holds one shared list of running effects; from this class each pushed effect gets one begin
	/// call and at most one end call, from update or from release.
	/// </summary>
	public class MatchEffecter
	{
		List<MatchEffect> m_effect_list = new List<MatchEffect>();
		
		/// <summary>
		/// Finished effects are gathered here and removed after the loop, because removing from
		/// m_effect_list inside its foreach would throw.
		/// </summary>
		List<MatchEffect> m_remove_list = new List<MatchEffect>();
		
		private static MatchEffecter m_single = null;
		
		public static MatchEffecter get_single()
		{
			if(m_single == null) m_single = new MatchEffecter();
			return m_single;
		}
		
		public void push_effect(MatchEffect _me)
		{
			// begin runs before the effect is listed, so its first timed update comes on the next
			// MatchEffecter.update.
			_me.begin();
			
			m_effect_list.Add(_me);
		}
		
		public void update(float _time)
		{
			foreach(MatchEffect item in m_effect_list)
			{
				item.update(_time);
				
				if(item.is_over())
				{
					item.end();
					m_remove_list.Add(item);
				}
			}
			if(m_remove_list.Count>0)
			{
				foreach(MatchEffect item in m_remove_list)
				{
					m_effect_list.Remove(item);
				}
				m_remove_list.Clear();
			}
		}
		
		public void release()
		{
			foreach(MatchEffect item in m_effect_list)
			{
				item.end();
			}
			// Ends every remaining effect whatever its elapsed time, so each visual change is
			// undone.
			m_effect_list.Clear();
		}
	}
}

namespace meltania
{
	public class MeBallFlash : MatchEffect
	{
		private const float mc_time = 0.1f;
		
		private Color m_color;
		
		NBall m_ball;
		
		Color m_body_color;
		Color m_cloth_color;
		Color m_shoe_color;
		
		private float m_tick;
		
		public MeBallFlash(float _time, Color _color, NBall _ball) : base(_time)
		{
			m_color = _color;
			m_ball = _ball;
		}
		
		public override void begin()
		{
			
		}
		
		public override void end()
		{
			m_ball.set_color(Color.white);
		}
		
		/// <summary>
		/// Alternates the ball colour every 0.1 s: the tick climbs past 0.1 and the ball turns
		/// white, then climbs on to 0.2, resets to 0 and the ball takes m_color. With 0.06 s
		/// frames: 0.06, 0.12 (white), 0.18, 0.24 (m_color, reset).
		/// </summary>
		public override void update(float _time)
		{
			base.update(_time);
			
			if(m_tick>mc_time)
			{
				m_tick += _time;
				if(m_tick>=(mc_time+mc_time)) // 暂停时间
				{
					m_tick = 0;
					m_ball.set_color(m_color);
				}
			}
			else
			{
				m_tick += _time;
				if(m_tick>mc_time)
				{
					m_ball.set_color(Color.white);
				}
				
			}
		}
	}
	
	public class NBallShodow
	{
		/// <summary>
		/// Starting opacity; alpha falls linearly to 0 over the life, e.g. life 0.5 with 0.25 left
		/// gives 0.25/0.5*0.8 = 0.4.
		/// </summary>
		private const float mc_base_alpha = 0.8f;
		
		GameObject m_go;
		
		float m_life;
		float m_tick;
		
		/// <summary>
		/// Ball position captured at spawn; the shadow stays there while the ball moves on.
		/// </summary>
		Vector3 m_pos;
		
		public NBallShodow(GameObject _go, float _life,Vector3 _pos)
		{
			m_go = _go;
			m_life = m_tick = _life;
			m_pos = _pos;
		}
		
		public void update(float _time)
		{
			// 1. 更新位置，影子跟随球的位置滑动.
			if(m_go != null)
			{
				// 转换为UI的坐标
				Vector3 _w = m_pos + MatchMain.get_single().get_match().get_camera().get_spirit_camera_offset();
				
				Vector2 v2 = NField.world_to_ui(_w);
				
				Vector3 _lpos = m_go.transform.position;
				
				// Only x and y come from the UI projection; z keeps the object's current world z,
				// written back as a local value.
				_lpos.x = v2.x;
				_lpos.y = v2.y;
				
				m_go.transform.localPosition = _lpos;
			}
			
			// 2. 滤镜效果.color.a = tick/life;
			if(m_tick>0)
			{
				m_tick -= _time;
				if(m_tick<=0)
				{
					// -1 keeps the fade branch from running again after the object is destroyed.
					m_tick = -1;
					
					foreach(UISprite item in m_go.GetComponentsInChildren<UISprite>())
					{
						item.alpha = 0;
					}
					
					GameObject.Destroy(m_go);
				}
				else
				{
					foreach(UISprite item in m_go.GetComponentsInChildren<UISprite>())
					{
						item.alpha = m_tick/m_life*mc_base_alpha;
					}
				}
			}
		}
		
		public void release()
		{
			if(m_go != null)
			{
				GameObject.Destroy(m_go);
			}
		}
	}
	
	public class MeBallShadow : MatchEffect
	{
		/// <summary>
		/// Each shadow fades from full starting alpha to 0 over this many seconds.
		/// </summary>
		private const float mc_life = 0.5f;
		
		private NBall m_ball;
		
		private float m_tick;
		
		private const int mc_max_shadow = 100;
		
		private List<NBallShodow> m_shadow_list = new List<NBallShodow>();
		
		/// <summary>
		/// Spawn interval in seconds: one shadow per 0.05 s, so a 1 s effect spawns about 20,
		/// capped at 100.
		/// </summary>
		private float m_indev = 0.05f;
		
		public MeBallShadow(NBall _ball,float _time) : base(_time)
		{
			m_ball = _ball;
		}
		
		public override void begin()
		{
			
		}
		
		public override void end()
		{
			// Destroys each shadow still listed, including ones that already faded out.
			foreach(NBallShodow item in m_shadow_list)
			{
				item.release();
			}
			m_shadow_list.Clear();
		}
		
		public override void update(float _time)
		{
			base.update(_time);
			
			m_tick += _time;
			
			if(m_tick>=m_indev)
			{
				// Reset to 0 rather than subtracting the interval, so time past the interval is
				// dropped.
				m_tick = 0;
				
				if(m_shadow_list.Count<mc_max_shadow)
				{
					GameObject _go = m_ball.get_shadow();
					_go.name = "ball_shadow";
					
					m_shadow_list.Add(new NBallShodow(_go,mc_life,m_ball.get_pos()));
				}
			}
			
			foreach(NBallShodow item in m_shadow_list)
			{
				item.update(_time);
			}
		}
		
	}
	
	public class MeFocusPlayer : MatchEffect
	{
		NPlayer m_player;
		
		public MeFocusPlayer(float _time, NPlayer _player) : base(_time)
		{
			m_player = _player;
		}
		
		public override void begin()
		{
			// Darkens the screen and lifts the player to depth -300 for the effect's duration; end
			// reverses both.
			ScreenMasker.get_single().fade_out(0.7f,0.05f,false);
			
			// UI调整位置.
			m_player.set_base_depth(-300);
		}
		
		public override void end()
		{
			ScreenMasker.get_single().fade_in(0.05f,false);
			
			m_player.set_base_depth(0);
		}
		
		public override void update(float _time)
		{
			base.update(_time);
		}
	}
	
	public class MePause : MatchEffect
	{
		public MePause(float _time) : base(_time)
		{
			
		}
		
		public override void begin()
		{
			// Pauses the match while the effect runs; MatchEffecter keeps advancing it, and end
			// unpauses.
			MatchMain.get_single().get_match().pause(true);
		}
		
		public override void end()
		{
			MatchMain.get_single().get_match().pause(false);
		}
		
		public override void update(float _time)
		{
			base.update(_time);
		}
	}
	
	public class MePlantFlash : MatchEffect
	{
		Color m_color;
		
		public MePlantFlash(float _time, Color _color) : base(_time)
		{
			m_color = _color;
		}
		
		public override void begin()
		{
			// Tints the UITexture on the first field transform; end sets it back to white.
			MatchMain.get_single().filed_trans_coll[0].GetComponent<UITexture>().color = m_color;
		}
		
		public override void end()
		{
			MatchMain.get_single().filed_trans_coll[0].GetComponent<UITexture>().color = Color.white;
		}
		
		public override void update(float _time)
		{
			base.update(_time);
		}
	}
}
