using UnityEngine;

using System;
using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Shows one donation option: the cost item, two reward amounts and the remaining number of
/// donations. It checks the player's balance, sends the donation request and, on success, applies
/// the cost and rewards locally before telling the page controller.
/// </summary>
public class UnionBuildItemController : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel NumLabel;
    public UISprite IconSprite;
    public UILabel DesLabel1;
    public UILabel DesLabel2;
    public UISprite DesSprite1;
    public UISprite DesSprite2;
    public GameObject ButtonGo;
    public UILabel LifeLabel;

    StaticUnionDenoteInfo mInfo;
    /// <summary>
    /// Donations left at this tier; the page passes 0 when no further tier exists.
    /// </summary>
    int mLife;

    public void SetInfo(StaticUnionDenoteInfo _info, int _life)
    {
        mInfo = _info;
        mLife = _life;

        TitleLabel.text = GameCore.NewStaticData.Instance.GetName(mInfo.cost[0].i);
        NumLabel.text = "x " + mInfo.cost[0].a.ToString();
        ResourceLoad.SpriteHandler.Instance.LoadIcon(mInfo.cost[0].i, (atlas, sprite) =>
        {
            IconSprite.atlas = atlas;
            IconSprite.SetAtlasSprite(sprite);
            IconSprite.Make3DPixelPerfect();
        });
        // Both reward lines use the same format, with p[0].a and u[0].a.
        DesLabel1.text = string.Format(NLocalizer.get_single().get_info(9010158),mInfo.p[0].a);
        DesLabel2.text = string.Format(NLocalizer.get_single().get_info(9010158), mInfo.u[0].a);
        // At the union's maximum level the second reward is hidden.
        DesLabel2.enabled = !UnionInfo.level_max();
        DesSprite2.enabled = !UnionInfo.level_max();
        LifeLabel.text = mLife.ToString();
        // The button is shown only while donations remain.
        ButtonGo.SetActive(mLife > 0);
    }

    public void OnPressDonateBtn()
    {
        if (mLife > 0)
        {
            // Checks the balance that matches the cost item and shows a dialog and returns if it
            // is short. An item type not listed here skips the check and goes straight to the
            // request.
            switch ((GameCore.BankAttType)mInfo.cost[0].i)
            {
                case GameCore.BankAttType.Money_Coin:
                    {
                        if (GameCore.GameInfo.Bank.jb < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, null, 615, false);
                            return;
                        }
                        break;
                    }
                case GameCore.BankAttType.Qiupiao:
                    {
                        if (GameCore.GameInfo.Bank.QiuPiao < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, 53157);
                            return;
                        }
                        break;
                    }
                case GameCore.BankAttType.Game_Coin:
                    {
                        if (GameCore.GameInfo.Bank.yb < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, null, 614, false);
                            return;
                        }
                        break;
                    }
                case GameCore.BankAttType.Zhufu_Stone:
                    {
                        if (GameCore.GameInfo.Bank.Zhufu_Stone < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, 9010114);
                            return;
                        }
                        break;
                    }
                case GameCore.BankAttType.Soel_Stone:
                    {
                        if (GameCore.GameInfo.Bank.Soal_Stone < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, 9010115);
                            return;
                        }
                        break;
                    }
                case GameCore.BankAttType.Xunlian_Point:
                    {
                        if (GameCore.GameInfo.Bank.xd < mInfo.cost[0].a)
                        {
                            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, 9010113);
                            return;
                        }
                        break;
                    }
            }
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            // "c" carries the option's type t, which the page later uses as a 1-based slot number.
            arg.AddParam("c", mInfo.t.ToString());

            // Success goes to donate_del; errors go to the union's shared error handler.
            NetworkHandler.Instance.Request(169019u, arg, donate_del, UnionInfo.default_union_error_logic);
        }
    }

    private void donate_del(uint msgid, object _msg)
    {
        MsgUnionSimpleInfo msg = (MsgUnionSimpleInfo)_msg;
        // Only a reply of 1 changes anything; any other value leaves all local state untouched.
        if (msg.data == 1)
        {
            // Deducts the same amount from the same balance that OnPressDonateBtn checked, so the
            // local bank matches the server without a new fetch.
            switch ((GameCore.BankAttType)mInfo.cost[0].i)
            {
                case GameCore.BankAttType.Money_Coin:
                    {
                        GameCore.GameInfo.Bank.jb -= mInfo.cost[0].a;
                        break;
                    }
                case GameCore.BankAttType.Qiupiao:
                    {
                        GameCore.GameInfo.Bank.QiuPiao -= mInfo.cost[0].a;
                        break;
                    }
                case GameCore.BankAttType.Game_Coin:
                    {
                        GameCore.GameInfo.Bank.yb -= mInfo.cost[0].a;
                        break;
                    }
                case GameCore.BankAttType.Zhufu_Stone:
                    {
                        GameCore.GameInfo.Bank.Zhufu_Stone -= mInfo.cost[0].a;
                        break;
                    }
                case GameCore.BankAttType.Soel_Stone:
                    {
                        GameCore.GameInfo.Bank.Soal_Stone -= mInfo.cost[0].a;
                        break;
                    }
                case GameCore.BankAttType.Xunlian_Point:
                    {
                        GameCore.GameInfo.Bank.xd -= mInfo.cost[0].a;
                        break;
                    }
            }
            // Adds u[0].a to union experience and p[0].a to the player's contribution, the same
            // two amounts shown in the reward labels.
            UnionInfo.union_info.u.exp += mInfo.u[0].a;
            GameCore.GameInfo.Bank.julebu_gx += mInfo.p[0].a;
            // The page then bumps the donation count for type t and redraws all three options with
            // the bar animating.
            UnionBuildPageController.get_single().donate_finish(mInfo.t);
            TopTitleController top = TopTitleController.Instance;
            if (top != null)
            {
                top.UpdateView();
            }
        }
    }
}

