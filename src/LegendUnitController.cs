/*
 * Drives one chapter tile in a scrolling legend list: it shows the chapter's portrait, name and
 * stars, and works out whether and why the chapter is locked. Scrolling a tile into view binds a
 * chapter by index. Centering it requests the normal chapter's section progress, and once enough
 * stars are earned it requests the elite chapter's progress. Selecting a tile shows the lock
 * reason, offers a paid unlock for retired chapters, or enters the chapter. A retired-chapter
 * unlock plays a timed sequence of animations, and the lockState and mUnlockingId fields tie that
 * sequence to the shared chapter info.
 */
using GameCore;
using ResourceLoad;
using UnityEngine;
using UIManager;
using System.Collections.Generic;
using System.Linq;
using NetworkFrame;

public class LegendUnitController : MonoBehaviour
{
    /// <summary>
    /// DoChangePortrait moves the portrait by this amount on z, and ResetPortraitPosition moves it
    /// back. PortraitHasFixOffset makes sure the move is undone at most once.
    /// </summary>
    private float PortraitZOffset = -30f;
    public UITexture Texture_Portrait;
    public UITexture Texture_Logo;
    public UILabel Label_Name;
    public UILabel ChapterOrdinal;
    public UILabel Star;
    private bool mIsRetired = false;
    public UISprite Bg;
    public UISprite BgRetired;
    public UISprite FrameLight;
    public UISprite FrameLightRetired;
    public UISprite StarTex;
    public UISprite StarTexRetired;
    public UISprite StarBg;
    public UISprite LockRetired;
    public UISprite RewardBg;
    private LegendInfo mInfo;
    private int Stars = 0;
    private int EliteStars = 0;
    public UILabel Lock;
    public UILabel reward;
    /// <summary>
    /// 0 means enterable, 1 means too far ahead, 2 means level too low, 3 means a retired chapter
    /// not yet unlocked. 99 marks an unlock animation in progress. Assign it through LockState so
    /// the Lock label follows the value.
    /// </summary>
    private int lockState = 0;
    private int index = 0;
    private int mUnlockingId = 0;
    public UILabel EliteReward;
    public UILabel EliteStar;
    public GameObject EliteInfo;
    public TextureAnimation KeyLeftTexAnim;
    public TextureAnimation KeyRightTexAnim;
    public TextureAnimation LockTexAnim;
    public TextureAnimation LightShineTexAnim;
    public TextureAnimation LightDisappearTexAnim;
    public TextureAnimation StarTexAnim;

    public LightFocusVfxController NameFocus;
    public LightFocusVfxController ChptFocus;
    public LightFocusVfxController PortraitFocus;

    public UILabel NameLabel_r;
    public UILabel ChptLabel_r;

    bool PortraitHasFixOffset = false;

    public GameObject NewNormalGo;
    public UILabel NewNormalReward;
    public UISprite NewNormalLock;
    public UISprite NewNormalFinish;
    public GameObject NewEliteGo;
    public UILabel NewEliteReward;
    public UISprite NewEliteLock;
    public UISprite NewEliteFinish;

    void Start()
    {
    }

    void OnScrollShow(int i)
    {
        index = i;
        // Maps the scroll index to a chapter id. When 40000 is absent from the table, ids are
        // shifted by one, so index 0 shows 40001 instead of 40000.
        int tempID = 40000 + i;
        if (!NewStaticData.Instance.ZhangjieList.ContainsKey(40000))
            tempID++;
        EliteInfo.SetActive(false);
        NewEliteGo.SetActive(false);
        SetInfo(NewStaticData.Instance.ZhangjieList[tempID]);
    }

