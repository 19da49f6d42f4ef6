using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The super star card and its day: data is the card (talent points tf, fans fs, career
    /// ss_c), r the resets used, c the fights played today.
    /// </summary>
    public class SuperStar : NetMsg
    {
        public Card data;
        public int r;
        public int c;
    }

    /// <summary>
    /// A fan the super star won: key _id, name n, player pi, the owned card p (a Card's _id) the
    /// fans go to, fans fs.
    /// </summary>
    public class FansData
    {
        public string _id;
        public string n;
        public int pi;
        public int p;
        public int fs;
    }

    public class GetFansData : NetMsg
    {
        public List<FansData> data;
        public int claimed;
    }

    /// <summary>
    /// s: the keys of the fans whose reward was claimed.
    /// </summary>
    public class ClaimFansData : NetMsg
    {
        public List<string> s;
    }

    /// <summary>
    /// data: the talent points of each of the three paths.
    /// </summary>
    public class ApproachData : NetMsg
    {
        public List<int> data;
    }

    /// <summary>
    /// data is 1 when the talent point was added.
    /// </summary>
    public class UpgradeApproachData : NetMsg
    {
        public int data;
    }

    /// <summary>
    /// data is 1 when the super star was reset.
    /// </summary>
    public class ResetSuperStarData : NetMsg
    {
        public int data;
    }

    /// <summary>
    /// A super star fight: the fans it won (fans + fans1 + fans2) and its replay.
    /// </summary>
    public class SuperFightData : NetMsg
    {
        public int fans;
        public int fans1;
        public int fans2;
        public MsgReplay replay;
    }

    /// <summary>
    /// The friend who lent a player: id, name, level, invitations used today c.
    /// </summary>
    public class UInfo
    {
        public long _id;
        public string n;
        public int lv;
        public int c;
    }

    public class SuperTeam : NetMsg
    {
        public List<Super> data;
    }

    public class TeamMate : NetMsg
    {
        public List<Super> data;
    }

    public class InventionSuper : NetMsg
    {
        public Super data;
    }

    /// <summary>
    /// Static row of the super star resets: the bonus buff it gives and its cost.
    /// </summary>
    public class SuperInfo
    {
        public int buff;
        public int cost;
    }
}
