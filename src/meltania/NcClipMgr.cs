/*
 * Plays back a whole match from text. parse splits the message into one line per round; begin
 * starts a 0.1 s delay, after which the first round is built with a reset; update advances the
 * current NcClip and acts on its event once it ends. Normal rounds step to the next line
 * automatically unless step mode is on. Quarter and overtime events clear the clip, wait 2 s, then
 * step with a reset. A round clock, capped at 0.25 s per normal round, feeds the match board and
 * get_delta_time.
 */
using System;
using UnityEngine;

namespace meltania
{
	public class NcClipMgr
	{
		private const int mc_min_lenght = 3;
		private const float mc_delay_time = 0.1f;
		
		public const float mc_round_time = 0.25f;

		private const float mc_pause_time = 2;
		
		/// <summary>
		/// m_index counts every line played; m_rel_index counts only NORMAL rounds and drives the
		/// clock cap.
		/// </summary>
		private int m_index = -1;
		
		private int m_rel_index = -1;
		
		private bool m_step_mode;
		
		private string[] m_raw_list;
		
		/// <summary>
		/// Normal-round count where the clock restarts; set after an overtime event so overtime
		/// time counts from 0.
		/// </summary>
		private int m_bindex=0;
		
		private float m_begin_tick;
		
		private NcClip m_current_clip;
		
		private MatchBoard m_mb;
		
		//--------------------------------
		
		private float m_current_round_time;
		
		private float m_round_delta_time;
		
		private float m_pause_tick;
		
		private int m_half_num = 360;
		private int m_exten_num = 120;
		
		public NcClipMgr(MatchBoard _mb)
		{
			m_mb = _mb;
		}
		
		public void parse(string _msg)
		{
			// An optional first line starting with 'v' holds comma-separated key:value settings
			// and is removed before rounds are split; the message needs a newline, since Substring
			// throws when IndexOf returns -1.
			int boardIdx = _msg.IndexOf('\n');

			string boardInfo = _msg.Substring(0, boardIdx);

			if (boardInfo [0] == 'v') {
				string[] boards = boardInfo.Split(new char[]{','});
				foreach (string board in boards) {
					string[] infos = board.Split(new char[]{':'});
							
					if (infos[0] == "v") continue;
					
					if (infos[0] == "halfHeartBeatNumber") {
						m_half_num = int.Parse (infos [1]);
					} else if (infos[0] == "overTimeHeartBeatNumber") {
						m_exten_num = int.Parse (infos [1]);
					}		
				}
				_msg = _msg.Substring(boardIdx + 1, _msg.Length - boardIdx - 1);
			}
			
			// 每一小节的描述解析
			m_raw_list = _msg.Split(new char[]{'\n'});
		}
		
		public void begin()
		{
			// Until begin is called m_begin_tick is 0 and no clip exists, so update only runs the
			// pause countdown.
			m_begin_tick = mc_delay_time;
		}

		public void switch_step_mode()
		{
			m_step_mode = !m_step_mode;
		}

		public void switch_step_mode(bool _s)
		{
			m_step_mode = _s;
		}
		
		private void real_begin()
		{
			m_mb.set_time_info(m_half_num,m_exten_num);
			
			m_index = m_rel_index =0;
			m_current_clip = new NcClip(m_raw_list[m_index]);
			m_current_clip.begin(true);
		}
		