    void GetSectionsCallback(uint msgId, object msg)
    {
        LegendSections sections = msg as LegendSections;

        // The chapter's static sections. Element 0 is read below, so the list must not be empty.
        List<Section> sectionsId = NewStaticData.Instance.GuanqiaList.GetElement(mInfo._id);
        Stars = 0;
        // Chapter 40000 needs 9 stars and every other chapter needs 24.
        int starCount = (mInfo._id == 40000) ? 9 : 24;
        if (sections.ugk != null)
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited. Only
            // neighbouring entries with the same g are merged, keeping the larger s. For example,
            // (g=5,s=2) followed by (g=5,s=3) leaves only s=3, and equal stars keep the earlier
            // entry.
            for (int i = sections.ugk.Count - 1; i >= 1; i--)
            {
                if (sections.ugk[i].g == sections.ugk[i - 1].g)
                {
                    if (sections.ugk[i].s > sections.ugk[i - 1].s)
                        sections.ugk.RemoveAt(i - 1);
                    else
                        sections.ugk.RemoveAt(i);
                }
            }

            foreach (UserSection section in sections.ugk)
            {
                Stars += section.s;
            }

            // The elite progress is requested only when the star threshold is met and zdjy has
            // reached the first section's g plus 10000, or that g is 0. The elite chapter id is
            // the normal id plus 10000, and its reply goes to GetEliteSectionsCallback.
            if (Stars >= starCount && (sections.zdjy >= (sectionsId[0].g + 10000) || sectionsId[0].g == 0))
            {
                NetworkArgument arg = new NetworkArgument();
                arg.AddParam("uid", GameInfo.mUserID.ToString());
                arg.AddParam("zjid", (mInfo._id + 10000).ToString());
                NetworkHandler.Instance.Request(NetworkMsg.M_10501, arg, GetEliteSectionsCallback, GetSectionsErrorCallback);
            }
            else
            {
                EliteInfo.SetActive(false);
                NewEliteGo.SetActive(false);
            }
        }

        StarTex.enabled = !mIsRetired;
        StarTexRetired.enabled = mIsRetired;

        // Repeats the elite condition to pick the filled or empty star sprite. The "x/y" text is
        // written only when the condition is not met, and in the met case the elite callback
        // clears it.
        if (Stars >= starCount && (sections.zdjy >= (sectionsId[0].g + 10000) || sectionsId[0].g == 0))
        {
            if (mIsRetired)
                StarTexRetired.spriteName = "legend_star2";
            else
                StarTex.spriteName = "commen_icon_bigstar2";
        }
        else
        {
            Star.text = string.Format(NLocalizer.get_single().get_info(13103), Stars, starCount);
            if (mIsRetired)
                StarTexRetired.spriteName = "legend_star0";
            else
                StarTex.spriteName = "commen_icon_bigstar0";
        }