/// <summary>
/// Page showing union level, experience progress and three donation options. PageStart fetches the
/// donation counts; get_donate_del stores them, redraws and reveals Root. Update eases the
/// experience bar toward its target; donate_finish bumps a count after a successful donation and
/// redraws without snapping, so the bar animates.
/// </summary>
public class UnionBuildPageController : Page
{
    /// <summary>
    /// Bar fill per second; a full bar takes 4 seconds.
    /// </summary>
    const float mc_speed = 0.25f;

    public GameObject Root;

    public UILabel UnionLevelNumLabel;

    public UISprite BarFrontSprite;
    public UISprite BarBgSprite;
    public UILabel BarLabel;

    public GameObject CurLevelGo;
    public UILabel CurLevelTitleLabel;
    public UILabel CurLevelDesLabel;

    public GameObject NextLevelGo;
    public UILabel NextLevelTitleLabel;
    public UILabel NextLevelDesLabel;

    public GameObject ArrowGo;
    public Vector3 CenterLevelGoPos = new Vector3(240.0f, 0.0f, 0.0f);

    public UILabel UnionPtsLabel;
    public List<UnionBuildItemController> ControllerList = new List<UnionBuildItemController>();

    /// <summary>
    /// Cached on the first get_single call.
    /// </summary>
    private static UnionBuildPageController instance = null;

    /// <summary>
    /// Per-type donation counts; data[i].a is how many donations of type i + 1 were made.
    /// </summary>
    MsgUnionDenoteInfo m_denote_info = null;
    float m_progress = 0.0f;
    float m_target_progress = 0.0f;

    /// <summary>
    /// Looks the page up with FindObjectOfType on first use and caches it. If none is found it logs
    /// an error and returns null.
    /// </summary>
    public static UnionBuildPageController get_single()
    {
        if (!instance)
        {
            instance = GameObject.FindObjectOfType(typeof(UnionBuildPageController)) as UnionBuildPageController;
            if (!instance)
                Debug.LogError("There needs to be one active test script on a UnionBuildPageController in your scene.");
        }
        return instance;
    }

#region life cycle
    void OnEnable()
    {
        // Root stays hidden until the donation data arrives in get_donate_del.
        Root.SetActive(false);
        UIManager.UIHandler.Instance.SwitchBG("union_bg", this.isAnim);
    }
    void OnDisable()
    {
        Root.SetActive(false);
    }
    #endregion
    private void Update()
    {
        // Below the target the bar grows and stops exactly at it. Above it (after a level-up
        // lowered the offset) the bar keeps growing past 1, wraps to 0 and then climbs to the
        // target. From 0.9 to a target of 0.2, that takes about 0.4 s up to the wrap and 0.8 s
        // more.
        if (m_progress != m_target_progress)
        {
            if (m_progress < m_target_progress)
            {
                m_progress += mc_speed * Time.deltaTime;
                if (m_progress > m_target_progress)
                {
                    m_progress = m_target_progress;
                }
            }
            else
            {
                m_progress += mc_speed * Time.deltaTime;
                if (m_progress > 1.0f)
                {
                    m_progress = 0.0f;
                }
            }
            refresh_bar();
        }
    }
    #region implemention

