using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Server notice carried in the "ev" list of any reply, handled by EventMgr.Do.
    /// </summary>
    public class EventUnit
    {
        public int id;
        public List<MsgAchieveLine> i;
    }
}
