using UnityEngine;

/// <summary>
/// Build switches, kept in PlayerPrefs under their own names (1 = on) so that a build or a test can
/// set them. Unset, each has the value of a plain US release: account login on LoginPage, no
/// closed beta, no debug, no Google Play Games, in-app purchase available.
/// </summary>
public class PrefsConfig : Single<PrefsConfig>
{
    public bool QUICK_LOGIN
    {
        get { return Get("QUICK_LOGIN", false); }
        set { Set("QUICK_LOGIN", value); }
    }

    public bool CBT
    {
        get { return Get("CBT", false); }
        set { Set("CBT", value); }
    }

    public bool CBT_LIVE
    {
        get { return Get("CBT_LIVE", false); }
        set { Set("CBT_LIVE", value); }
    }

    public bool DEBUG
    {
        get { return Get("DEBUG", false); }
        set { Set("DEBUG", value); }
    }

    public bool LOGIN_GPG
    {
        get { return Get("LOGIN_GPG", false); }
        set { Set("LOGIN_GPG", value); }
    }

    public bool IAP_IAB_Purchase
    {
        get { return Get("IAP_IAB_Purchase", true); }
        set { Set("IAP_IAB_Purchase", value); }
    }

    private static bool Get(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void Set(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
