using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of create team (10003): the new team, the session token and the account id.
    /// </summary>
    public class LoginInfo : NetMsg
    {
        public LoginInfoData data;
    }

    public class LoginInfoData
    {
        public List<User> u;
        public string token;
        public int uid;
    }
}
