/*
 * Message shapes for two responses. MsgActiveInfoRoot and MsgAchieveRoot extend NetMsg, and each
 * carries one data object holding a list of line entries plus an int list l.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgActiveInfo
    {
        public int	d;
        public int c;
        public List<MsgActiveLine> i;
        public List<int> l;
    }

    public class MsgActiveLine
    {
        public int i;
        public int c;
    }

    public class MsgAchieveLine
    {
        public int i;
        public int a;		
    }

    public class MsgAchieveInfo
    {
        public List<MsgAchieveLine> i;
        public List<int> l;
    }

    public class MsgAchieveRoot: NetMsg
    {
        public MsgAchieveInfo data;
    }

    public class MsgActiveInfoRoot: NetMsg
    {
        public MsgActiveInfo data;
    }
}
