/*
 * Turns the parsed skill data of a replay round into effects on players. MatchSkillInfo looks up
 * the skill's static data by id and level, plays its announcement, talent, flash, pause and
 * full-screen effects in begin, and on action applies each MatchSkillEffectInfo. Each effect
 * pushes a timed buffer onto one player, a team or the enemy, with an icon chosen from its type
 * and first argument. bound_player must run before begin or action, since both use the bound
 * player.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UnityEngine;

namespace meltania
{
	public class MatchSkillInfo
	{
		private NPlayer m_player;
		private List<MatchSkillEffectInfo> m_effect_list;
		
		private CommonSkillData m_data;
		
		private int m_skill_id;

		private bool m_start_shot = true;
		
		public MatchSkillInfo(int _skill_id,int _skill_level,List<MatchSkillEffectInfo> _list)
		{
			m_skill_id = _skill_id;
			// Level 1 selects the first entry of the skill's list; level 0 or a level past the
			// list's end throws.
			m_data = MyExtensions.GetElement<int, List<CommonSkillData>>(NewStaticData.Instance.SkillDataList, _skill_id)[_skill_level - 1];
			m_effect_list = _list;
			// The m_data.c values listed here clear m_start_shot; all others leave it true.
			switch(m_data.c)
			{
				case 1:
				case 2:
				case 3:
				case 5:
				case 6:
				case 8:
				case 9:
				case 11:
				case 12:
				case 14:
				case 15:
				case 17:
				case 19:
				case 21:
				case 23:
				case 24:
				case 27:
				case 28:
				case 29:
					m_start_shot = false;
					break;
				default:
					m_start_shot = true;
					break;
			}
		}
		
		public void bound_player(NPlayer _p)
		{
			m_player = _p;
			
			foreach(MatchSkillEffectInfo item in m_effect_list)
			{
				item.bound_info(m_player);
			}
		}
		
		public void bound_target(NPlayer _p)
		{
			foreach(MatchSkillEffectInfo item in m_effect_list)
			{
				item.bound_target(_p);
			}
		}
		
		public string get_name()
		{
			return m_data.n;
		}
		
		/// <summary>
		/// Searches all team talents depth first and returns the first level listing this skill id,
		/// or null with 0 when none does.
		/// </summary>
		private TalentLvl get_effect_talent(out float _out_t)
		{
			foreach(CommonTeamTalent team_talent in NewStaticData.Instance.TeamTalentList)
			{
				foreach(TalentType talent_type in team_talent.d)
				{
					foreach(KeyValuePair<int, TalentUnit> unit in talent_type.TalentUnits)
					{
						foreach(TalentLvl lvl in unit.Value.d)
						{
							foreach(SkillElement element in lvl.j)
							{
								if(m_skill_id == element.j)
								{
									_out_t = element.t;
									return lvl;
								}
							}
						}
					}
				}
			}
			_out_t = 0;
			return null;
		}
		
		public void begin()
		{
			m_player.head_show(m_data.n,Color.yellow);
			
			MatchMain.get_single().get_match().get_mpc_board().play_msg(m_player.get_id(),m_data.n);
			
			float _t = 0;
			
			TalentLvl _tt = get_effect_talent(out _t);
			
			// The talent duration is the largest effect turn times 0.25 s; e.g. turns 2 and 4 give
			// 1.0 s, and if every turn is 0 no talent plays.
			_t = 0;
			
			if(_tt!=null)
			{
				foreach(var item in m_effect_list)
				{
					float _s = item.turn*0.25f;
					
					if(_s>=_t)
					{
						_t = _s;
					}
				}
				
				if(_t > 0)
				{
					MatchMain.get_single().get_match().play_talent(m_player,_tt.i[0],_t);
				}
			}


			// 金色滤镜.
			MatchEffecter.get_single().push_effect(new MePlayerFlash(0.5f,Color.yellow,m_player));
			
			SoundMgr.get_single().play_se(SeType.SKILL, 0);
			
			// A positive e2 shows the full-screen effect instead of the pause, scale and focus
			// path, which runs only when the player holds the ball.
			if(m_data.e2 > 0)
			{
				MatchMain.get_single().show_full_fx(m_data.n,m_data.e2,m_player.get_card_id(),m_player.get_logo(),m_player.get_awake(),m_player.get_star(),m_player.get_level());
			}
			else if(m_player.has_ball())
			{
				MatchEffecter.get_single().push_effect(new MePause(2f));
				MatchEffecter.get_single().push_effect(new MeScale(0f,3f,0.5f));
				
				if(m_data.e1 > 0)
				{
					MatchEffecter.get_single().push_effect(new MeFocusPlayer(1f,m_player));
					FxMgr.get_single().play_fx(m_player,"Fx" + m_data.e1);
				}
			}
		}

		public bool is_start_shot ()
		{
			return m_start_shot;
		}
		
		public void action()
		{
			// e3 adds a focus and effect only while the player holds the ball; the buffers below
			// are pushed either way.
			if(m_data.e3 > 0 && m_player.has_ball())
			{
				MatchEffecter.get_single().push_effect(new MeFocusPlayer(1f,m_player));
				FxMgr.get_single().play_fx(m_player,"Fx" + m_data.e3);
			}
			foreach(MatchSkillEffectInfo item in m_effect_list)
			{
				item.action();
			}
		}
	}
	
	public class MatchSkillEffectInfo
	{
		private SkillEffectType effect_type;
		private SkillTargetType target_type;
		
		private NPlayer m_player;
		private NPlayer m_target;
		
		private List<int> args = new List<int>();
		
		/// <summary>
		/// Buffer length passed to the buffer manager; 0 or less makes action do nothing.
		/// </summary>
		public int turn;
		
		/// <summary>
		/// Effect fields: [0] effect type, [1] the keep flag checked by NcPlayerClip, [2] turn, [3]
		/// target type, [4] onward integer arguments.
		/// </summary>
		public MatchSkillEffectInfo(string[] _arg)
		{
			effect_type = (SkillEffectType)int.Parse(_arg[0]);
			turn = int.Parse(_arg[2]);
			target_type = (SkillTargetType)int.Parse(_arg[3]);
			
			for(int i = 4;i<_arg.Length;i++)
			{
				args.Add(int.Parse(_arg[i]));
			}
		}
		
		public void bound_info(NPlayer _p)
		{
			m_player = _p;
			
			switch(effect_type)
			{
				// Replaces the player's skill_prop_info with args from index 3 on, i.e. effect
				// fields 7 onward.
				case SkillEffectType.MULT_SHOT:
					m_player.skill_prop_info = new List<int>(); 
					
					for(int i = 3;i<args.Count;i++)
					{
						m_player.skill_prop_info.Add(args[i]);
					}
					break;
				default:
					break;
			}
		}
		
		public void bound_target(NPlayer _target)
		{
			m_target = _target;
		}
		
		public void action()
		{
			if(turn>0)
			{
				switch(target_type)
				{
					// Unknown target types are treated as SELF.
					case SkillTargetType.SELF:
					default:
						m_player.get_buffer_mgr().push(turn,get_fx_name(),effect_type);
						break;
					case SkillTargetType.GETER:
						// A GETER effect with no bound target is skipped.
						if(m_target!=null)
						{
							m_target.get_buffer_mgr().push(turn,get_fx_name(),effect_type);
						}
						break;
					// Includes the skill's own player.
					case SkillTargetType.SELF_TEAM:
						foreach(var item in MatchMain.get_single().get_match().get_player_dic())
						{
							if(item.Value.get_team()==m_player.get_team())
							{
								item.Value.get_buffer_mgr().push(turn,get_fx_name(),effect_type);
							}
						}
						break;
					case SkillTargetType.ENEMY:
						m_player.get_enemy().get_buffer_mgr().push(turn,get_fx_name(),effect_type);
						break;
					case SkillTargetType.ENEMY_TEAM:
						foreach(var item in MatchMain.get_single().get_match().get_player_dic())
						{
							if(item.Value.get_team()!=m_player.get_team())
							{
								item.Value.get_buffer_mgr().push(turn,get_fx_name(),effect_type);
							}
						}
						break;
				}
			}
		}

		private string get_fx_name()
		{
			// Non-stun effects read args[0], so they need at least one argument; a value of 0
			// counts as a drop (BufferSlow or BufferDown).
			if(effect_type == SkillEffectType.STUN)
			{
				return "BufferStop";
			}
			else if(effect_type== SkillEffectType.MOVE_SPEED)
			{
				if(args[0]>0)
				{
					return "BufferUp";
				}
				else
				{
					return "BufferSlow";
				}
			}
			else 
			{
				if(args[0]>0)
				{
					return "BufferUp";
				}
				else
				{
					return "BufferDown";
				}
			}
		}
	}
	
}
