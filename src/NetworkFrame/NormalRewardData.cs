namespace NetworkFrame
{
    /// <summary>
    /// A tower level reward; nothing reads its fields yet.
    /// </summary>
    public class NormalRewardData
    {
    }
}
