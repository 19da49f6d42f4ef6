// The game's small enums and constant holders of the meltania namespace that its screens read.
namespace meltania
{
    /// <summary>
    /// Friend page tabs (SwitchView index).
    /// </summary>
    public enum INDEX_TAG
    {
        ROOT = 0,
        APPLY = 1,
        INVENTION = 2,
    }

    /// <summary>
    /// Feature ids of the feature table passed straight to RightsMgr.HasRight.
    /// </summary>
    public static class R
    {
        public const int Instructor = 13;
    }
}
