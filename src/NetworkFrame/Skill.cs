using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A card skill: skill id i at level lv.
    /// </summary>
    [System.Serializable]
    public class Skill
    {
        public int i;
        public int lv;
    }
}
