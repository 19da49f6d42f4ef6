/*
 * Holds one round of a replay, parsed from a ';'-separated string whose entries set the ball
 * target, the round's event, or one player's action. begin places players and starts their
 * actions. update then drives every player clip and the ball's fall together, and returns true
 * only when all have finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	public class NcClip
	{
		//------------------------------------------------
		private NcGameEvent m_event;
		
		//------------------------------------------------
		
		private List<NcPlayerClip> m_player_clip_list = new List<NcPlayerClip>();
		
		/// <summary>
		/// Parsed values are hundredths plus this offset; e.g. '0|150,-200' gives (1.5,0,-2) +
		/// (47,0,25) = (48.5,0,23). Without a ball entry it stays at (47,0,25).
		/// </summary>
		private Vector3 m_ball_taget_pos = new Vector3(47,0,25); // 篮球默认位置
		
		private Vector3 m_ball_begin_pos = new Vector3(47,0,25);
		
		private bool m_ball_ditry;
		private MotionFallBall m_mb;
		
		public NcClip(string _info)
		{
			string[] player_clip_arr = _info.Split(new char[]{';'});
			
			float round_total_time = 0;
			
			foreach(string str in player_clip_arr)
			{
				string[] one_clip = str.Split(new char[]{'|'});

				if(one_clip[0]=="0") // 球的动作
				{
					string[] pxy = one_clip[1].Split(new char[]{','});
					
					m_ball_taget_pos.x = int.Parse(pxy[0])*0.01f;
					m_ball_taget_pos.z = int.Parse(pxy[1])*0.01f;
					m_ball_taget_pos.y = 0;
					
					m_ball_taget_pos += new Vector3(47,0,25);
					
					m_ball_ditry = true;
				}
				else if(one_clip[0]=="11")// 本小节局比赛描述
				{
					// Without an '11' entry the event keeps the enum's default value.
					m_event = (NcGameEvent)int.Parse(one_clip[1]);
				}
				else // 玩家的动作
				{
					NcPlayerClip pc = new NcPlayerClip(this,str);
					
					m_player_clip_list.Add(pc);
					
					// Each player clip is given the longest action time in the round, so all share
					// one round length.
					round_total_time = Mathf.Max(round_total_time,pc.get_total_time());
				}
			}
			
			// 同步到每个节点上。
			foreach(NcPlayerClip item in m_player_clip_list)
			{
				item.set_round_total_time(round_total_time);
			}
		}
		
		public bool update(float _time)
		{
			// The ball motion starts on the first update, from wherever the ball is then; after
			// begin(true) that is the target itself.
			if(m_ball_ditry)
			{
				m_ball_ditry = false;
				m_ball_begin_pos = MatchMain.get_single().get_match().get_ball().get_pos();
				m_mb = new MotionFallBall(m_ball_begin_pos,m_ball_taget_pos,45);//45初始抛物线
				m_mb.begin();
			}
			
			// A round with no player clips and no ball entry finishes on its first update.
			bool _over = true;
			
			foreach(NcPlayerClip item in m_player_clip_list)
			{
				if(!item.is_over())
				{
					item.update(_time);
					
					_over = false;
				}
			}
			
			if(m_mb!=null)
			{
				m_mb.update(_time);
				
				if(!m_mb.is_over())
				{
					_over = false;
				}
			}
			
			return _over;
		}
		
		public void begin(bool _reset)
		{
			foreach(NcPlayerClip item in m_player_clip_list)
			{
				item.begin(_reset);
			}
			
			if(_reset)
			{
				// 由于球作为特殊的action没有行为直接转换。
				MatchMain.get_single().get_match().get_ball().set_pos(m_ball_taget_pos);
				
				MatchMain.get_single().get_match().get_camera().force_reset();
			}
		}
		
		public NcGameEvent get_event()
		{
			return m_event;
		}
		
		public void broadcast_msg(NcClipMsg _msg)
		{
			foreach(NcPlayerClip item in m_player_clip_list)
			{
				item.broadcast_msg(_msg);
			}
		}
	}
}
