// team_skill_type row (see NetworkFrame.TeamSkillTypeList): one team skill and its state on screen.
/// <summary>
/// _id is the skill, lv the team level that unlocks it and a the price multiplier of each level
/// step. cur_lv (the level reached, -1 while locked) and _id1 (the skill whose level rows are
/// shown, _id unless a swap applies) are set by the pages, on the shared table rows.
/// </summary>
public class SkillLevel
{
    public int _id { get; set; }
    public int lv { get; set; }
    public int a { get; set; }
    public int cur_lv { get; set; }
    public int _id1 { get; set; }
}
