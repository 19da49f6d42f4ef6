using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply that carries one number; 1 means done (set super star, league begin).
    /// </summary>
    public class MessageData : NetMsg
    {
        public int data;
    }

    /// <summary>
    /// Reply without fields the caller reads (union PVE stage choice).
    /// </summary>
    public class MessageResult : NetMsg
    {
    }

    /// <summary>
    /// One broadcast line: sender name n, text m, and p (the sender's level).
    /// </summary>
    public class StreamData
    {
        public string n;
        public string m;
        public int p;
    }

    /// <summary>
    /// The team's talent settings: chosen talent type t and the learned talents by id.
    /// </summary>
    public class Settings
    {
        public int t;
        public Dictionary<int, TalentTag> MyTalents = new Dictionary<int, TalentTag>();

        public void AddTags(TalentTag tag)
        {
            if (tag != null)
            {
                MyTalents[tag.i] = tag;
            }
        }
    }
}