		public void update(float _time)
		{
			if(m_begin_tick>0)
			{
				m_begin_tick -= _time;
				if(m_begin_tick<=0)
				{
					m_begin_tick = -1;
					// Returns on the frame real_begin runs, so the first round starts updating on
					// the next frame.
					real_begin();
				}
				return;
			}

			if(m_pause_tick>0)
			{
				m_pause_tick -= _time;
				if(m_pause_tick<=0)
				{
					m_pause_tick = -1;
					// Resuming after a break steps with a reset, even in step mode.
					step(true);
				}
			}
			
			if(m_current_clip!=null)
			{
				if(m_current_clip.update(_time))
				{
					NcGameEvent e = m_current_clip.get_event();
					
					m_mb.set_match_event(e);

					switch(e)
					{
						case NcGameEvent.SECOND_QUARTER:
						case NcGameEvent.THIRD_QUARTER:
						case NcGameEvent.FOURTH_QUARTER:
							m_current_clip = null;
							m_pause_tick = mc_pause_time;
							
							MatchMain.get_single().get_match().get_ball().free();
							if(!GameCore.GameInfo.fast_mode)
							{
								if(e==NcGameEvent.SECOND_QUARTER)
								{
									ScreenTiper.get_single().play(ScreenTiper.TipType.SECOND_QUARTER, true);
								}
								else if( e== NcGameEvent.THIRD_QUARTER)
								{
									ScreenTiper.get_single().play(ScreenTiper.TipType.THIRD_QUARTER, true);
								}
								else if( e== NcGameEvent.FOURTH_QUARTER)
								{
									ScreenTiper.get_single().play(ScreenTiper.TipType.FOURTH_QUARTER, true);
								}
							}
							
							// 画面静止，喇叭声.
							SoundMgr.get_single().play_se(SeType.GAME_BEE, 0);
							
							// 清空所有数据.
							MatchMain.get_single().get_match().clear_buffer(true);
							break;
						case NcGameEvent.EXTEND:
							m_current_round_time = 0;
							m_round_delta_time = 0;
							m_bindex = m_rel_index + 1;
							m_current_clip = null;
							m_pause_tick = mc_pause_time;
							
							MatchMain.get_single().get_match().get_ball().free();
							if(!GameCore.GameInfo.fast_mode)
							{
								ScreenTiper.get_single().play(ScreenTiper.TipType.EXTEN, true);
							}
							// 画面静止，喇叭声.
							SoundMgr.get_single().play_se(SeType.GAME_BEE, 0);

							// 清空所有数据.
							MatchMain.get_single().get_match().clear_buffer(true);
							break;
						case NcGameEvent.NORMAL:
						default:
							// Steps only while index Length-2 is not yet reached: that line is the
							// last played and the final line never is. With 10 lines, indexes 0 to
							// 8 play.
							if(m_index < m_raw_list.Length-2)
							{
								m_current_clip = null;

								if(!m_step_mode)
								{
									step();
								}
							}
							else
							{
								MatchMain.get_single().set_game_over();
								m_current_clip = null;
								return;
							}
							break;
					}
				}
				
				// The clock advances by frame time but is capped at (m_rel_index + 1 - m_bindex) *
				// 0.25; e.g. round 3 with m_bindex 0 caps at 1.0 s. m_round_delta_time ends as how
				// far the clock actually moved this frame.
				m_round_delta_time = m_current_round_time;
				m_current_round_time += _time;
				
				if(m_current_round_time >= (m_rel_index + 1 - m_bindex) * mc_round_time)
				{
					m_current_round_time = (m_rel_index + 1 - m_bindex) * mc_round_time;
				}
				
				m_mb.update_time(m_current_round_time);
				
				m_round_delta_time = m_current_round_time-m_round_delta_time;
			}
		}
		
		public void release()
		{
			m_index = -1;
			m_rel_index = -1;
		}
		
		public void step(bool _reset = false)
		{
			// Does nothing while a clip is still playing.
			if(m_current_clip==null)
			{
				m_index++;
				m_current_clip = new NcClip(m_raw_list[m_index]);
				
				if(m_current_clip.get_event() == NcGameEvent.NORMAL)
				{
					// Quarter and overtime lines do not count toward the round clock.
					m_rel_index++;
				}
				
				m_current_clip.begin(_reset);
				
				MatchMain.get_single().get_match().turn_step();
			}
		}
		
		public float get_delta_time()
		{
			return m_round_delta_time;
		}
	}
}
