// Stand-in for the Mobage SDK's small types: region enum, error, manager, button helpers and the editor sign-in fields.
using UnityEngine;

public enum MBG_REGION
{
    MBG_REGION_US,
    MBG_REGION_TW,
    MBG_REGION_CN
}

public class MobageError
{
    public string description;
}

// MobageLogin keeps one in a public field; it calls nothing on it.
public class MobageManager
{
}

public class MobageBtnController : MonoBehaviour
{
    // Set after a payment or a dashboard close to ask the platform button to refresh.
    public static bool updateNow = false;
}

public class MobageBalanceButton
{
    // No balance button is shown here, so there is nothing to dismiss.
    public static void DismissWithFrame()
    {
    }
}

// The user name and password that the editor build of the SDK signs in with (set by LoginPage).
public class SDKForIDEEditor
{
    public static string MobageUserName = string.Empty;
    public static string MobagePassword = string.Empty;
}
