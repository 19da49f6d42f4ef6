/*
 * Builds the two teams from the replay's first two team entries, tallies the text report into ten
 * per-player slots, then sums slots 0 to 4 into the red totals and 5 to 9 into the blue totals.
 * Scores come only from made shots and dunks, so a missing or empty report leaves everything at
 * zero.
 */
using System.Collections.Generic;
using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// The two teams and the final statistics of a replay. The whole report is counted when the
	/// match is built, so the result pages get final numbers even when the match is skipped.
	/// player_info holds player ids 1 to 10 at 0 to 9 (red 0 to 4, blue 5 to 9).
	/// </summary>
	public class MatchInitInfo
	{
		public NTeam red_team;
		public NTeam blue_team;

		public int red_score;
		public int blue_score;

		/// <summary>
		/// True when the red side won.
		/// </summary>
		public bool win;

		public TeamResultInfo red_team_info = new TeamResultInfo();
		public TeamResultInfo blue_team_info = new TeamResultInfo();

		public List<TeamResultInfo> player_info = new List<TeamResultInfo>();

		public MatchInitInfo( MsgReplay _replay )
		{
			red_team = new NTeam( _replay.teams[0] );
			blue_team = new NTeam( _replay.teams[1] );

			// The slots exist before counting so count_action can index by id minus one.
			for( int i = 0; i < 10; ++i )
			{
				player_info.Add( new TeamResultInfo() );
			}

			if( _replay.fighting != null && !string.IsNullOrEmpty( _replay.fighting.report ) )
			{
				count( _replay.fighting.report );
			}

			for( int i = 0; i < 5; ++i )
			{
				add_to( red_team_info, player_info[i] );
				add_to( blue_team_info, player_info[i + 5] );
			}

			win = red_score > blue_score;
		}

		private void count( string _report )
		{
			// Lines split on newline, entries on ';', fields on '|'; field 0 is the player id and
			// field 2 is "type:args".
			foreach( string _line in _report.Split( new char[]{'\n'} ) )
			{
				// The optional header line starts with 'v'.
				if( _line.Length == 0 || _line[0] == 'v' )
				{
					continue;
				}
				foreach( string _entry in _line.Split( new char[]{';'} ) )
				{
					string[] _e = _entry.Split( new char[]{'|'} );
					// Entries with fewer than three fields, ids 0 and 11, and any id outside 1 to
					// 10 are skipped.
					if( _e.Length < 3 || _e[0] == "0" || _e[0] == "11" )
					{
						continue;
					}
					int _id;
					if( !int.TryParse( _e[0], out _id ) || _id < 1 || _id > 10 )
					{
						continue;
					}
					string[] _dt = _e[2].Split( new char[]{':'} );
					int _type;
					if( !int.TryParse( _dt[0], out _type ) )
					{
						continue;
					}
					count_action( _id, (NActionType)_type, NAction.parse_args( _dt.Length > 1 ? _dt[1] : string.Empty ) );
				}
			}
		}

		private void count_action( int _id, NActionType _type, int[] _args )
		{
			TeamResultInfo _p = player_info[_id - 1];
			switch( _type )
			{
				case NActionType.SHOT:
					{
						// The point value defaults to 2 and the assist id to -1. For example, args
						// 3,1,4 add a made three, 3 points to the shooter's side, and an assist to
						// player 4.
						int _point = NAction.get_arg( _args, 0, 2 );
						bool _hit = NAction.get_arg( _args, 1, 0 ) == 1;
						// Any point value other than 3 counts as a two-point attempt but still
						// scores its own value.
						if( _point == 3 )
						{
							_p.threePointShot++;
							if( _hit ) _p.threePointShotSucc++;
						}
						else
						{
							_p.twoPointShot++;
							if( _hit ) _p.twoPointShotSucc++;
						}
						if( _hit )
						{
							add_score( _id, _point, NAction.get_arg( _args, 2, -1 ) );
						}
					}
					break;
				case NActionType.SLAM_DUNK:
					_p.twoPointShot++;
					_p.twoPointShotSucc++;
					// A dunk is always a made two-point attempt; its score comes from arg 0,
					// default 2.
					add_score( _id, NAction.get_arg( _args, 0, 2 ), NAction.get_arg( _args, 1, -1 ) );
					break;
				case NActionType.REBOUND:
					// A missing flag defaults to 1, so a bare rebound counts as won.
					if( NAction.get_arg( _args, 0, 1 ) == 1 ) _p.reboundSucc++;
					break;
				case NActionType.STEAL:
					if( NAction.get_arg( _args, 1, 1 ) == 1 ) _p.stealSucc++;
					break;
				case NActionType.BLOCK:
					if( NAction.get_arg( _args, 1, 1 ) == 1 ) _p.blockSucc++;
					break;
			}
		}

		private void add_score( int _id, int _point, int _assist_id )
		{
			// Ids 1 to 5 score for red, 6 to 10 for blue.
			if( _id <= 5 )
			{
				red_score += _point;
			}
			else
			{
				blue_score += _point;
			}
			// The default -1 and any other out-of-range assist id are ignored.
			if( _assist_id >= 1 && _assist_id <= 10 )
			{
				player_info[_assist_id - 1].assist++;
			}
		}

		private static void add_to( TeamResultInfo _sum, TeamResultInfo _p )
		{
			_sum.twoPointShot += _p.twoPointShot;
			_sum.twoPointShotSucc += _p.twoPointShotSucc;
			_sum.threePointShot += _p.threePointShot;
			_sum.threePointShotSucc += _p.threePointShotSucc;
			_sum.reboundSucc += _p.reboundSucc;
			_sum.assist += _p.assist;
			_sum.stealSucc += _p.stealSucc;
			_sum.blockSucc += _p.blockSucc;
		}
	}
}
