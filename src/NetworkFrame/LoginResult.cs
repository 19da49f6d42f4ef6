using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of login (10007) and of the platform access token (10901).
    /// </summary>
    public class LoginResult : NetMsg
    {
        public LoginResultInfo data;
    }

    public class LoginResultInfo
    {
        public string token;
        public int uid;
        public List<Servers> worldList;
        public List<Servers> gameUserList;
    }

    /// <summary>
    /// One world (game server) of the server list. worldList entries carry the server itself,
    /// gameUserList entries the player's teams on it (TeamNames by team id, wuid the last used).
    /// </summary>
    public class Servers
    {
        public int _id;
        public string n;
        /// <summary>
        /// Load: below 0 maintenance, 0 full, up to 0.5 busy, 1 and above new.
        /// </summary>
        public double w;
        public long wuid;
        public Dictionary<long, User> TeamNames = new Dictionary<long, User>();
        /// <summary>
        /// "main.res.serverres", e.g. "33.0.0".
        /// </summary>
        public string version;
        public int hotFixVersion;
        public int resHotFixVersion;
        public int checkListVersion;
        public List<int> sw;
        public List<int> close;
        public ServerHost game;
        /// <summary>
        /// Base URL of the resource downloads.
        /// </summary>
        public string resource;
    }

    public class ServerHost
    {
        public string h;
        public int p;
    }

    /// <summary>
    /// A team of the player: team id and name.
    /// </summary>
    public class User
    {
        public long _id;
        public string n;
    }
}
