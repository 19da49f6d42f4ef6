namespace NetworkFrame
{
    /// <summary>
    /// The skill i at level lv that a team brought to a match position.
    /// </summary>
    public class MsgMatchPosSkill
    {
        public int i;
        public int lv;
    }
}