        // Chapter ids listed in ChaperInfo.t get a green claimed suffix and the finished mark.
        // Otherwise the reward shows as locked until the star threshold is reached.
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.t != null && mInfo != null && GameInfo.ChaperInfo.t.Contains(mInfo._id))
        {
            reward.text = NLocalizer.get_single().get_format_info(13105, mInfo.r.ToString()) + Utility.GreenColor("(" + NLocalizer.get_single().get_info(795) + ")");
            SetNewNormalInfo(true, false, true, mInfo.r.ToString());
        }
        else
        {
            SetNewNormalInfo(true, Stars < starCount, false, mInfo.r.ToString());
        }

        RewardBg.enabled = true;
    }

    void SendUnlockMsg(int isUseDiamond)
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("world", GameCore.GameInfo.mWorldID.ToString());
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("zjid", mInfo._id.ToString());
        // zsjs is 0 from the free unlock path and 1 after the player confirms the unlock dialog.
        arg.AddParam("zsjs", isUseDiamond.ToString());
        NetworkHandler.Instance.Request(NetworkMsg.M_10531, arg, UnlockCallback, UnlockErrorCallback);
    }

    void UnlockCallback(uint msgId, object msg)
    {
        LegendUnlock info = msg as LegendUnlock;

        // The reply is ignored unless it still matches the chapter this tile shows, since the tile
        // may have been rebound while the request was pending.
        if (mInfo._id == info.zjid)
        {
            UnlockRetiredLegend();
        }
    }

    void UnlockErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    void GetEliteSectionsCallback(uint msgId, object msg)
    {
        LegendSections sections = msg as LegendSections;
        EliteInfo.SetActive(true);
        NewEliteGo.SetActive(true);
        EliteReward.text = string.Empty;
        EliteStars = 0;
        int starCount = (mInfo._id == 40000) ? 9 : 24;
        if (sections.ugk != null)
        {
            // Same neighbour-merge and star total as GetSectionsCallback, applied to the elite
            // chapter's sections.
            for (int i = sections.ugk.Count - 1; i >= 1; i--)
            {
                if (sections.ugk[i].g == sections.ugk[i - 1].g)
                {
                    if (sections.ugk[i].s > sections.ugk[i - 1].s)
                        sections.ugk.RemoveAt(i - 1);
                    else
                        sections.ugk.RemoveAt(i);
                }
            }

            foreach (UserSection section in sections.ugk)
            {
                EliteStars += section.s;
            }
        }

        EliteStar.text = string.Format(NLocalizer.get_single().get_info(13103), EliteStars, starCount);
        Star.text = string.Empty;
        NewEliteGo.SetActive(true);
        // The claimed check uses the elite id (normal id + 10000). The reward amount comes from
        // mInfo.r, the same field the normal reward uses.
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.t != null && mInfo != null && GameInfo.ChaperInfo.t.Contains(mInfo._id + 10000))
        {
            EliteReward.text = NLocalizer.get_single().get_info(3000110) + ":" + NLocalizer.get_single().get_format_info(13105, mInfo.r.ToString()) + Utility.GreenColor("(" + NLocalizer.get_single().get_info(795) + ")");
            SetNewEliteInfo(true, false, true, mInfo.r.ToString());
        }
        else
        {
            EliteReward.text = NLocalizer.get_single().get_info(3000110) + ":" + NLocalizer.get_single().get_format_info(13105, mInfo.r.ToString());
            SetNewEliteInfo(true, EliteStars < starCount, false, mInfo.r.ToString());
        }
    }

    void SetNewNormalInfo(bool _active, bool _is_lock = true, bool _is_claimed = false, string _num = "")
    {
        NewNormalGo.SetActive(_active);
        NewNormalLock.enabled = _is_lock;
        NewNormalFinish.enabled = _is_claimed;
        NewNormalReward.text = _num;
    }

    void SetNewEliteInfo(bool _active, bool _is_lock = true, bool _is_claimed = false, string _num = "")
    {
        NewEliteGo.SetActive(_active);
        NewEliteLock.enabled = _is_lock;
        NewEliteFinish.enabled = _is_claimed;
        NewEliteReward.text = _num;
    }

    void GetSectionsErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    void OnScrollCenter()
    {
        // Only the centred tile shows its frame light, in the retired or normal style. OnScrollOut
        // turns both off.
        FrameLight.enabled = !mIsRetired;
        FrameLightRetired.enabled = mIsRetired;

        // A free unlock is sent before the progress request, so a retired chapter the player can
        // already afford unlocks just by being centred.
        HandleUnlockFree();

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("zjid", mInfo._id.ToString());
        NetworkHandler.Instance.Request(NetworkMsg.M_10501, arg, GetSectionsCallback, GetSectionsErrorCallback);
    }

    void OnScrollOut()
    {
        FrameLight.enabled = false;
        FrameLightRetired.enabled = false;
    }

    void OnSelect()
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>OnSelect");
        // With state 99 during an unlock animation, none of these branches match, so taps are
        // ignored. The final branch is reached only for 0 or negative states.
        if (LockState == 1)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, 13104, (string msg) => { }, false);
        }
        else if (LockState == 2)
        {
            int level = mInfo.lv;
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_format_info(195, level), (string msg) => { });
        }
        else if (LockState == 3)
        {
            // When a free unlock is possible, OnScrollCenter has already sent it, so no dialog is
            // shown.
            if (CanUnlockFree())
                return;

            int[] args = { mInfo.r_s, GameInfo.ChaperInfo.ns, mInfo.r_d };
            UIHandler.Instance.ShowDialog(DialogStyle.DS_UnlockRetiredChapter, NLocalizer.get_single().get_info(9000025), NLocalizer.get_single().get_info(9000021), (string msg) =>
            {
                if (string.Equals(msg, "unlock"))
                {
                    SendUnlockMsg(1);
                }
            }, false, true, args, false);
        }
        else if (LockState <= 3)
        {
            EnterLegendChapter();
        }
    }

    void EnterLegendChapter()
    {
        // Stores the chapter number without the 40000 base, for example 40012 is saved as 12,
        // under a key that includes the team tag.
        PlayerPrefs.SetInt("Chapter" + Utility.TeamTag, mInfo._id % 10000);
        GameInfo.CurLegendInfo = mInfo;

        Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "LegendPage"), null);
        // Chapters up to the current chapter czj open the chapter page. A later chapter hides the
        // menu bar and opens the show page.
        if (GameInfo.ChaperInfo != null && mInfo._id <= GameInfo.ChaperInfo.czj)
        {
            UIHandler.Instance.ShowPage("LegendChapterPage");
        }
        else
        {
            UIHandler.Instance.HideControl("MenuBarControl");
            UIHandler.Instance.ShowPage("LegendShowPage");
        }
    }

    void RefreshLegendUnit()
    {
        // Resets every visual to the state implied by mIsRetired and LockState. Star sprites,
        // reward background and the new-reward groups stay hidden until the section replies
        // arrive.
        Bg.enabled = !mIsRetired;
        BgRetired.enabled = mIsRetired;
        StarTex.enabled = false;
        StarTexRetired.enabled = false;
        StarBg.enabled = !mIsRetired;
        RewardBg.enabled = false;
        NewNormalGo.SetActive(false);
        NewEliteGo.SetActive(false);

        Label_Name.enabled = !mIsRetired;
        ChapterOrdinal.enabled = !mIsRetired;
        NameLabel_r.enabled = mIsRetired;
        ChptLabel_r.enabled = mIsRetired;

        BgRetired.color = Color.white;

        ResetUnlockVfx();

        // A locked retired chapter is shown darkened: a black portrait, a gray star, a 0.25 gray
        // background and a placeholder name. The placeholder falls back to "??????" when the
        // localized text is empty.
        if (LockState > 0 && mIsRetired)
        {
            LockRetired.enabled = true;
            LockRetired.color = Color.white;
            Texture_Portrait.color = Color.black;
            StarTexRetired.color = Color.gray;

            Label_Name.enabled = true;
            Label_Name.text = NLocalizer.get_single().get_info(9000046);
            Label_Name.text = string.IsNullOrEmpty(Label_Name.text) ? "??????" : Label_Name.text;
            ChapterOrdinal.enabled = true;

            NameLabel_r.enabled = false;
            ChptLabel_r.enabled = false;

            BgRetired.color = new Color(0.25f, 0.25f, 0.25f);
        }
        else
        {
            LockRetired.enabled = false;
            Texture_Portrait.color = Color.white;
            StarTexRetired.color = Color.white;
        }
    }

    bool CanUnlockFree()
    {
        // Free only for a locked retired chapter whose r_s is no more than ChaperInfo.ns.
        if (mIsRetired && LockState == 3 && mInfo.r_s <= GameInfo.ChaperInfo.ns)
            return true;

        return false;
    }


    void HandleUnlockFree()
    {
        if (CanUnlockFree())
        {
            SendUnlockMsg(0);
        }
    }

    //test controller
    public void TestUnlockVfx()
    {
        mIsRetired = true;
        LockState = 1;
        RefreshLegendUnit();
        UnlockRetiredLegend();
    }

    public void ResetUnlockVfx()
    {
        KeyLeftTexAnim.Active = false;
        KeyRightTexAnim.Active = false;
        LockTexAnim.Active = false;
        LightShineTexAnim.Active = false;
        LightDisappearTexAnim.Active = false;
        StarTexAnim.Active = false;
        // Delegates are registered again on each refresh, so the star tween, label swaps and
        // portrait move run from the animation and focus events. LockRetired must carry a
        // TweenColor component.
        StarTexAnim.SetDel(DoChangeStar);

        TweenColor tc = LockRetired.gameObject.GetComponent<TweenColor>();
        tc.ResetOriginal();
        tc.enabled = false;

        NameFocus.Reset();
        ChptFocus.Reset();
        PortraitFocus.Reset();

        NameFocus.SetDel1(DoChangeName);
        ChptFocus.SetDel1(DoChangeChpt);
        PortraitFocus.SetDel1(DoChangePortrait);

        ResetPortraitPosition();
    }

    void ResetPortraitPosition()
    {
        if (PortraitHasFixOffset)
        {
            Texture_Portrait.gameObject.transform.localPosition = new Vector3(Texture_Portrait.gameObject.transform.localPosition.x, Texture_Portrait.gameObject.transform.localPosition.y,
                Texture_Portrait.gameObject.transform.localPosition.z - PortraitZOffset);
            PortraitHasFixOffset = false;
        }
    }

    public void UnlockRetiredLegend()
    {
        // 99 blocks OnSelect for the whole sequence. mUnlockingId keeps the chapter being
        // unlocked, because mInfo can change before the timers fire.
        LockState = 99;
        mUnlockingId = mInfo._id;

        Texture_Portrait.color = Color.black;

        UnlockRetiredLegendLockPart();

        // Timeline from this call: key animations at 0 s, lock animation and lock tween at 0.75 s,
        // name focus at 1.5 s, chapter label at 2.25 s, portrait at 3.0 s, star at 3.75 s, flash
        // at 4.5 s and the portrait reset at 4.75 s.
        Single<TimerMgr>.Instance.Wait(1.5f, () =>
        {
            UnlockRetiredLegendShinePart();
        });

        Single<TimerMgr>.Instance.Wait(4.5f, () =>
        {
            UnlockRetiredLegendFlashPart();
        });

        Single<TimerMgr>.Instance.Wait(4.75f, () =>
        {
            UnlockRetiredLegendFinish();
        });
    }

    public void UnlockRetiredLegendLockPart()
    {
        KeyLeftTexAnim.Active = true;
        KeyRightTexAnim.Active = true;
        Single<TimerMgr>.Instance.Wait(0.75f, () =>
        {
            LockTexAnim.Active = true;
            LockRetired.GetComponent<TweenColor>().Play(true);
        });
    }

    public void UnlockRetiredLegendShinePart()
    {
        LightShineTexAnim.Active = true;

        NameFocus.Play();
        Single<TimerMgr>.Instance.Wait(0.75f, () =>
        {
            ChptFocus.Play();
        });
        Single<TimerMgr>.Instance.Wait(1.5f, () =>
        {
            BgRetired.color = Color.white;
            PortraitFocus.Play();
        });

        Single<TimerMgr>.Instance.Wait(2.25f, () =>
        {
            StarTexAnim.Active = true;
        });
    }

    public void UnlockRetiredLegendFlashPart()
    {
        // The server has unlocked mUnlockingId, whichever chapter the tile shows now; r_id advances
        // to it, so later UpdateLockState calls treat it and earlier retired chapters as unlocked.
        GameInfo.ChaperInfo.r_id = mUnlockingId;
        if (mInfo._id != mUnlockingId)
            return;
        LightDisappearTexAnim.Active = true;
        LockState = 0;
    }

    public void UnlockRetiredLegendFinish()
    {
        ResetPortraitPosition();
    }

    public void DoChangeName(string msg)
    {
        Label_Name.enabled = false;
        NameLabel_r.enabled = true;
    }
    public void DoChangeChpt(string msg)
    {
        ChapterOrdinal.enabled = false;
        ChptLabel_r.enabled = true;
    }

    public void DoChangePortrait(string msg)
    {
        TweenColor tc = Texture_Portrait.GetComponent<TweenColor>();
        tc.Reset();
        tc.Play(true);

        // Applies the offset and sets the flag so ResetPortraitPosition, run at the end of the
        // sequence or on the next refresh, can undo it exactly once.
        Texture_Portrait.gameObject.transform.localPosition = new Vector3(Texture_Portrait.gameObject.transform.localPosition.x, Texture_Portrait.gameObject.transform.localPosition.y,
            Texture_Portrait.gameObject.transform.localPosition.z + PortraitZOffset);
        PortraitHasFixOffset = true;
    }

    public void DoChangeStar(string msg)
    {
        TweenColor tc = StarTexRetired.gameObject.GetComponent<TweenColor>();
        tc.Reset();
        tc.Play(true);
    }

    public void SetInfo(LegendInfo info)
    {
		mInfo = info;
        int pid = 0;
        // The portrait id is the chosen index plus 11000, taken from i2[1] for duo chapters and
        // from i[0] otherwise. For example, i[0] = 23 loads "11023" as the texture and "11023_A"
        // as its mask.
        if(mInfo.isDuo())
        {
            pid = mInfo.i2[1] + 11000;
        }
        else
        {
            pid = mInfo.i[0] + 11000;
        }
        TextureHandler.Instance.LoadPortraitBig(pid.ToString(), (Texture2D tex) => { Texture_Portrait.mainTexture = tex; });
        TextureHandler.Instance.LoadPortraitBig(pid.ToString() + "_A", (Texture2D tex) => { Texture_Portrait.maskTexture = tex; });
        TextureHandler.Instance.LoadLogo(info.i[1].ToString(), (Texture2D tex) => { Texture_Logo.mainTexture = tex; });
        Label_Name.text = info.n;
        NameLabel_r.text = Label_Name.text;
        // Shows the chapter number without the base, for example 40012 shows as 12. The
        // retired-style labels copy the same text so the swap animation changes only the style.
        ChapterOrdinal.text = string.Format(NLocalizer.get_single().get_info(13102), info._id % 10000);
        ChptLabel_r.text = ChapterOrdinal.text;
        Star.text = string.Empty;
        EliteStar.text = string.Empty;
        if (mInfo.r > 0)
            reward.text = NLocalizer.get_single().get_format_info(13105, mInfo.r.ToString());
        else
            reward.text = string.Empty;

        // mIsRetired must be set before UpdateLockState and RefreshLegendUnit, since both read it.
        mIsRetired = info.isRetired();
        UpdateLockState();

        RefreshLegendUnit();
    }

    void UpdateLockState()
    {
        // Without chapter info, or with czj at or below 40000, progress counts as 40000. Only the
        // next chapter after it is reachable.
        int lastID = 40000;
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.czj > 40000)
            lastID = GameInfo.ChaperInfo.czj;

        Debug.Log(">>>>>>>>>>>>>>>>maxID:" + lastID);

        int lastRetired = -1;
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.r_id > 40000)
            lastRetired = GameInfo.ChaperInfo.r_id;

        Debug.Log(">>>>>>>>>>>>>>>>maxRetiredID:" + lastRetired);

        // Checks run in priority order. For example, with czj 40005, chapter 40007 gets state 1
        // even if its level is also too high. A retired chapter gets state 3 when no retired
        // chapter is unlocked yet or its id is beyond r_id.
        if (mInfo._id > (lastID + 1))
        {
            LockState = 1;
        }
        else if (mInfo.lv > GameInfo.Bank.lv)
        {
            LockState = 2;
        }
        else if (mIsRetired)
        {
            if (lastRetired == -1 || mInfo._id > lastRetired)
            {
                LockState = 3;
            }
            else
            {
                LockState = 0;
            }
        }
        else
        {
            LockState = 0;
        }
    }

    int LockState
    {
        get
        {
            return lockState;
        }
        set
        {
            // The Lock label is visible for any state above 0, including 99 during the unlock
            // sequence.
            lockState = value;
            Lock.enabled = lockState > 0;
        }
    }
}
