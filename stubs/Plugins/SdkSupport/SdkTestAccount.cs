// Stand-in support for the sign-in SDK stand-ins (KNPlatform, Mobage): the test account that every sign-in answers with.
using System;

public static class SdkTestAccount
{
    public const string DefaultId = "test_user";
    public const string DefaultName = "Test User";

    // Environment GAME_TEST_ACCOUNT, else DefaultId.
    public static string Id
    {
        get { return Setting("GAME_TEST_ACCOUNT", DefaultId); }
    }

    // Environment GAME_TEST_ACCOUNT_NAME, else DefaultName.
    public static string Name
    {
        get { return Setting("GAME_TEST_ACCOUNT_NAME", DefaultName); }
    }

    private static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        if (string.IsNullOrEmpty(value))
        {
            return fallback;
        }
        return value;
    }
}
