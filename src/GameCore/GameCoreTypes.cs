/*
 * Shared game enumerations, parameterless callback delegates and a process interface. Several
 * enums declare alias members that share a value with an earlier member, so two names map to one
 * number. Some value sets have gaps or are declared out of numeric order.
 */
namespace GameCore
{
    /// <summary>
    /// Ids start at 30001, and 30027, 30028 and 30031 to 30092 are absent. Each Begin/End pair
    /// brackets a block of ids: 30201 to 30500 spans 300 values, as does 30501 to 30800.
    /// </summary>
    public enum BankAttType
    {
        None = 0,
        Manager_Exp = 30001,
        Team_Exp = 30002,
        Game_Coin = 30003,
        Money_Coin = 30004,
        Energy = 30005,
        Xunlian_Point = 30006,
        Sprite = 30007,
        Friend_Point = 30008,
        Renpin_Point = 30009,
        Kudos = 30010,
        Pata_Coin = 30011,
        Zhufu_Stone = 30012,
        Soel_Stone = 30013,
        Qiupiao = 30014,
        Laba = 30015,
        TianFu_Point = 30016,
        Fragment_Orange = 30017,
        Fragment_Red = 30018,
        Biji = 30019,
        AdBiji = 30020,
        Fragment_Gold = 30021,
        MD_Tick1 = 30022,
        MD_Tick2 = 30023,
        Baohu_Stone = 30024,
        HongBaoShi_Stone = 30025,
        Julebu_Gx = 30026,
        QiangHuaStone = 30029,
        JinJieStone = 30030,
        Pro_Train_Token = 30093,
        Ladder_Point = 30094,
        LeagueA_Reward_Small = 30095,
        LeagueA_Reward_Big = 30096,
        LeagueA_Reward = 30097,
        LeagueS_Reward = 30098,
        Julebu_Jy = 30099,
        Fragment_Card_Begin = 30201,
        Fragment_Card_End = 30500,
        Fragment_Equip_Begin = 30501,
        Fragment_Equip_End = 30800,
    }

    public delegate void DataLoaded();

    /// <summary>
    /// RELEASE is an alias of DM_Release, so both names equal 1.
    /// </summary>
    public enum DevelopMode
    {
        DM_Default = -1,
        DM_Develop = 0,
        DM_Release = 1,
        RELEASE = DM_Release,
    }

    /// <summary>
    /// ET_ALL shares the value 0 with ET_EQUIP, so ToString on that value may print either name.
    /// </summary>
    public enum EQUIP_TYPE
    {
        ET_EQUIP = 0,
        ET_HEADDRESS = 1,
        ET_BALLCLOTH = 2,
        ET_SHOES = 3,
        ET_MEDAL = 4,
        ET_TATTO = 5,
        ET_RING = 6,
        ET_BIZHANG = 7,
        ET_LOGO = 8,
        ET_SPIRIT = 9,
        ET_ALL = ET_EQUIP,
    }

    public enum FESTIVAL
    {
        NORMAL = 0,
        NEWYEAR = 1,
        CHRISTMAS = 2,
    }

    public enum FIELD_TYPE
    {
        NORMAL = 0,
        ALL_STAR = 1,
        TRAIN = 2,
        SKY = 3,
        FT_ELITE = 4,
        FT_LEGEND = 5,
    }

    /// <summary>
    /// Declares start, update and end steps plus a finished query; the implementing class supplies
    /// each step's behavior.
    /// </summary>
    public interface IProcess
    {
        void Start();
        void Update();
        void End();
        bool IsFinished();
    }

    public enum LayoutPosition
    {
        LayoutPosition_PG = 0,
        LayoutPosition_SG = 1,
        LayoutPosition_SF = 2,
        LayoutPosition_PF = 3,
        LayoutPosition_C = 4,
        /// <summary>
        /// These short names alias the prefixed members, so PG and LayoutPosition_PG are the same
        /// value 0.
        /// </summary>
        PG = LayoutPosition_PG, SG = LayoutPosition_SG, SF = LayoutPosition_SF, PF = LayoutPosition_PF, C = LayoutPosition_C,
    }

    /// <summary>
    /// Values are not contiguous, and Local_US (4) is listed after larger values. No member is 0,
    /// so default(Local) matches no named member.
    /// </summary>
    public enum Local
    {
        Local_CN = 2,
        Local_TW = 3,
        Local_KR = 5,
        Local_JP = 6,
        Local_US = 4,
    }

    public delegate void NewStaticDataFinish();

    public enum PLATFORM
    {
        IOS = 0,
        ANDROID = 1,
        WP = 2,
        WINDOWS = 3,
        MAC = 4,
    }

    public enum REPLAY_TYPE
    {
        PVE = 0,
        FRIEND = 1,
        EVENT = 2,
        LADDER = 3,
        LEAGUE = 4,
        BET = 5,
        PATA = 6,
        GOLDCUP = 7,
        LEGEND = 8,
        BOSS = 9,
        EastWest = 10,
        WORLD_LEAGUE = 11,
        LEAGUE_REPLAY = 12,
        UNION = 13,
        UNION_TOUR = 14,
        UNION_PVP = 15,
        LADDER_BOSS = 16,
        SUPER_STAR = 17,
        TOUR = 18,
        TOUR_BOSS = 19,
        /// <summary>
        /// NORMAL is an alias of PVE, value 0.
        /// </summary>
        NORMAL = PVE,
    }

    /// <summary>
    /// Values are grouped by tens per category, with unused numbers between groups.
    /// </summary>
    public enum StaticDataType
    {
        Null = 0,
        Player0 = 10,
        Player1 = 11,
        TeamLogo = 13,
        Skill = 15,
        SpecialEffect = 16,
        PlayerAnimation = 17,
        BackgroundMusic = 21,
        AudioEffect = 22,
        Item0 = 30,
        Item1 = 31,
        Equip0 = 32,
        Equip1 = 33,
        Equip2 = 34,
        Equip3 = 35,
        ItemPack0 = 36,
        ItemPack1 = 37,
        ItemPack2 = 38,
        ItemPack3 = 39,
        /// <summary>
        /// ItemPackageStart and ItemPackageEnd alias ItemPack0 and ItemPack3, so an inclusive range
        /// check from 36 to 39 covers all four packs.
        /// </summary>
        ItemPackageStart = ItemPack0,
        ItemPackageEnd = ItemPack3,
        PVE0 = 40,
        PVE1 = 41,
        Card0 = 50,
        Card1 = 51,
        Card2 = 52,
        BiZhang = 60,
    }

    public delegate void TimerCallback();
}
