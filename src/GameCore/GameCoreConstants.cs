// The game's small enums and constant holders of the GameCore namespace that its screens read.
namespace GameCore
{
    /// <summary>
    /// The values GameInfo.GetFlagmentType returns.
    /// </summary>
    public static class ItemFlagmentType
    {
        public const int NONE = 0;
        public const int PLAYER_CARD = 1;
        public const int EQUIP = 2;
    }

    /// <summary>
    /// Index into a quality row's config list: the star count at which each of the card's three
    /// skills opens (StarUpgrader reads the same slots, 5, 7 and 9).
    /// </summary>
    public enum SkillOpenType
    {
        OpenStar = 5,
        CloseStarWaza = 7,
        UpperSkill = 9,
    }

    /// <summary>
    /// Stars between two levels of each skill once it is open. The quality rows carry their own
    /// steps (config 6, 8 and 10, used by StarUpgrader); the star panel uses these fixed ones.
    /// </summary>
    public enum SkillOpenInterval
    {
        OpenStar = 1,
        CloseStarWaza = 1,
        UpperSkill = 1,
    }

    /// <summary>
    /// Star count from which a card counts as silver-starred.
    /// </summary>
    public enum StarSystem
    {
        SILVER = 6,
    }

    /// <summary>
    /// Server yes/no flags such as PickLastResult.sw.
    /// </summary>
    public static class ReplyType
    {
        public const int REPLY_FALSE = 0;
        public const int REPLY_TRUE = 1;
    }

    /// <summary>
    /// Number of player attributes (the h list and the wash rows).
    /// </summary>
    public enum player_att_type
    {
        pa_max = 8,
    }
}
