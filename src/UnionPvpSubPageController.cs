/*
 * Shows one stronghold, the one at UnionInfo.curUnionPvpPoint, with its five arenas, reward info
 * and the player's challenge cooldown. OnEnable shuffles the order of gym visuals, fills the
 * static reward text from UnionPvpPointsList and shows or hides the button by event period.
 * PageStart registers a timer that calls SyncData, and each reply goes to UnionPVPCallback, which
 * loads the city texture, fills the five units from server arenas or robots, restarts the cooldown
 * countdown and writes the hold-time lines. ResetCoolingTime pays to clear the cooldown and then
 * resyncs with the countdown off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;

public class UnionPvpSubPageController : Page
{
    public UILabel title;
    public UILabel tip;

    public List<PvpUnitController> units;

    public List<CommonUnitController> items;
    UnionPointsData pointData;

    public GameObject root;
    public UILabel Cost_Label;

    public UILabel Cooling_Time;
    public UILabel info1, info2, info3, info4;

    public UISprite icon;
    public UIButton btn;

    /// <summary>
    /// Captures the label color before changing isEnabled and restores it afterwards, so toggling
    /// the button leaves the label's color as it was.
    /// </summary>
    bool EnableBtn
    {
        set
        {
            if (btn.Label != null)
            {
                Color c = btn.Label.color;
                btn.isEnabled = value;
                btn.Label.color = c;
            }
            else
            {
                btn.isEnabled = value;
            }
        }
    }
    public UITexture CityTexture;
    /// <summary>
    /// Set by SyncData and read by ShowDynamicTime once the reply arrives; false hides the cooldown
    /// label and button.
    /// </summary>
    bool showTime ;

    /// <summary>
    /// A random permutation of 0–4, rebuilt in each OnEnable and passed per unit in
    /// UnionPVPCallback.
    /// </summary>
    List<int> gymOrder = new List<int>();

    void OnEnable()
    {
        gymOrder.Clear();
        List<int> gymOrderT = new List<int>();
        int ControllerIndex = 0;

        gymOrderT.Add(0);
        gymOrderT.Add(1);
        gymOrderT.Add(2);
        gymOrderT.Add(3);
        gymOrderT.Add(4);

        // Draws each entry from the values still left and removes it, so every value appears once;
        // e.g. picking index 2 of [0,1,2,3,4] takes 2 and leaves [0,1,3,4]. The clamp keeps the
        // index inside the shrinking list if the draw returns its upper bound.
        for (int i = 0; i < 5; i++)
        {
            ControllerIndex = UnityEngine.Random.RandomRange(0, 5 - i);
            if (ControllerIndex == 5 - i)
            {
                ControllerIndex = 5 - i - 1;
            }
            gymOrder.Add(gymOrderT[ControllerIndex]);
            gymOrderT.RemoveAt(ControllerIndex);
        }

        UIHandler.Instance.ShowControl("TopTitleControl", true);
        // Outside the event period the button and cooldown label are hidden.
        int taskType = GetActiveTypeById(700);
        if (ActiveTaskMgr.Instance.InEventPeriod((ActiveType)taskType))
        {
            btn.gameObject.SetActive(true);
            Cooling_Time.enabled = true;
        }
        else
        {
            btn.gameObject.SetActive(false);
            Cooling_Time.enabled = false;
        }
        UIHandler.Instance.SwitchBG("pvpBg", isAnim);
        // The static entry is looked up by stronghold index, not by arena index.
        pointData = NewStaticData.Instance.UnionPvpPointsList[UnionInfo.curUnionPvpPoint];
        title.text = pointData.areaName;

        // rewardInterval is split three ways: exactly 60 passes an empty argument, other multiples
        // of 60 pass the quotient (180 gives "3"), and anything else passes the raw value (90
        // gives "90") to a different string.
        if (pointData.rewardInterval == 60)
        {
            info2.text = NLocalizer.get_single().get_format_info(20000042, string.Empty);
        }
        else if (pointData.rewardInterval % 60 == 0)
        {
            int hours = pointData.rewardInterval / 60;
            info2.text = NLocalizer.get_single().get_format_info(20000042, hours.ToString());
        }
        else
        {
            info2.text = NLocalizer.get_single().get_format_info(20000045, pointData.rewardInterval.ToString());
        }


        // Only the first reward's a value is shown here; info3 and info4 stay empty until the
        // server reply fills them.
        info1.text = NLocalizer.get_single().get_format_info(20000041, pointData.reward[0].a.ToString());
        info3.text = string.Empty;
        info4.text = string.Empty;

        // The icon is set in the callback once the sprite for the first areaIcon entry is loaded.
        SpriteHandler.Instance.LoadIcon(pointData.areaIcon[0], (UIAtlas atlas, UIAtlas.Sprite sprite) =>
        {
            icon.atlas = atlas;
            icon.spriteName = sprite.name;
            icon.MakePixelPerfect();
        });
    }

    void OnDisable()
    {
        // The content root stays hidden until UnionPVPCallback shows it again.
        root.SetActive(false);
    }

    void SyncData(bool show=true)
    {
        showTime = show;
        NetworkArgument ni = new NetworkArgument();
        ni.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(Macros.NC_MSG_UNION_PVP_INDEX, ni, UnionPVPCallback);
    }

    public override void PageStart()
    {
        // Hides the city texture until a reply loads it, then registers a timer that calls
        // SyncData with the countdown on.
        CityTexture.enabled = false;
        TimerMgr.Instance.Wait(10, delegate
        {
            SyncData();
        }, true);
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

    void ShowDynamicTime()
    {
        // Removing any running countdown first keeps a single timer under this key across repeated
        // replies.
        TimerMgr.Instance.Remove("union_pvp_cooling_time");

        if (showTime)
        {
            TimerMgr.Instance.Wait(1, delegate
             {
                 // Each tick converts the server cdTime and compares it with the current server
                 // time; once it has passed, the label is cleared, the button hidden and the timer
                 // removed.
                 DateTime time = MonoTimer.ServerTimeToClientTimeBySecond(UnionInfo.pvpInfo.data.cdTime);
                 if (MonoTimer.CurServerTime >= time)
                 {
                     Single<GameCore.TimerMgr>.Instance.Remove("union_pvp_cooling_time");
                     Cooling_Time.text = string.Empty;
                     btn.gameObject.SetActive(false);
                 }
                 else
                 {
                     Debug.Log(">>>>>>>>>>>>>>btn.isEnabled = true");
                     // While the cooldown runs the button stays visible; 125 seconds left shows 2
                     // minutes and 5 seconds, with minutes taken from TotalMinutes so they are not
                     // capped at 59.
                     TimeSpan span = time - MonoTimer.CurServerTime;
                     Cooling_Time.text = NLocalizer.get_single().get_format_info(20000040, ((int)span.TotalMinutes).ToString(), Utility.FormatIndex2((int)span.Seconds).ToString());
                     btn.gameObject.SetActive(true);
                 }

             }, true, "union_pvp_cooling_time");
        }
        else
        {
            // With showTime false the cooldown label is cleared and the button hidden.
            Cooling_Time.text = string.Empty;
            btn.gameObject.SetActive(false);
        }
    }

    public void UnionPVPCallback(uint msgId, object msg)
    {

        // Quality 3 and 4 pick the purple and orange textures; quality 2 or any other value keeps
        // the blue one.
        string textureName = "clubcraft_bluecity";
        if (UnionInfo.curUnionPvpQuality == 2)
        {
            textureName = "clubcraft_bluecity";
        }
        else if (UnionInfo.curUnionPvpQuality == 3)
        {
            textureName = "clubcraft_purplecity";
        }
        else if (UnionInfo.curUnionPvpQuality == 4)
        {
            textureName = "clubcraft_orangecity";
        }

        // The texture is shown only once loading finishes.
        ResourceHandler.Instance.LoadUnionPvpCityTexture(textureName, (UnityEngine.Texture2D texture) => {
            CityTexture.enabled = true;
            CityTexture.mainTexture = texture;
        });

        if (!root.activeSelf)
        {
            root.SetActive(true);
        }

        // A message that is not a UnionPVPInfo leaves pvpInfo null.
        UnionInfo.pvpInfo = msg as UnionPVPInfo;
        // Arena ids for this stronghold are its index times five plus the slot, e.g. stronghold 2
        // covers 10 to 14; a slot with no server arena shows the robot at the same index.
        int idxBase = UnionInfo.curUnionPvpPoint * 5;
        for (int i = 0; i < 5; i++)
        {
            if (UnionInfo.pvpInfo.data.pointDic.ContainsKey(UnionInfo.curUnionPvpPoint)
                && UnionInfo.pvpInfo.data.pointDic[UnionInfo.curUnionPvpPoint].areaDic.ContainsKey(idxBase + i))
            {
                units[i].SetInfo(UnionInfo.pvpInfo.data.pointDic[UnionInfo.curUnionPvpPoint].areaDic[idxBase + i],
                    UnionInfo.curUnionPvpQuality, gymOrder[i]);
            }
            else
            {
                units[i].SetInfo(NewStaticData.Instance.PVPRobots[idxBase + i],
                    UnionInfo.curUnionPvpQuality, gymOrder[i]);
            }
        }

        // Runs after pvpInfo is stored, because the countdown reads cdTime from it.
        ShowDynamicTime();

        // The reset price grows linearly with resets used: base 10, increase 5 and cdCount 2 give
        // 20. ResetCoolingTime repeats the same formula.
        int price = NewStaticData.Instance.UnionPvpSystemConfig.cd_reset_base +
            NewStaticData.Instance.UnionPvpSystemConfig.cd_reset_increase * UnionInfo.pvpInfo.data.cdCount;
        Cost_Label.text = price.ToString();

        info3.text = string.Empty;
        info4.text = string.Empty;

        // Hold-time lines are only filled during the event period; otherwise info3 and info4 stay
        // empty.
        int taskType = GetActiveTypeById(700);
        if (ActiveTaskMgr.Instance.InEventPeriod((ActiveType)taskType))
        {
            if (UnionInfo.pvpInfo.data.pointDic.ContainsKey(UnionInfo.curUnionPvpPoint))
            {
                // info3 shows how long the player's own arena here has been held, found by
                // matching wuid to the player id; only the first match is used.
                foreach (UnionPVPArena arena in UnionInfo.pvpInfo.data.pointDic[UnionInfo.curUnionPvpPoint].areaDic.Values)
                {
                    if (arena.wuid == GameInfo.mPlayerID.ToString())
                    {
                        TimeSpan dir = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(arena.t);
                        int hour = (int)dir.TotalHours;
                        int minute = dir.Minutes;
                        // Over an hour uses the hours-and-minutes string, otherwise minutes only;
                        // minutes come from Minutes, so 1h 30m shows 1 and 30.
                        if (hour > 0)
                        {
                            info3.text = NLocalizer.get_single().get_format_info(20000050, hour.ToString(), minute.ToString());

                        }
                        else
                        {
                            info3.text = NLocalizer.get_single().get_format_info(20000043, minute.ToString());
                        }
                        break;
                    }
                }
            }


            // info4 shows how long the player's union has held the stronghold, measured from the
            // point's t.
            if (UnionInfo.pvpInfo.data.pointDic.ContainsKey(UnionInfo.curUnionPvpPoint)
                && UnionInfo.pvpInfo.data.pointDic[UnionInfo.curUnionPvpPoint].unId == UnionInfo.union_info._id)
            {
                TimeSpan span = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(UnionInfo.pvpInfo.data.pointDic[UnionInfo.curUnionPvpPoint].t);
                int hour = (int)span.TotalHours;
                int minute = span.Minutes;
                if (hour > 0)
                {
                    info4.text = NLocalizer.get_single().get_format_info(20000055, hour.ToString(), minute.ToString());
                }
                else
                {
                    info4.text = NLocalizer.get_single().get_format_info(20000054, minute.ToString());
                }
            }
        }


    }

    public void ShowAward()
    {
        // Fills the item popup with this stronghold's reward list once the control is created.
        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController ctrl = obj.GetComponent<ItemGroupInfoController>();
            ctrl.Init().SetItems(pointData.reward);
            ctrl.Title = NLocalizer.get_single().get_info(3000284);
            ctrl.Description = NLocalizer.get_single().get_info(3000245);
        });
    }
    public void OnBack()
    {
        UIManager.UIHandler.Instance.ShowPage("UnionPVPPage");
    }

    public void Award()
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty,
                NLocalizer.get_single().get_info(0));
    }

    public void ResetCoolingTime()
    {
        int price = NewStaticData.Instance.UnionPvpSystemConfig.cd_reset_base +
            NewStaticData.Instance.UnionPvpSystemConfig.cd_reset_increase * UnionInfo.pvpInfo.data.cdCount;

        // When the price exceeds GameInfo.Bank.jb a recharge dialog is shown and no request is
        // sent.
        if (price > GameInfo.Bank.jb)
        {
            UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, string.Empty,
                NLocalizer.get_single().get_info(615));
            return;
        }
        NetworkArgument ni = new NetworkArgument();
        ni.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(Macros.NC_MSG_UNION_PVP_RESET_CD, ni, ResetCoolingTimeCallback, ResetErrorTimeCallback);
    }

    void ResetErrorTimeCallback(uint msgId, object err)
    {
        // On failure the button is shown again.
        btn.gameObject.SetActive(true);
    }

    void ResetCoolingTimeCallback(uint msgId, object msg)
    {
        UnionPVPResetCD data = msg as UnionPVPResetCD;
        // Updates the bank from the reply, then resyncs with showTime false, so the cooldown label
        // is cleared and the button hidden.
        GameInfo.SetBankInfo(data.data.ii);
        SyncData(false);
    }

    void OnPressHelpBtn()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(20000037), NLocalizer.get_single().get_info(20000038), null);
    }
}
