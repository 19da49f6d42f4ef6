/*
 * Starts a slam dunk as a NaPro step: the player faces the basket, drops the ball and plays one of
 * three randomly chosen dunk clips. After 0.1664 s a scale effect is pushed, and after a further 1
 * s the step finishes.
 */
using UnityEngine;

namespace meltania
{
	public class NapSlamHand : NaPro
	{
		public const int mc_ready_frame = 2;
		
		private float m_tick = -1;
		private float m_over_tick = -1;
		
		public NapSlamHand(){}

		public override void begin (NAction _action, NPlayer _self)
		{
			base.begin (_action, _self);

			m_self.look_at(NField.get_basketry_pos(m_self.get_team()));

			if(m_self.get_team())
			{
				m_self.set_base_depth(-300);
			}
			// ============================================
			int ran = UnityEngine.Random.Range(0, 3);
			switch(ran)
			{
				case 0: // 正手扣篮
					m_self.get_avatar().play("Slam",false,false,mc_ready_frame);
					break;
				case 1: // 倒手扣
					if(GameCore.GameInfo.fast_mode)
					{
						m_self.get_avatar().play("Slam",false,false,mc_ready_frame);
					}
					else if(GameCore.GameInfo.slam_style)
					{
						m_self.get_avatar().play("SlamOneHand",false,false,mc_ready_frame);
					}
					else
					{
						m_self.get_avatar().play("SlamBack",false,false,mc_ready_frame);
					}
					break;
				case 2: // 360度
					if(GameCore.GameInfo.fast_mode)
					{
						m_self.get_avatar().play("Slam",false,false,mc_ready_frame);
					}
					else if(GameCore.GameInfo.slam_style)
					{
						m_self.get_avatar().play("Slam360",false,false,mc_ready_frame);
					}
					else
					{
						m_self.get_avatar().play("SlamWindmill",false,false,mc_ready_frame);
					}
					break;
			}
			// ============================================
			
			MatchMain.get_single().get_match().switch_player_ani(false,m_self);
			
			// Both timers use -1 as idle; the whole step lasts about 0.1664 + 1 s.
			m_tick = 0.1664f;
			
			m_self.lose_ball(false);
		}

		public override void update(float _dtime)
		{
			if(m_tick>0)
			{
				m_tick -= _dtime;
				if(m_tick<=0)
				{
					// 抖动效果
					m_tick = -1;
					
					MatchEffecter.get_single().push_effect(new MePlayerScale(1,m_self));
					
					// 扣篮动作播放
					m_over_tick = 1;
				}
			}

			if(m_over_tick>0)
			{
				m_over_tick -= _dtime;
				if(m_over_tick<=0)
				{
					m_over_tick = -1;
					m_finish = true;
				}
			}
		}
	}
}
