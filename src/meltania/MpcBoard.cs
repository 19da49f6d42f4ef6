/*
 * Owns ten MatchPlayerCard objects for ids 1 to 10, with 1 to 5 on the left and 6 to 10 on the
 * right. It forwards fade, show, release, message, ball and update calls to them. show also slides
 * both column roots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	public class MpcBoard
	{
		private GameObject m_left_back;

		private GameObject m_right_back;

		private List<MatchPlayerCard> m_card_list = new List<MatchPlayerCard>();

		public MpcBoard(Dictionary<int, NPlayer> _list)
		{
			// _list must hold keys 1 through 10, because a missing key makes the dictionary
			// indexer throw KeyNotFoundException.
			for (int i = 1; i < 11; i++)
			{
				MatchPlayerCard matchPlayerCard = new MatchPlayerCard(i, _list[i]);
				this.m_card_list.Add(matchPlayerCard);
			}
			this.m_left_back = MatchMain.get_single().left_player_ui_root.gameObject;
			this.m_right_back = MatchMain.get_single().right_player_ui_root.gameObject;
		}

		public void fade_in()
		{
			foreach (MatchPlayerCard current in this.m_card_list)
			{
				current.fade_in();
			}
		}

		public void show(bool _s)
		{
			foreach (MatchPlayerCard current in this.m_card_list)
			{
				current.show(_s);
			}
			// Shown roots sit at x 0 and -90, hidden ones at -30 and -60. Each root shifts 30
			// units outward, on top of each card's own 100-unit move.
			if (_s)
			{
				iTween.MoveTo(this.m_left_back, iTween.Hash(new object[]
				{
					"position",
					new Vector3(0f, 0f, 0f),
					"time",
					0.6f,
					"islocal",
					true,
					"ignoretimescale",
					false
				}));
				iTween.MoveTo(this.m_right_back, iTween.Hash(new object[]
				{
					"position",
					new Vector3(-90f, 0f, 0f),
					"time",
					0.6f,
					"islocal",
					true,
					"ignoretimescale",
					false
				}));
			}
			else
			{
				iTween.MoveTo(this.m_left_back, iTween.Hash(new object[]
				{
					"position",
					new Vector3(-30f, 0f, 0f),
					"time",
					0.6f,
					"islocal",
					true,
					"ignoretimescale",
					false
				}));
				iTween.MoveTo(this.m_right_back, iTween.Hash(new object[]
				{
					"position",
					new Vector3(-60f, 0f, 0f),
					"time",
					0.6f,
					"islocal",
					true,
					"ignoretimescale",
					false
				}));
			}
		}

		public void release()
		{
			foreach (MatchPlayerCard current in this.m_card_list)
			{
				current.release();
			}
		}

		public void play_msg(int _id, string _msg)
		{
			// Ids are 1-based and map to index id-1, so an id outside 1 to 10 throws
			// ArgumentOutOfRangeException.
			this.m_card_list[_id - 1].play_msg(_msg);
		}

		public void showBallSprite(int _id, bool isTakingBall)
		{
			this.m_card_list[_id - 1].showBallSprite(isTakingBall);
		}

		/// <summary>
		/// The caller's elapsed seconds drive every card's message timer, so this must be called
		/// every frame for bubbles to progress.
		/// </summary>
		public void update(float _time)
		{
			foreach (MatchPlayerCard current in this.m_card_list)
			{
				current.update(_time);
			}
		}
	}
}
