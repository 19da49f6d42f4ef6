/// <summary>
/// GameCore.Utility under its global name, for the files that use it without the namespace.
/// </summary>
public class Utility : GameCore.Utility
{
    private Utility()
    {
    }
}
