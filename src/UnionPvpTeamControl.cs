/*
 * Displays one opponent team, either a union's arena or a robot, and sends the challenge against
 * it. Both SetInfo overloads cancel the "UnionPVPWaitTime" countdown, fill the labels, remember
 * the target id and wuid, and pass units, strategy and skills to Init. Challenge checks the
 * player's cooldown and the event period before sending id and wuid. The reply becomes the replay
 * and reward data for MatchReadyPage.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using System;
using NetworkFrame;
using UIManager;

public class UnionPvpTeamControl : MonoBehaviour {

    public FlagControl flagControl;
    public UILabel unionName;
    public UILabel teamName;
    public UILabel tip;
    public UILabel time;

    /// <summary>
    /// Owner id sent with the challenge; it is "0" for robots.
    /// </summary>
    private string wuid;

    public GameObject title;

    /// <summary>
    /// Seconds since the arena's t, advanced by the countdown; 0 for robots.
    /// </summary>
    int t;

    /// <summary>
    /// Arena or robot id sent as "id" in the challenge.
    /// </summary>
    int id;

    public GameObject Btn;
    /// <summary>
    /// Event type looked up once in Awake and used for the button and challenge checks.
    /// </summary>
    int taskType;



    public UISprite StrategySprite;

    public List<PortraitUnitUSController> UnitControllerList = new List<PortraitUnitUSController>();

    public List<GameObject> SkillGoList = new List<GameObject>();

    public void SetInfo(UnionPVPArena arena)
    {
        TimerMgr.Instance.Remove("UnionPVPWaitTime");
        // A countdown runs only while the arena is still within arena_cooldown_sec of its t: with
        // a cooldown of 300 and t of 120 it starts at 180 and decrements each tick, clearing the
        // label and removing itself at 0.
        t = (int)(MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(arena.t)).TotalSeconds;
        if (t < NewStaticData.Instance.UnionPvpSystemConfig.arena_cooldown_sec && t > 0)
        {
            int delta = NewStaticData.Instance.UnionPvpSystemConfig.arena_cooldown_sec - t;
            TimerMgr.Instance.Wait(1, delegate { 
                delta--;
                t++;
                time.text = NLocalizer.get_single().get_info(3000299) + ":" + delta.ToString();
                if (delta <= 0)
                {
                    TimerMgr.Instance.Remove("UnionPVPWaitTime");
                    time.text = string.Empty;
                }
            }, true , "UnionPVPWaitTime");
        }
        else
        {
            time.text = string.Empty;
        }

        id = arena._id;
        if (flagControl != null)
        {
            // int.Parse throws if unIcon is not numeric.
            flagControl.SetFlag(int.Parse(arena.unIcon));
        }
            tip.text = string.Empty;
            unionName.text = NLocalizer.get_single().get_info(3000297) + arena.unName;
            wuid = arena.wuid;
            teamName.text = NLocalizer.get_single().get_info(3000298) + arena.n;
        Init(arena.cards,arena.strT,arena.skill);
    }

    public void Awake()
    {
        taskType = GetActiveTypeById(700);
    }

    public int GetActiveTypeById(int id)
    {
        int t = -1;
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task._id == id)
            {
                t = task.t;
                break;
            }
        }
        return t;
    }

    public void OnDisable()
    {
        // Stops the countdown so it does not keep writing to the label while hidden.
        TimerMgr.Instance.Remove("UnionPVPWaitTime");
    }

    public void SetInfo(PVPRobot robot)
    {
        TimerMgr.Instance.Remove("UnionPVPWaitTime");
        id = robot.id;
        wuid = "0";
        flagControl.SetFlag(robot.i);
        tip.text = string.Empty;
        time.text = string.Empty;
        unionName.text = NLocalizer.get_single().get_info(3000297) + robot.n;
        teamName.text = string.Empty;

        // Robots have no strategy or skills, so Init hides the strategy sprite and every skill
        // slot.
        Init(robot.cards,-1,null);

        t = 0;
    }



    void Init(List<CardUnit> units, int strategy, List<skillEle> skill)
    {
        if (ActiveTaskMgr.Instance.InEventPeriod((ActiveType)taskType))
        {
            Btn.SetActive(true);
        }
        else
        {
            Btn.SetActive(false);
        }

        // Five unit slots are handled; a slot shows a card only if both the controller list and
        // units reach that index.
        for (int i = 0; i < 5; i++)
        {
            if (i < UnitControllerList.Count && i < units.Count)
            {
                UnitControllerList[i].gameObject.SetActive(true);
                UnitControllerList[i].SetCardUnit(units[i], units[i].c);
            }
            else
            {
                UnitControllerList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 5; i++)
        {
            if (skill != null)
            {

                if (i < SkillGoList.Count && i < skill.Count)
                {
                    // A skill slot is shown only for an id above 0; its icon name is the first i
                    // value of the first data entry for that skill id.
                    if (skill[i].i > 0)
                    {
                        SkillGoList[i].SetActive(true);
                        SkillGoList[i].transform.FindChild("Level").GetComponent<UILabel>().text = skill[i].lv.ToString();
                        SkillGoList[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = NewStaticData.Instance.SkillDataList.GetElement<int, List<NetworkFrame.CommonSkillData>>(skill[i].i)[0].i[0].ToString();
                    }
                    else
                    {
                        SkillGoList[i].SetActive(false);
                    }
                }
                else
                {
                    SkillGoList[i].SetActive(false);
                }
            }
            else
            {
                SkillGoList[i].SetActive(false);
            }
        }

        // Strategies above 0 show sprite "Temp_icon 0" plus the number, e.g. 3 gives "Temp_icon
        // 03".
        if (strategy > 0)
        {
            StrategySprite.enabled = true;
            StrategySprite.spriteName = "Temp_icon 0" + strategy;
        }
        else
        {
            StrategySprite.enabled = false;
        }
    }

    void Challenge()
    {
        // Blocked with a popup while the cooldown in UnionInfo.pvpInfo runs, and with a dialog
        // outside the event period; otherwise the request carries uid, id and wuid.
        if (MonoTimer.CurServerTime < MonoTimer.ServerTimeToClientTimeBySecond(UnionInfo.pvpInfo.data.cdTime))
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(3000300));
        }
        else
        {
            if (ActiveTaskMgr.Instance.InEventPeriod((ActiveType)taskType))
            {
                NetworkArgument ni = new NetworkArgument();
                ni.AddParam("uid", GameInfo.mUserID.ToString());
                ni.AddParam("id", id.ToString());
                ni.AddParam("wuid", wuid);
                NetworkHandler.Instance.Request(Macros.NC_MSG_UNION_PVP_CHALLENGE, ni, ChallengeCallback);
            }
            else
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, 3000255, false);
            }
        }
    }

    void Close()
    {
        UIManager.UIHandler.Instance.HideControl("PvpChallengeControl");
    }

    void ChallengeCallback(uint msgId, object msg)
    {
        // The explicit cast throws if the reply is not a UnionPVPFighting.
        UnionPVPFighting data = (UnionPVPFighting)msg;
        GameInfo.mReplayInfo = data.data.replay;
        // mRewardInfo.i1 is computed from the bank before AddItems applies the rewards.
        GameInfo.mRewardInfo.i1 = GameInfo.GetAddedBankInfo(data.data.rewards.i1);
        GameInfo.AddItems(data.data.rewards.i1, data.data.rewards.i2, data.data.rewards.cards);
        GameInfo.mRewardInfo.i2 = data.data.rewards.i2;
        GameInfo.mRewardInfo.unionFall = data.data.rewards.uI1;
        GameInfo.mReplayType = REPLAY_TYPE.UNION_PVP;
        UIHandler.Instance.ShowPage("MatchReadyPage");
    }

}
