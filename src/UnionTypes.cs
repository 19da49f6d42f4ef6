/// <summary>
/// Declares the union enums for application state, flag and logo appearance, and member item mode;
/// the appearance enums carry their data in attributes.
/// </summary>
public enum UnionApplyState
{
    NoApply,
    Applied,
    Cancelled,
    Approved,
    Denied,
}

public enum UnionFlagColorType
{
    /// <summary>
    /// Each ColorAttribute gives three float components in the 0 to 1 range; values start at 1, so
    /// 0 matches no named color.
    /// </summary>
    [ColorAttribute(0.6784314f, 0.101960786f, 0.101960786f)]
    FlagColor01 = 1,
    [ColorAttribute(0.9882353f, 0.6509804f, 0f)]
    FlagColor02 = 2,
    [ColorAttribute(0.31764707f, 0.7137255f, 0.16862746f)]
    FlagColor03 = 3,
    [ColorAttribute(1f, 1f, 1f)]
    FlagColor04 = 4,
    [ColorAttribute(0.0627451f, 0.59607846f, 0.6392157f)]
    FlagColor05 = 5,
    [ColorAttribute(0.05490196f, 0.42352942f, 0.7294118f)]
    FlagColor06 = 6,
    [ColorAttribute(0.6117647f, 0.2f, 0.6431373f)]
    FlagColor07 = 7,
}

/// <summary>
/// Numbered from 1, with one member each for logo, logo color, flag and flag color.
/// </summary>
public enum UnionFlagStyleType
{
    Logo = 1,
    LogoColor = 2,
    Flag = 3,
    FlagColor = 4,
}

public enum UnionFlagType
{
    /// <summary>
    /// The attached strings don't follow member numbers: Flag01 carries "flag02" and Flag03 carries
    /// "flag", and only from Flag06 on does the suffix match.
    /// </summary>
    [StringAttribute("flag02")]
    Flag01 = 1,
    [StringAttribute("flag05")]
    Flag02 = 2,
    [StringAttribute("flag")]
    Flag03 = 3,
    [StringAttribute("flag03")]
    Flag04 = 4,
    [StringAttribute("flag04")]
    Flag05 = 5,
    [StringAttribute("flag06")]
    Flag06 = 6,
    [StringAttribute("flag07")]
    Flag07 = 7,
    [StringAttribute("flag08")]
    Flag08 = 8,
    [StringAttribute("flag09")]
    Flag09 = 9,
}

public enum UnionLogoColorType
{
    /// <summary>
    /// Logo colors use the same three-float ColorAttribute layout; LogoColor04, like FlagColor04,
    /// is 1, 1, 1.
    /// </summary>
    [ColorAttribute(1f, 0.27058825f, 0.27058825f)]
    LogoColor01 = 1,
    [ColorAttribute(1f, 0.8f, 0f)]
    LogoColor02 = 2,
    [ColorAttribute(0.5529412f, 0.9882353f, 0.34509805f)]
    LogoColor03 = 3,
    [ColorAttribute(1f, 1f, 1f)]
    LogoColor04 = 4,
    [ColorAttribute(0.45490196f, 0.91764706f, 0.9647059f)]
    LogoColor05 = 5,
    [ColorAttribute(0.38431373f, 0.6901961f, 1f)]
    LogoColor06 = 6,
    [ColorAttribute(0.9882353f, 0.46666667f, 0.98039216f)]
    LogoColor07 = 7,
}

public enum UnionLogoType
{
    /// <summary>
    /// Each string is 40000 plus the member value, so Logo07 carries "40007" and Logo30 carries
    /// "40030".
    /// </summary>
    [StringAttribute("40001")]
    Logo01 = 1,
    [StringAttribute("40002")]
    Logo02 = 2,
    [StringAttribute("40003")]
    Logo03 = 3,
    [StringAttribute("40004")]
    Logo04 = 4,
    [StringAttribute("40005")]
    Logo05 = 5,
    [StringAttribute("40006")]
    Logo06 = 6,
    [StringAttribute("40007")]
    Logo07 = 7,
    [StringAttribute("40008")]
    Logo08 = 8,
    [StringAttribute("40009")]
    Logo09 = 9,
    [StringAttribute("40010")]
    Logo10 = 10,
    [StringAttribute("40011")]
    Logo11 = 11,
    [StringAttribute("40012")]
    Logo12 = 12,
    [StringAttribute("40013")]
    Logo13 = 13,
    [StringAttribute("40014")]
    Logo14 = 14,
    [StringAttribute("40015")]
    Logo15 = 15,
    [StringAttribute("40016")]
    Logo16 = 16,
    [StringAttribute("40017")]
    Logo17 = 17,
    [StringAttribute("40018")]
    Logo18 = 18,
    [StringAttribute("40019")]
    Logo19 = 19,
    [StringAttribute("40020")]
    Logo20 = 20,
    [StringAttribute("40021")]
    Logo21 = 21,
    [StringAttribute("40022")]
    Logo22 = 22,
    [StringAttribute("40023")]
    Logo23 = 23,
    [StringAttribute("40024")]
    Logo24 = 24,
    [StringAttribute("40025")]
    Logo25 = 25,
    [StringAttribute("40026")]
    Logo26 = 26,
    [StringAttribute("40027")]
    Logo27 = 27,
    [StringAttribute("40028")]
    Logo28 = 28,
    [StringAttribute("40029")]
    Logo29 = 29,
    [StringAttribute("40030")]
    Logo30 = 30,
}

/// <summary>
/// Implicit values: MEMBER is 0 and APPOVAL is 1.
/// </summary>
public enum UnionMemberItemMode
{
    MEMBER,
    APPOVAL,
}
