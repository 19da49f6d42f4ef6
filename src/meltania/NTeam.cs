using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// One side of the replay: name, logo id and level (from experience).
	/// </summary>
	public class NTeam
	{
		public string name;
		public int logo;
		public int level;

		public NTeam( MsgReplayTeam _team )
		{
			name = _team.n;
			logo = _team.i;
			level = GameCore.GameInfo.get_level_frome_exp( _team.ex );
		}

		public string get_name()
		{
			return name;
		}

		public int get_logo()
		{
			return logo;
		}
	}
}
