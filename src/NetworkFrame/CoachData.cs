using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Static row of a coach: name n, description d.
    /// </summary>
    public class CoachData
    {
        public string n;
        public string d;
    }

    /// <summary>
    /// Static row of a coach level: the experience ex it needs.
    /// </summary>
    public class CoachInfo
    {
        public int ex;
    }

    public class CoachPlayResult
    {
        public List<AttEffect> e;
    }

    public class CoachPlay : NetMsg
    {
        public CoachPlayResult data;
    }
}
