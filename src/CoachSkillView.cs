/*
 * Runs the coach training screen, which has two views: a list of five positions, and an upgrade
 * view for one position with level tips, bonus lines, a portrait, an animated avatar and two
 * progress bars. PageStart asks the server for team coach data. The reply refreshes the list while
 * mPosition is -1 and rebuilds the upgrade view otherwise. UpGrade enters the upgrade view and
 * SwitchView(1) returns to the list, setting mPosition back to -1. Levels come from the experience
 * thresholds in CoachTexunUpgradeList and are cached per position in mLevels. When a reply shows
 * more experience than initEx, Update animates the green bar level by level between WaitFlower
 * begin_lock and end_lock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameCore;
using UIManager;
using meltania;

public class CoachSkillView : Page
{

    #region 变量声明
    /// <summary>
    /// Records which view is showing, so PageStart can restore the upgrade view's back callback
    /// after the page comes back.
    /// </summary>
    public enum PageType
    {
        VIEW1,
        VIEW2,
    }
    public GameObject View01;
    public GameObject View02;
    /// <summary>
    /// Indexed by the position id (_id) from CoachTexunList, not by list order.
    /// </summary>
    public List<CoachItemController> CoachItems;
    public UISprite Position;
    public UITexture Portrait;

    /// <summary>
    /// SkillPlus slots show the current level's bonuses and RightTips slots show the next level's;
    /// RefreshInfo fills at most four of each.
    /// </summary>
    public List<UILabel> SkillPlusLabels;
    public List<UISprite> SkillPlusBgs;
    public List<UISprite> RightTipBgs;
    public List<UILabel> RightTips;

    /// <summary>
    /// -1 while the list view is shown. In the upgrade view it is 0 to 4 and indexes mLevels, the
    /// upgrade table rows and the LoadPortrait cases.
    /// </summary>
    private int mPosition = -1;

    /// <summary>
    /// Level the upgrade view displays. During the animation Update moves it one step at a time,
    /// and RefreshInfo copies it into mLevels.
    /// </summary>
    private int initLV;

    public UILabel TipLeft;
    public UILabel TipRight;
    public UISlider Progress_green;
    public UISlider Progress_blue;
    public UILabel LabelContent;

    /// <summary>
    /// Experience the bars showed before the latest reply; GetTeamCoachCallback compares it with
    /// curEx to decide whether to animate.
    /// </summary>
    private int initEx;
    private int minEx;   //当前级别经验
    private int maxEx;   // 下一级别经验
    /// <summary>
    /// Experience at which the current green-bar segment starts; it becomes minEx or maxEx when the
    /// animation crosses a level.
    /// </summary>
    private int lastEx;
    private int curEx;
    /// <summary>
    /// Animation progress from 0 to 1. Starting at 1 keeps Update idle until a reply sets it to 0.
    /// It grows by twice deltaTime, so each segment lasts about half a second.
    /// </summary>
    private float t = 1;

    #region
    NaAvatar m_avatar;
    public Transform Anim;
    public List<TweenPosition> mTweens;
    List<string> Anims = new List<string>();
    #endregion

    public UILabel LabelTitle;
    public UIButton TrainBtn;
    #endregion

    #region unity functions
    void Start()
    {
    }

    void Awake()
    {
        View01.SetActive(true);
        View02.SetActive(false);

        // Takes the level count from position 0's row and uses it for every position.
        MaxLV = NewStaticData.Instance.CoachTexunUpgradeList.data[0].Count - 1;

        // ani_ok builds the avatar, either after the animation bank loads or at once if it is
        // already loaded.
        if (AtlasBank.get_single().need_load_ani())
        {
            AtlasBank.get_single().load_ani(null, ani_ok);
        }
        else
        {
            ani_ok();
        }
    }

    public override void PageStart()
    {
        NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
        argument.AddParam("uid", GameInfo.mUserID.ToString());
        // The reply goes to GetTeamCoachCallback, which branches on mPosition.
        NetworkFrame.NetworkHandler.Instance.Request(10607u, argument, GetTeamCoachCallback, GetInfoErrorCallback);

        // The back callback is restored here because the upgrade view may already be showing when
        // the page restarts.
        if (CurrentPage == PageType.VIEW2)
        {
            Single<UIHelper>.Instance.BackCallback = delegate
            {
                SwitchView(1);
            };
        }
    }

    void GetInfoErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);
        return;
    }

    public PageType CurrentPage = PageType.VIEW1;

    int MaxLV;
    void Update()
    {
        // Each frame of an animation lerps the green bar from lastEx toward curEx inside the
        // [minEx, maxEx) span of initLV. When curEx lies beyond that span, the bar fills or
        // drains, the level steps, and a new segment starts. Example with thresholds 0, 100, 250:
        // at LV.0, lastEx 40 and curEx 180, the bar goes from 0.4 to 1. Then initLV becomes 1, the
        // span becomes 100–250, lastEx becomes 100, and the bar goes from 0 to 80/150 ≈ 0.53.
        if (t < 1)
        {
            t += Time.deltaTime * 2.0f;
            // Going up past the level's upper threshold, except at MaxLV, where the span has no
            // next level.
            if (curEx >= maxEx && initLV < MaxLV)
            {
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 1, t);
                // Mathf.Lerp clamps t, so this is normally reached when t hits 1. Setting t to 0
                // afterwards keeps the completion block below from firing in the middle of the
                // chain.
                if (Progress_green.sliderValue >= 1)
                {
                    if (initLV < MaxLV)
                        initLV++;
                    RefreshInfo();
                    // Blue still marks the old experience (initEx) against the new span; Math.Max
                    // shows it as empty when that experience is below the new level.
                    Progress_blue.sliderValue = Math.Max(initEx - minEx, 0) * 1.0f / (maxEx - minEx);
                    lastEx = minEx;
                    t = 0;
                }
            }
            else if (curEx < minEx)
            {
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 0, t);
                if (Progress_green.sliderValue <= 0)
                {
                    if (initLV > 0)
                        initLV--;
                    RefreshInfo();
                    Progress_blue.sliderValue = Math.Max(initEx - minEx, 0) * 1.0f / (maxEx - minEx);
                    lastEx = maxEx;
                    t = 0;
                }
            }
            else
            {
                // curEx lies inside the current span, so this is the last segment.
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 1.0f * (curEx - minEx) / (maxEx - minEx), t);
            }

            // Completion: the blue bar catches up with curEx, initEx is updated so a later reply
            // only animates new gains, the lock is released and a sound plays.
            if (t >= 1)
            {
                Progress_blue.sliderValue = Math.Max(curEx - minEx, 0) * 1.0f / (maxEx - minEx);
                initEx = curEx;
                WaitFlower.get_single().end_lock();
                if (SoundMgr.get_single() != null)
                {
                    SoundMgr.get_single().play_se(SeType.UI_SUC, 0);
                }
            }
        }
        if (m_avatar != null)
        {
            m_avatar.update(Time.deltaTime);
        }
        // The avatar and the atlas bank are ticked every frame, whether or not an animation runs.
        AtlasBank.get_single().update();
    }
    #endregion

    #region
    void PlayAnim()
    {
        // Slides the avatar 485 units right over 2 seconds while clips change on timers, then
        // snaps it back to the resting position at 3 seconds.
        iTween.MoveTo(Anim.gameObject, iTween.Hash("position", new Vector3(Anim.localPosition.x + 485f, Anim.localPosition.y, Anim.localPosition.z), "time", 2.0f, "islocal", true));
        m_avatar.play("BallRun", true, false);

        Single<TimerMgr>.Instance.Wait(0.2f, delegate
        {
            m_avatar.play("SlamBack", true, false);
        });

        Single<TimerMgr>.Instance.Wait(1.6f, delegate
        {
            m_avatar.play("BallIdle", true, false);
        });

        Single<TimerMgr>.Instance.Wait(3.0f, delegate
        {
            Anim.gameObject.transform.localPosition = new Vector3(-330, 310, -10);
        });
    }
    #endregion

    /// <summary>
    /// Loads minEx and maxEx for initLV and fills the level labels and both bonus lists from each
    /// row's comma-separated d field. Update and InitInfo depend on the thresholds it sets.
    /// </summary>
    void RefreshInfo()
    {
        TipLeft.text = "LV." + initLV;
        int index = 0;
        if (initLV < MaxLV)
        {
            // Row initLV holds the threshold for the current level and row initLV + 1 holds the
            // threshold for the next one.
            minEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV].ex;
            maxEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV + 1].ex;
            TipRight.text = "LV." + (initLV + 1);
            if (!string.IsNullOrEmpty(NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV + 1].d))
            {
                var strs = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV + 1].d.Split(',');
                foreach (var s in strs)
                {
                    // Only the first four comma-separated entries are shown; the rest are dropped.
                    if (index > 3)
                        break;
                    RightTips[index].text = s;
                    RightTipBgs[index].enabled = true;
                    ++index;
                }
            }
        }
        else
        {
            // At MaxLV there is no next row, so the span is set to [ex, 2·ex]. For ex 800 the span
            // is 800–1600.
            minEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][MaxLV].ex;
            maxEx = 2 * NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][MaxLV].ex;
            TipRight.text = string.Empty;
            for (int i = 0; i < 4; ++i)
            {
                RightTips[i].text = string.Empty;
                RightTipBgs[i].enabled = false;
            }
        }
        // Keeps the cache in step with the level being shown, including each step of the
        // animation.
        mLevels[mPosition] = initLV;
        // Clears the next-level slots that the split did not fill. At MaxLV index is still 0, so
        // all four slots are cleared.
        for (; index <= 3; index++)
        {
            RightTips[index].text = string.Empty;
            RightTipBgs[index].enabled = false;
        }

        index = 0;

        LabelContent.text = string.Empty;
        // At level 0 there are no bonuses, so the title is hidden and localized text is shown
        // instead.
        if (mLevels[mPosition] == 0)
        {
            LabelTitle.enabled = false;
            LabelContent.text = NLocalizer.get_single().get_info(11132);
        }
        else
        {
            LabelTitle.enabled = true;
            if (!string.IsNullOrEmpty(NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV].d))
            {
                var strs = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][initLV].d.Split(',');
                foreach (var s in strs)
                {
                    if (index > 3)
                        break;
                    SkillPlusLabels[index].text = s;
                    SkillPlusBgs[index].enabled = true;
                    ++index;
                }
            }
        }

        // Clears the bonus slots left over from a level that had more entries.
        for (int j = index; j < SkillPlusBgs.Count; j++)
        {
            SkillPlusBgs[j].enabled = false;
            SkillPlusLabels[j].text = string.Empty;
        }
    }

    #region

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG15", isAnim);

        if (!RightsMgr.HasRight((int)Fun_enum.TRAIN_TEX))
        {
            TopTitleController.Instance.ShowRightWidgets(false);
        }
    }

    /// <summary>
    /// Replaces any earlier avatar and registers the three clips that PlayAnim and SwitchView play
    /// by name.
    /// </summary>
    void ani_ok()
    {
        if (m_avatar != null)
        {
            m_avatar.release();
        }

        Anims.Clear();
        Anims.Add("BallIdle"); Anims.Add("BallRun"); Anims.Add("SlamBack");

        m_avatar = new NaAvatar("Man", Anim, 1.2f);

        foreach (var a in Anims)
        {
            m_avatar.push_set(a, AniBank.get_single().get_ani_clip(a, true));
        }

        m_avatar.set_color(AvatarComType.CLOTH, Color.red, false);
        m_avatar.set_color(AvatarComType.BODY, Color.white, false);
        m_avatar.set_color(AvatarComType.SHOE, Color.white, false);
        m_avatar.play("BallIdle", true, false);
        m_avatar.change_face(AvatarFace.RIGHT_DOWN);
    }

    void OnDisable()
    {
        TopTitleController.Instance.ShowRightWidgets(true);
        // Same resting position that PlayAnim, SwitchView and InitInfo restore.
        Anim.gameObject.transform.localPosition = new Vector3(-330, 310, -10);
    }
    #endregion

    #region
    /// <summary>
    /// Case 1 rebuilds the list from the cached coach data and returns the avatar to rest. Case 2
    /// shows the upgrade view and points the back callback at case 1; other values only play the
    /// sound.
    /// </summary>
    void SwitchView(int index)
    {
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0);
        }
        switch (index)
        {
            case 1:
                View01.SetActive(true);
                View02.SetActive(false);

                UpdateSelectView();

                mPosition = -1;
                Anim.gameObject.transform.localPosition = new Vector3(-330, 310, -10);
                m_avatar.play("BallIdle", true, false);

                CurrentPage = PageType.VIEW1;
                break;
            case 2:
                View01.SetActive(false);
                View02.SetActive(true);

                CurrentPage = PageType.VIEW2;

                Single<UIHelper>.Instance.BackCallback = delegate
                {
                    SwitchView(1);
                };
                break;
            default:
                break;
        }
    }
    #endregion

    private void InitInfo()
    {
        // Reads the cached level rather than recomputing it from the new experience, so after a
        // gain the view starts at the old level and Update walks it up.
        initLV = mLevels[mPosition];
        curEx = GameInfo.mTeamCoach.my[mPosition];
        RefreshInfo();
        // Training is disabled once the cached level reaches MaxLV.
        if (initLV == MaxLV)
        {
            TrainBtn.isEnabled = false;
        }
        else
        {
            TrainBtn.isEnabled = true;
        }

        // The label colour is set on every call, whether or not the button is enabled.
        TrainBtn.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
        Anim.gameObject.transform.localPosition = new Vector3(-330, 310, -10);
    }

    /// <summary>
    /// Cached level for each of the five positions, written by UpdateSelectView and RefreshInfo.
    /// </summary>
    private List<int> mLevels = new List<int> { 0, 0, 0, 0, 0 };
    private void UpdateProgressView()
    {
        // Both bars start at initEx, so the green bar then animates away from the blue one.
        Progress_blue.sliderValue = Math.Max(initEx - minEx, 0) * 1.0f / (maxEx - minEx);
        Progress_green.sliderValue = Math.Max(initEx - minEx, 0) * 1.0f / (maxEx - minEx);
    }

    /// <summary>
    /// Stores the coach data globally, then refreshes whichever view is active and sends
    /// ENTER_MANAGE_PAGE_OK in both cases.
    /// </summary>
    void GetTeamCoachCallback(uint msgId, object msg)
    {
        GameInfo.mTeamCoach = msg as NetworkFrame.TeamCoach;
        if (mPosition >= 0)
        {   //升级界面
            InitInfo();
            LoadPortrait();
            UpdateProgressView();

            // initEx still holds the previous value at this point. A gain starts the avatar run,
            // sets t to 0 so Update animates, and holds the lock until Update ends it.
            if (curEx > initEx)
            {
                PlayAnim();
                t = 0;
                WaitFlower.get_single().begin_lock();
            }
        }
        else
        {   //选择界面
            UpdateSelectView();
        }
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_MANAGE_PAGE_OK);
    }

    /// <summary>
    /// Counts the thresholds reached, minus one, and clamps the result to [0, max]. It stops at the
    /// first threshold not reached, so the thresholds must be ascending. Example with thresholds 0,
    /// 100, 250, 500 and myex 260: reVal goes -1→0→1→2 and stops at 500, giving 2. Any myex below
    /// the first threshold gives -1, which is clamped to 0.
    /// </summary>
    public static int GetLevel(int myex, List<NetworkFrame.CoachInfo> coaches, int max)
    {
        int reVal = -1;
        foreach (var a in coaches)
        {
            if (myex >= a.ex)
                reVal++;
            else
                break;
        }
        return System.Math.Min(System.Math.Max(reVal, 0), max);
    }

    #region
    private void UpdateSelectView()
    {
        for (int i = 0; i < NewStaticData.Instance.CoachTexunList.data.Count; i++)
        {
            int position = NewStaticData.Instance.CoachTexunList.data[i]._id;
            // The list view always recomputes levels from the current experience, which overwrites
            // any cached values.
            mLevels[position] = GetLevel(GameInfo.mTeamCoach.my[position], NewStaticData.Instance.CoachTexunUpgradeList.data[position], MaxLV);
            CoachItems[position].SetInfo(NewStaticData.Instance.CoachTexunList.data[i], mLevels[position], GameInfo.mTeamCoach.my[position]);
        }
    }

    void GetTeamCoachErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);
        return;
    }
    #endregion

    /// <summary>
    /// Sets the position sprite, then loads a main texture and a mask texture for the portrait.
    /// Both arrive through callbacks, so the portrait updates once each load finishes.
    /// </summary>
    private void LoadPortrait()
    {
        switch (mPosition)
        {
            case 0:
                Position.spriteName = "PG";
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21432"), (tex) =>
                {
                    Portrait.mainTexture = tex;
                });
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21432_A"), (tex) =>
                {
                    Portrait.maskTexture = tex;
                });
                break;
            case 1:
                Position.spriteName = "SG";
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21348"), (tex) =>
                {
                    Portrait.mainTexture = tex;
                });
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21348_A"), (tex) =>
                {
                    Portrait.maskTexture = tex;
                });
                break;
            case 2:
                Position.spriteName = "SF";
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21137"), (tex) =>
                {
                    Portrait.mainTexture = tex;
                });
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21137_A"), (tex) =>
                {
                    Portrait.maskTexture = tex;
                });
                break;
            case 3:
                Position.spriteName = "PF";
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21039"), (tex) =>
                {
                    Portrait.mainTexture = tex;
                });
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21039_A"), (tex) =>
                {
                    Portrait.maskTexture = tex;
                });
                break;
            case 4:
                Position.spriteName = "C";
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21351"), (tex) =>
                {
                    Portrait.mainTexture = tex;
                });
                ResourceLoad.TextureHandler.Instance.LoadPortraitBig(("21351_A"), (tex) =>
                {
                    Portrait.maskTexture = tex;
                });
                break;
        }
    }

    /// <summary>
    /// Experience is copied into lastEx and initEx after InitInfo sets curEx, so entering the view
    /// shows both bars at the current value with no animation.
    /// </summary>
    void UpGrade(int pos)
    {
        mPosition = pos;
        SwitchView(2);
        LoadPortrait();
        Position.MakePixelPerfect();
        InitInfo();
        lastEx = initEx = curEx;
        UpdateProgressView();
    }

    void StartTrain()
    {
        // Opens the selection page with this position and its cached level. Back from that page
        // shows CoachTrainPage.
        UIHandler.Instance.ShowPage("CoachTrainSelectPage", delegate(GameObject page)
        {
            Single<UIHelper>.Instance.BackCallback = delegate
            {
                UIHandler.Instance.ShowPage("CoachTrainPage");
            };

            page.GetComponent<CoachTrainSelectPageController>().SetInfo(mPosition, mLevels[mPosition]);
        });
    }
}
