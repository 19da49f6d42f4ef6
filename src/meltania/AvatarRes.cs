namespace meltania
{
    /// <summary>
    /// 组件类型
    /// </summary>
    public enum AvatarComType
    {
        /// <summary>
        /// BODY is 0, so a default-initialised component type means the body.
        /// </summary>
        BODY = 0,
        CLOTH,
        SHOE,
        HEAD,
        BALL
    }

    /// <summary>
    /// Avatar可站位面朝向，
    /// 与AvatarFace.csv对应
    /// </summary>
    public enum AvatarFace
    {
        /// <summary>
        /// Values 0 to 7 must match the rows in AvatarFace.csv. The order is not a plain rotation,
        /// so reordering breaks the mapping.
        /// </summary>
        LEFT_DOWN = 0,
        DOWN,
        RIGHT_DOWN,
        RIGHT,
        RIGHT_UP,
        UP,
        LEFT,
        LEFT_UP
    }
}// namespace meltania
