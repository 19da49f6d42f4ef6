/// <summary>
/// Text by key through the localizer.
/// </summary>
public static class I18N
{
    public static string Get(string key)
    {
        return NLocalizer.get_single().get_info(key);
    }
}
