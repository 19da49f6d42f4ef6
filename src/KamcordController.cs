using UnityEngine;


/// <summary>
/// This class handles all of the Kamcord controls.
/// </summary>
public class KamcordController : MonoBehaviour
{
    private float time = 0;
    /// <summary>
    /// The Facebook App ID.
    /// </summary>
    public string FacebookAppID = "YOUR_FACEBOOK_APP_ID";
    private string pointString = string.Empty;

    /// <summary>
    /// This boolean is used to display the recording status.
    /// </summary>
    public bool DisplayRecordingStatus = false;

    /// <summary>
    /// This boolean indicates if the current match has been recorded
    /// </summary>
    public bool IsMatchRecorded = false;
    public bool HasSetup = false;

    public static KamcordController Instance = null;
    void Wake()
    {
        // Unity never calls a method named Wake, so Instance is set only in Start.
        Instance = this;
    }
    /// <summary>
    /// Start is called after Awake.
    /// </summary>
    void Start()
    {
        Instance = this;
    }
    
    /// <summary>
    /// This method is used to set up Kamcord.
    /// </summary>
    public void SetUp()
    {
        // HasSetup makes this run only once, even if it is called again.
        if (HasSetup) return;
        HasSetup = true;
        string twitterDescription = NLocalizer.get_single().get_info(9010008);
        string defaultTwitter = NLocalizer.get_single().get_info(9010009);

        string youTubeTitle = NLocalizer.get_single().get_info(9010010);
        string youTubeDescription = NLocalizer.get_single().get_info(9010011);

        // The Facebook app id and name come from localized strings, not from the FacebookAppID
        // field.
        string faceBookAppID = NLocalizer.get_single().get_info(9010012);
        string faceBookAppName = NLocalizer.get_single().get_info(9010013);
        string facebookDesctiption = NLocalizer.get_single().get_info(9010014);

        string defaultEmailSubject = NLocalizer.get_single().get_info(9010015);
        string defaultEmailBody = NLocalizer.get_single().get_info(9010016);

        string defaultTitle = NLocalizer.get_single().get_info(9010017);
        string videoTitle = NLocalizer.get_single().get_info(9010018);


        // You may call this method after initializing Kamcord to limit Kamcord's disk space usage.
        Kamcord.SetMaxFreeDiskSpacePercentageUsage(0.9);
        // This method sets the frame rate (in fps) we should record at.
        Kamcord.SetVideoFPS(30);
        
        Kamcord.SetTwitterDescription(twitterDescription);

        // This method sets the default tweet.
        Kamcord.SetDefaultTweet(defaultTwitter);
        // You may set the title and description per video. The title will be
        // the title of the final video on YouTube.

        Kamcord.SetYouTubeSettings(youTubeTitle, youTubeDescription);

        // This method sets the default subject and body for an email. An email
        // composer interface will open and deliver the email.
        Kamcord.SetDefaultEmailSubjectAndBody(defaultEmailSubject, defaultEmailBody);

        // You may set the desired facebook app ID and name before sharing on Facebook.

        Kamcord.SetFacebookDescription(facebookDesctiption);

        Kamcord.SetFacebookSettings(faceBookAppID, faceBookAppName, facebookDesctiption); 
        Kamcord.SetDefaultTitle(defaultTitle);

        Kamcord.SetVideoTitle(videoTitle);
    }

    private void Update()
    {
    }

    private void OnGUI()
    {
        
    }

    /// <summary>
    /// This method is used to stop a running recording.
    /// </summary>
    public void Reset()
    {
        if (Kamcord.IsEnabled() && Kamcord.IsRecording())
            Kamcord.StopRecording();
    }

    public void StartRecording()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, string.Empty, NLocalizer.get_single().get_info(9010002), OnConfirm);
    }

    /// <summary>
    /// This method is used to stop recording.
    /// </summary>
    public void StopRecording()
    {
        DisplayRecordingStatus = false;
    }

    private void OnRecord(string selection)
    {
        switch (selection)
        {
            case "confirm":
                Destroy(MatchMain.get_single().gameObject);
                UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, false);


                // The StartRecording call is guarded so an active recording is not started a
                // second time.
                if (Kamcord.IsEnabled() && !Kamcord.IsRecording())
                {
                    Kamcord.StartRecording();
                }
                break;
            case "cancel":
                
                break;
            default:
                break;
        }
    }
    private void OnConfirm(string selection)
    {
        switch (selection)
        {
            case "confirm":
                DisplayRecordingStatus = true;
                // The match object is looked up by its instance name, so the lookup fails if the
                // prefab name changes.
                GameObject MatchGameObject = GameObject.Find("MatchCore(Clone)");
                MatchMain com = MatchGameObject.GetComponent<MatchMain>();
                com.set_game_over();
                com.release_res();
                // The match object is destroyed 0.5 seconds later rather than at once, after game
                // over and resource release.
                Invoke("DestroyMatch", 0.5f);
                break;
            case "cancel":

                break;
            default:
                break;
        }
    }
    private void DestroyMatch()
    {
        Destroy(MatchMain.get_single().gameObject);
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, false);
        // The ready page is forced active in case ShowPage left it hidden.
        UIManager.UIHandler.Instance.GetPage("MatchReadyPage").SetActive(true);
        if (Kamcord.IsEnabled() && !Kamcord.IsRecording())
        {
            Kamcord.StartRecording();
        }
    }

    public void ShowView()
    {
        if (!IsMatchRecorded)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RecordCancel, NLocalizer.get_single().get_info(9010004), NLocalizer.get_single().get_info(9010005), OnRecord);
        }
        else
        {
            Kamcord.ShowView();
        }

    }
    public void stopRecordingWithDelay(float delay)
    {
        // Invoke looks up the method by name, so renaming stopRecordingDelay breaks this call
        // without any error.
        Invoke("stopRecordingDelay", delay);
    }
    private void stopRecordingDelay()
    {
        if (Kamcord.IsRecording())
        {
            Kamcord.StopRecording();
            // This only clears the display flag, because the recording itself was stopped on the
            // line above.
            Instance.StopRecording();
        }
    }
}
