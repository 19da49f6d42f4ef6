using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Static row of a coach: its position _id, name n, description d.
    /// </summary>
    public class CoachData
    {
        public int _id;
        public string n;
        public string d;
    }

    /// <summary>
    /// Static row of a coach level: the experience ex it needs and its effects d (comma-separated
    /// lines).
    /// </summary>
    public class CoachInfo
    {
        public int ex;
        public string d;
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
