/*
 * Runs the settings page. On enable it reads the music and effects flags from PlayerPrefs and
 * moves each toggle tween to match. It also fills the player id and version labels and hides one
 * news entry. Update writes the current server time into nowTime every frame. Each toggle can be
 * flipped by a click or by a horizontal drag. Opening or closing saves the flag, and the music
 * toggle also switches background music and sound effects together. Other handlers open the
 * announcements, help, invitation, website and profile screens, or clear the cache after a
 * confirmation.
 */
using System;
using UIManager;
using UnityEngine;

public class SettingPageController : Page
{

    public TweenPosition tweenMusic;
    public TweenPosition tweenSound;
    public TweenPosition tweenFx;

    public UILabel playerID;
    public UILabel url;

    public UILabel nowTime;

    private bool MusicOpen;
    private bool FxOpen;
    private bool m_fx_need_tip;

    void OnEnable()
    {

        UIHandler.Instance.SwitchBG("Bg02", isAnim);




        // Music counts as on when its key is missing, but effects count as off, because GetInt
        // returns 0 for a missing key.
        MusicOpen = PlayerPrefs.GetInt("music", 1) == 1;
        // Playing the tween forward moves the knob to the off position and reverse moves it to on,
        // matching CloseMusic and OpenMusic.
        tweenMusic.Play(!MusicOpen);

        FxOpen = (PlayerPrefs.GetInt("fx_open") == 1);
        tweenFx.Play(!FxOpen);

        playerID.text = GameCore.GameInfo.mPlayerID.ToString();

        Transform _verTra = transform.Find("Offset/View/K9VerLabel");
        // Each version label is written only when its path exists, since Transform.Find returns
        // null for a missing child.
        if (_verTra != null)
        {
            _verTra.GetComponent<UILabel>().text = "version: 0.9.5.2";
        }

        Transform _newsTra = transform.Find("Offset/View/DraggablePanel/View0/item9");
        _newsTra.gameObject.SetActive(false);

        Transform _version = transform.Find("Offset/View/meltania_version/Label");

        if (_version != null)
        {
            _version.GetComponent<UILabel>().text = "App Ver: 7.2";
        }
    }


    void Update()
    {
        nowTime.text = MonoTimer.CurServerTime.ToString();
    }





    private void OnFix()
    {
        UIHandler.Instance.ShowDialog(
            DialogStyle.DS_ConfirmCancel, string.Empty, NLocalizer.get_single().get_info(3000053),
            fix_check_del);
    }

    private void fix_check_del(string _msg)
    {
        // Only the "confirm" result clears the cache; any other dialog result does nothing.
        if (_msg == "confirm")
        {
            MainMgr.Instance.ClearCache();
        }
    }


    private void OpenMusic()
    {
        MusicOpen = true;
        tweenMusic.Play(false);
        // A single "music" preference covers both background music and sound effects.
        PlayerPrefs.SetInt("music", 1);
        SoundMgr.get_single().switch_bgm(MusicOpen);
        SoundMgr.get_single().switch_se(MusicOpen);
    }

    private void CloseMusic()
    {
        MusicOpen = false;
        tweenMusic.Play(true);
        PlayerPrefs.SetInt("music", 0);
        SoundMgr.get_single().switch_bgm(MusicOpen);
        SoundMgr.get_single().switch_se(MusicOpen);
    }


    private void OpenFx()
    {
        FxOpen = true;
        tweenFx.Play(false);
        PlayerPrefs.SetInt("fx_open", 1);

        if (m_fx_need_tip)
        {
            UIHandler.Instance.ShowDialog(
                UIManager.DialogStyle.DS_ConfirmOnly,
                String.Empty,
                NLocalizer.get_single().get_info(3000166));
            // The tip flag is cleared after the dialog, so the tip appears at most once until the
            // flag is set again.
            m_fx_need_tip = false;
        }
    }

    private void CloseFx()
    {
        FxOpen = false;
        tweenFx.Play(true);
        PlayerPrefs.SetInt("fx_open", 0);

        if (m_fx_need_tip)
        {
            UIHandler.Instance.ShowDialog(
                UIManager.DialogStyle.DS_ConfirmOnly,
                String.Empty,
                NLocalizer.get_single().get_info(3000166));
            m_fx_need_tip = false;
        }
    }

    void SwitchMusicBar()
    {
        Debug.LogWarning("SwitchMusicBar : " + MusicOpen);
        if (MusicOpen)
        {
            CloseMusic();
        }
        else
        {
            OpenMusic();
        }
    }

    void SwitchFxBar()
    {
        Debug.LogWarning("SwitchFxBar : " + FxOpen);
        if (FxOpen)
        {
            CloseFx();
        }
        else
        {
            OpenFx();
        }
    }



    private void OnInvitation()
    {
        UIManager.UIHandler.Instance.ShowPage("InventionPage");
    }

    void OnSwitchMusicBar()
    {
        Debug.LogWarning("OnSwitchMusicBar : " + MusicOpen);
        // A drag is read from the mouse's horizontal axis. Left of -0.05 closes an open toggle,
        // right of 0.05 opens a closed one, and smaller moves are ignored.
        if (MusicOpen && Input.GetAxis("Mouse X") < -0.05f)
        {
            CloseMusic();
        }
        else if (!MusicOpen && Input.GetAxis("Mouse X") > 0.05f)
        {
            OpenMusic();
        }
    }
    void OnSwitchFxBar()
    {
        Debug.LogWarning("OnSwitchFxBar : " + FxOpen);
        if (FxOpen && Input.GetAxis("Mouse X") < -0.05f)
        {
            CloseFx();
        }
        else if (!FxOpen && Input.GetAxis("Mouse X") > 0.05f)
        {
            OpenFx();
        }
    }



    void OnScanNews()
    {
        UIManager.UIHandler.Instance.ShowControl("AnnouncementControl");
        // The broadcast control is hidden while the announcements are shown.
        UIManager.UIHandler.Instance.HideControl("BroadCastControl");
    }

    void OnShareBinding()
    {
    }

    void OnHelp()
    {
        UIManager.UIHandler.Instance.ShowPage("BuildInRaiderPage");
    }


    void OnGameCenter()
    {
    }



    void OnWeb()
    {
        if (GameCore.GameInfo.conf.Count >= 5 && GameCore.GameInfo.conf[4] == 1)
        {
            return;
        }

        //网站
        Application.OpenURL("http://" + url.text);
    }

    /// <summary>
    /// 點擊個人資料
    /// </summary>
    void OnClickLanvoVanProfile()
    {
        KNPlatformHandler.enterPlatformCenter(KNPlatformCenterType.KNPlatformCenterProfile);
    }




}
