/*
 * Parses one player's part of a round, in the form 'id|x,z|type:data|skill', into an NAction of
 * the matching type with optional skill info. begin looks up the player, places them and starts
 * the action. update, is_over and the time methods then pass straight through to that action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	public class NcPlayerClip
	{
		//------------------------------------------------
		private NActionType m_action_type;
		
		//------------------------------------------------
		
		private int m_id;
		private Vector3 m_pos;
		private NAction m_action;
		
		//-----------------------------------
		private Vector3 m_target_pos;

		private NPlayer m_player;

		//------------------------------------------
		public NcPlayerClip(NcClip _parent,string _info)
		{
			// Fields are '|'-separated; a missing field makes the index throw.
			string[] pc = _info.Split(new char[]{'|'});

			m_id = int.Parse(pc[0]);
			
			string[] pxy = pc[1].Split(new char[]{','});
			
			// Positions are hundredths; begin adds the (47,0,25) offset.
			m_pos.x = int.Parse(pxy[0])*0.01f;
			m_pos.z = int.Parse(pxy[1])*0.01f;
			m_pos.y = 0;
			
			string[] dt = pc[2].Split(new char[]{':'});
			
			m_action_type = (NActionType)int.Parse(dt[0]);
			
			switch(m_action_type)
			{
				case NActionType.IDLE:
					m_action = new NaIdle(m_id);
					break;
				case NActionType.SCRUM:
					m_action = new NaScrum(m_id,dt[1]);
					break;
				case NActionType.SHOT:
					m_action = new NaShot(m_id,dt[1]);
					break;
				case NActionType.PASS:
					m_action = new NaPass(m_id,dt[1]);
					break;
				case NActionType.RUN:
					m_action = new NaRun(m_id,dt[1]);
					break;
				case NActionType.SLAM_DUNK:
					m_action = new NaSlamDunk(m_id,dt[1]);
					break;
				case NActionType.REBOUND:
					m_action = new NaRebound(m_id,dt[1]);
					break;
				case NActionType.TAKE:
					m_action = new NaTake(m_id,dt[1]);
					break;
				case NActionType.BLOCK:
					m_action = new NaBlock(m_id,dt[1]);
					break;
				case NActionType.DISTURB:
					m_action = new NaDisturb(m_id);
					break;
				case NActionType.STEAL:
					m_action = new NaSteal(m_id,dt[1]);
					break;
				case NActionType.BREAK:
					m_action = new NaBreak(m_id,dt[1]);
					break;
				// Unknown action types fall back to idle and log the type value.
				default:
					m_action = new NaIdle(m_id);
					Debug.Log(m_action_type);
					break;
			}
			
			m_action.bound_clip(_parent);
			
			string skill_info = pc[3];
			
			// A skill field of one character or less means no skill. Otherwise it is
			// 'id,level:effect/effect/...', each effect a comma list; e.g. '12,2:3,1,2,0,50' gives
			// skill 12 level 2 with one effect kept.
			if(skill_info.Length>1)
			{
				string name_info = skill_info.Split(new char[]{':'})[0];
				string[] name_info_ex = name_info.Split(new char[]{','});
				
				int skill_id = int.Parse(name_info_ex[0]);
				int skill_lv = int.Parse(name_info_ex[1]);
				
				string[] arr = skill_info.Split(new char[]{':'})[1].Split(new char[]{'/'});
				
				List<MatchSkillEffectInfo> le =new List<MatchSkillEffectInfo>();
				
				foreach(string airi in arr)
				{
					name_info_ex = airi.Split(new char[]{','});
					// Only effects whose second field is '1' are kept.
					if(name_info_ex[1]=="1")
					{
						MatchSkillEffectInfo sei = new MatchSkillEffectInfo(name_info_ex);
						le.Add(sei);
					}
				}
				
				MatchSkillInfo msi = new MatchSkillInfo(skill_id,skill_lv,le);
				
				m_action.set_skill_info(msi);
			}
		}

		public void broadcast_msg(NcClipMsg _msg)
		{
			m_action.broadcast_msg(_msg);
		}
		
		public void set_match_type(NcClipMatchType _type)
		{
			m_action.set_match_type(_type);
		}

		public void begin(bool _reset)
		{
			m_player = MatchMain.get_single().get_match().get_player(m_id);
			
			m_target_pos = m_pos + new Vector3(47,0,25);
			
			// On reset, a player still holding the ball drops it before the round starts.
			if(_reset && m_player.has_ball())
			{
				m_player.lose_ball(true);
			}

			// Moves the player only when their position differs from the target.
			if(m_player.get_pos() != m_target_pos)
			{
				m_player.update_pos(m_target_pos, true);
			}
			
			m_action.begin();
		}

		public void update(float _time)
		{
			m_action.update(_time);
		}

		public bool is_over()
		{
			return m_action.is_over();
		}

		public int get_id()
		{
			return m_id;
		}

		public NActionType get_action_type()
		{
			return m_action_type;
		}

		public float get_total_time()
		{
			return m_action.get_total_time();
		}

		public void set_round_total_time(float _t)
		{
			m_action.set_round_total_time(_t);
		}
	}
}
