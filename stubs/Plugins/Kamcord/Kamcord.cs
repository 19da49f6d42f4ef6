// Stand-in for the Kamcord gameplay recording plug-in: it records nothing and logs what it is asked.
using UnityEngine;

/// <summary>
/// Keeps one static flag that StartRecording sets and StopRecording clears, and IsRecording reports
/// only that flag; IsEnabled answers true on any device, and the setters only log their arguments.
/// </summary>
public static class Kamcord
{
    private static bool mRecording = false;

    public static bool IsEnabled()
    {
        return true;
    }

    public static bool IsRecording()
    {
        return mRecording;
    }

    public static void StartRecording()
    {
        Debug.Log("Kamcord stand-in: start recording");
        mRecording = true;
    }

    public static void StopRecording()
    {
        Debug.Log("Kamcord stand-in: stop recording");
        mRecording = false;
    }

    public static void ShowView()
    {
        Debug.Log("Kamcord stand-in: show view");
    }

    public static void SetMaxFreeDiskSpacePercentageUsage(double percentage)
    {
        Debug.Log("Kamcord stand-in: max free disk space usage " + percentage);
    }

    public static void SetVideoFPS(int fps)
    {
        Debug.Log("Kamcord stand-in: video fps " + fps);
    }

    public static void SetTwitterDescription(string description)
    {
        Debug.Log("Kamcord stand-in: Twitter description " + description);
    }

    public static void SetDefaultTweet(string tweet)
    {
        Debug.Log("Kamcord stand-in: default tweet " + tweet);
    }

    public static void SetYouTubeSettings(string title, string description)
    {
        Debug.Log("Kamcord stand-in: YouTube title " + title + ", description " + description);
    }

    public static void SetDefaultEmailSubjectAndBody(string subject, string body)
    {
        Debug.Log("Kamcord stand-in: email subject " + subject + ", body " + body);
    }

    public static void SetFacebookDescription(string description)
    {
        Debug.Log("Kamcord stand-in: Facebook description " + description);
    }

    public static void SetFacebookSettings(string appId, string appName, string description)
    {
        Debug.Log("Kamcord stand-in: Facebook app " + appId + " (" + appName + "), description " + description);
    }

    public static void SetDefaultTitle(string title)
    {
        Debug.Log("Kamcord stand-in: default title " + title);
    }

    public static void SetVideoTitle(string title)
    {
        Debug.Log("Kamcord stand-in: video title " + title);
    }
}
