/*
 * Plays the flight part of a slam dunk as a NaPro step. The ball and the player move together
 * toward the team's basket over the time up to the clip's hit point; then the basket reacts, score
 * and messages are posted and the ball drops in free fall. After the hit the step waits out the
 * rest of the clip before setting m_finish.
 */
using UnityEngine;

namespace meltania
{
	public class NapSlamFly : NaPro
	{
		private MotionLerpBall m_ball_lerp;
		private MotionLerpMan m_man_lerp;

		private int m_point;
		private int m_assit_id;

		private float m_over_time;
		/// <summary>
		/// -1 means no countdown is running; it is only set when the ball reaches the basket.
		/// </summary>
		private float m_over_tick = -1;

		public NapSlamFly(int _point, int _assit_id)
		{
			m_point = _point;
			m_assit_id = _assit_id;
		}
		
		public override void begin (NAction _action, NPlayer _self)
		{
			base.begin (_action, _self);

			// Flight lasts until the hit time minus 0.1664 s, the same delay NapSlamHand waits
			// before its scale effect; e.g. a hit at 0.6 s gives a 0.4336 s flight.
			float fly_time = m_self.get_avatar().get_set().get_hit_time(false)-0.1664f;

			// Time left after the hit, so the action ends with the clip; if total minus both parts
			// is zero or less, the action finishes at the hit.
			m_over_time = m_self.get_avatar().get_set().get_total_time()-0.1664f-fly_time;

			Vector3 basketry_pos = NField.get_basketry_pos(m_self.get_team());
			m_self.look_at(basketry_pos);

			m_ball_lerp = new MotionLerpBall(m_ball.get_pos(), basketry_pos, fly_time);
			m_ball_lerp.begin();
			// The player travels to the basket's x and z on the ground (y 0), while the ball goes
			// to the basket itself.
			m_man_lerp = new MotionLerpMan(m_self, m_self.get_pos(),new Vector3(basketry_pos.x,0.0f,basketry_pos.z), fly_time);
			m_man_lerp.begin();

			// 暂停动画
			MatchMain.get_single().get_match().switch_player_ani(true, null);
		}

		public override void update(float _dtime)
		{
			m_man_lerp.update(_dtime);

			if (m_ball_lerp != null) {
				m_ball_lerp.update(_dtime);
				
				if (m_ball_lerp.is_over()) {
					// 命中
					m_ball.set_render(true);
					
					MatchMain.get_single().get_match().get_bas(m_self.get_team()).shake(true);
					MatchEffecter.get_single().push_effect(new MeShake(0.5f));
					
					// 得分点亮，玩家得分头顶飘字
					get_point();
					
					// 篮球表演自由落体
					m_ball.take_motion(new MotionFreeFallBall(m_ball.get_pos()));

					// Clearing the ball motion makes the hit branch run only once.
					m_ball_lerp = null;
					
					m_over_tick = m_over_time;
					if (m_over_tick <= 0) {
						m_over_tick = -1;
						m_finish = true;
					}

					// 动画表现
					m_action.play_skill();
				}
				else
				{
					// While the ball is in flight, every other player turns toward the dunker.
					foreach(var item in MatchMain.get_single().get_match().get_player_dic())
					{
						if(item.Value!=m_self)
						{
							item.Value.look_at(m_self.get_pos());
						}
					}
				}
			}

			// Also runs on the hit frame, so the countdown already loses that frame's time.
			if (m_over_tick > 0) {
				m_over_tick -= _dtime;
				if (m_over_tick <= 0) {
					m_over_tick = -1;
					m_finish = true;
				}
			}
		}

		void get_point()
		{
			MatchMain.get_single().get_match().get_bas(m_self.get_team()).play_fx(true);
			
			MatchMain.get_single().get_point(m_self.get_team());
			
			MatchMain.get_single().get_match().get_bas(m_self.get_team()).shake(true);
			
			// 灌篮成功
			MatchMain.get_single().get_match().get_board().add_point(m_self.get_team(), m_point);
			
			MatchMain.get_single().get_match().get_mpc_board().play_msg(m_self.get_id(),string.Format(NLocalizer.get_single().get_info(50020),m_point));
			
			MatchMain.get_single().get_match().get_board().play_info(m_self,string.Format(NLocalizer.get_single().get_info(50001),m_point));
			MatchEffecter.get_single().push_effect(new MeShake(0.3f));

			// 助攻
			if(m_assit_id!=-1)
			{
				// An id of -1 means no assist; an id with no matching player is skipped.
				var p = MatchMain.get_single().get_match().get_player(m_assit_id);
				if(p!=null)
				{
					MatchMain.get_single().get_match().get_mpc_board().play_msg(p.get_id(),string.Format(NLocalizer.get_single().get_info(50023),1));
				}
			}

			// 弹幕
			ViewerBarrageMgr.get_single().push_barrage(ViewerBarrageType.SLAM_SUC,m_self.get_name());
			
			// 音效
			SoundMgr.get_single().play_se(SeType.SLAM,0);
			
			// 进球亮
			MatchMain.get_single().get_match().get_bas(m_self.get_team()).set_point(m_point);
			
			// Undoes the -300 depth NapSlamHand sets for the same team value.
			if(m_self.get_team())
			{
				m_self.set_base_depth(0);
			}
		}
	}
}
