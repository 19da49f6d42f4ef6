// Stand-in for the Mobage SDK's sign-in, authorisation and menu bar calls: sign-in answers as the test account.
using System;
using UnityEngine;

public static class MobagePlatform
{
    // Answers on a later frame: loginComplete(test account id). The other listeners are never
    // called (no sign-in UI here).
    public static void addLoginListener(Action<string> loginComplete, Action loginRequired, Action loginCancel,
        Action<MobageError> loginError)
    {
        string mobageId = SdkTestAccount.Id;
        Debug.Log("Mobage stand-in: login as test account " + mobageId);
        SdkCallbackRunner.Post(delegate()
        {
            if (loginComplete != null)
            {
                loginComplete(mobageId);
            }
        });
    }

    // The dashboard is never shown, so it is never dismissed.
    public static void addDashBoardListener(Action onDismiss)
    {
    }
}

public static class MobageAuth
{
    // The test account authorises the game server's temporary token on a later frame: onSuccess
    // gets the verifier (the test account id). An empty token answers onError.
    public static void authorizeToken(string tempToken, Action<string> onSuccess, Action<MobageError> onError)
    {
        Debug.Log("Mobage stand-in: authorize temporary token " + tempToken);
        if (string.IsNullOrEmpty(tempToken))
        {
            MobageError error = new MobageError();
            error.description = "No temporary token to authorize.";
            SdkCallbackRunner.Post(delegate()
            {
                if (onError != null)
                {
                    onError(error);
                }
            });
            return;
        }
        string verifier = SdkTestAccount.Id;
        SdkCallbackRunner.Post(delegate()
        {
            if (onSuccess != null)
            {
                onSuccess(verifier);
            }
        });
    }
}

public static class MobageCNService
{
    // "TRUE" or "FALSE".
    public static void setMenubarVisibility(string visible)
    {
        Debug.Log("Mobage stand-in: menu bar visible " + visible);
    }

    public static void setMenubarPosition(string position)
    {
        Debug.Log("Mobage stand-in: menu bar position " + position);
    }
}