    public override void PageStart()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169018u, arg, get_donate_del, UnionInfo.default_union_error_logic);
    }
    #endregion
    private void get_donate_del(uint _mid, object _msg)
    {        
        // The cast throws if the reply is of another type.
        m_denote_info = (MsgUnionDenoteInfo)_msg;
        refresh_all(true);
        Root.SetActive(true);
    }

    public void donate_finish(int _t)
    {
        // _t is 1-based, so type 1 updates data[0].
        m_denote_info.data[_t - 1].a++;
        refresh_all(false);
    }

    private void refresh_bar()
    {
        // Clamps progress to 0–1 before scaling, so the front sprite never gets wider than the
        // background.
        m_progress = Mathf.Clamp01(m_progress);
        BarFrontSprite.transform.localScale = new Vector3(BarBgSprite.transform.localScale.x * m_progress, BarFrontSprite.transform.localScale.y, BarFrontSprite.transform.localScale.z);
    }

    /// <summary>
    /// _force snaps the bar to the new target on first load; otherwise Update animates toward it.
    /// </summary>
    private void refresh_all(bool _force)
    {
        refresh_money();
        int cur_level = UnionInfo.get_level();
        UnionLevelNumLabel.text = cur_level.ToString();
        m_target_progress = UnionInfo.get_exp_offset();
        BarLabel.text = UnionInfo.get_exp_string();
        if(_force)
        {
            m_progress = m_target_progress;
        }
        refresh_bar();
        CurLevelTitleLabel.text = NLocalizer.get_single().get_format_info(3000214, cur_level);
        CurLevelDesLabel.text = GameCore.NewStaticData.Instance.UnionLevel.data[cur_level].d;
        // The next-level text is shown only when a higher row exists in UnionLevel.data.
        if (cur_level < GameCore.NewStaticData.Instance.UnionLevel.data.Count - 1)
        {
            NextLevelTitleLabel.text = NLocalizer.get_single().get_format_info(3000214, cur_level + 1);
            NextLevelDesLabel.text = GameCore.NewStaticData.Instance.UnionLevel.data[cur_level+1].d;
        }
        else
        {
            NextLevelTitleLabel.text = string.Empty;
            NextLevelDesLabel.text = string.Empty;
        }

        // Three donation types. With a donations made, the next tier is a + 1 and the count left
        // is Count - 1 - a. For Count 6 and a 2 that is tier 3 with 3 left. Once a + 1 reaches
        // Count, the last tier is shown with 0 left, which hides its button.
        for (int i = 0; i < 3; ++i)
        {
            if (m_denote_info.data[i].a + 1 >= GameCore.NewStaticData.Instance.UnionDenote[i].Count)
            {
                ControllerList[i].SetInfo(GameCore.NewStaticData.Instance.UnionDenote[i][GameCore.NewStaticData.Instance.UnionDenote[i].Count - 1], 0);
            }
            else
            {
                ControllerList[i].SetInfo(GameCore.NewStaticData.Instance.UnionDenote[i][m_denote_info.data[i].a + 1], GameCore.NewStaticData.Instance.UnionDenote[i].Count - 1 - m_denote_info.data[i].a);
            }
        }


        // At max level only the current-level block is shown, moved to CenterLevelGoPos; otherwise
        // it returns to the origin beside the arrow and next-level block.
        if (UnionInfo.level_max())
        {
            ArrowGo.SetActive(false);
            NextLevelGo.SetActive(false);
            CurLevelGo.transform.localPosition = CenterLevelGoPos;
        }
        else
        {
            ArrowGo.SetActive(true);
            NextLevelGo.SetActive(true);
            CurLevelGo.transform.localPosition = Vector3.zero;
        }
    }

    private void refresh_money()
    {
        UnionPtsLabel.text = GameCore.GameInfo.Bank.julebu_gx.ToString();
    }

    /// <summary>
    /// Forwards to the item controller at key (0–2).
    /// </summary>
    private void OnPressDonateBtn(int key)
    {
        ControllerList[key].OnPressDonateBtn();
    }
}
