/*
 * Builds the union PvE map state from a stage message. This covers stage ids, header texts, either
 * a remaining-challenges text or an event state text, one item model per PVERobot, and the next
 * and last event stages. The last event stage is persisted per player in PlayerPrefs, so each call
 * can tell which stage the previous call pointed to. The whole conversion sits in a try/catch that
 * only logs, so an exception partway leaves the fields partly updated.
 */
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using New = GameCore.NewStaticData;
using UnityEngine;
using System;

public class UnionPveMapModel
{
    public List<UnionPveStageItemModel> StageItemModelList = new List<UnionPveStageItemModel>();
    public int SelectedStageId;
    public int PrevStageId;
    public int ProgressStageId;
    public int HighlightStageId;

    public int EventStage;
    /// <summary>
    /// The backing fields for NextEventStage and LastEventStage, set only at the end of
    /// ConvertFrom.
    /// </summary>
    private int _nextEventStage = 0;
    private int _lastEventStage = 0;

    public string ChallengeLeft;
    public string PveEventState;
    public string TitleLabel;
    public string BackBtnLabel;
    public string AHBtnLabel;

    public int NextEventStage
    {
        get
        {
            return _nextEventStage;
        }
    }

    public int LastEventStage
    {
        get
        {
            return _lastEventStage;
        }
    }

    /// <summary>
    /// The key includes the player id, so each player on the same device keeps a separate value. 0
    /// means nothing is stored.
    /// </summary>
    public int ClientLastEventStage
    {
        get
        {
            return PlayerPrefs.GetInt("ClientLastEventStageId" + GameInfo.mPlayerID.ToString(), 0);
        }
        set
        {
            PlayerPrefs.SetInt("ClientLastEventStageId" + GameInfo.mPlayerID.ToString(), value);
        }
    }

    public void ConvertFrom(MsgUnionPveStageInfo msgInfo)
    {
        try
        {
            SelectedStageId = msgInfo.data.unionInfo.selPveGk;
            PrevStageId = msgInfo.data.unionInfo.pvePreGkId;
            ProgressStageId = msgInfo.data.unionInfo.pveGk;
            HighlightStageId = UnionTourController.Instance.ValidStage;
            TitleLabel = NLocalizer.get_single().get_info(3000201);
            BackBtnLabel = NLocalizer.get_single().get_info(3000148);
            AHBtnLabel = NLocalizer.get_single().get_info(3000308);
            EventStage = 0;
            // EventStage stays 0 when the message has no pveResult, which affects the next-stage
            // choice below.
            if (msgInfo.data.pveResult != null)
            {
                EventStage = msgInfo.data.pveResult.gkId;
            }
            bool clientSelected = false;
            // During the Type21 event period with a pveUser, remaining challenges are the daily
            // limit minus used, floored at 0. A limit of 3 with 5 used gives 0.
            if (ActiveTaskMgr.Instance.InEventPeriod(ActiveType.Type21) && msgInfo.data.pveUser != null)
            {
                ChallengeLeft = string.Format(NLocalizer.get_single().get_info(3000275),
                    Mathf.Max(0, NewStaticData.Instance.UnionPveSystemConfig.challenge_number_per_day - msgInfo.data.pveUser.c));
                PveEventState = string.Empty;
            }
            else
            {
                // Otherwise a window is built from the first Type21 task, starting open_time[2]
                // hours and open_time[3] minutes after today's start and lasting bet_during
                // minutes. Values 20 and 30 give a 20:30 start. Without such a task, begin and end
                // both stay at today's start.
                DateTime eventBeginTime = MonoTimer.ServeTimeToday;
                DateTime eventEndTime = MonoTimer.ServeTimeToday;
                if (ActiveTaskMgr.Instance.GetEventTasks(ActiveType.Type21).Count > 0)
                {
                    ActivityTask activity = ActiveTaskMgr.Instance.GetEventTasks(ActiveType.Type21)[0];
                    if (activity.open_time != null && activity.open_time.Count >= 4)
                    {
                        eventBeginTime = MonoTimer.ServeTimeToday.AddSeconds(3600 * activity.open_time[2] + 60 * activity.open_time[3]);
                        eventEndTime = eventBeginTime.AddSeconds(NewStaticData.Instance.UnionPveSystemConfig.bet_during * 60);
                    }
                }
                ChallengeLeft = string.Empty;
                // Inside that window the event text 3000335 shows. Outside it, if no stage is
                // selected and the player is the union's l, prompt 3000277 shows and
                // clientSelected marks the highlighted stage as pointed.
                if (eventBeginTime <= MonoTimer.CurServerTime && MonoTimer.CurServerTime <= eventEndTime)
                {
                    PveEventState = NLocalizer.get_single().get_info(3000335);
                }
                else
                {
                    PveEventState = string.Empty;
                    if (msgInfo.data.unionInfo.selPveGk == 0 && GameInfo.mPlayerID == UnionInfo.union_info.l)
                    {
                        PveEventState = NLocalizer.get_single().get_info(3000277);
                        clientSelected = true;
                    }
                }
            }            

            StageItemModelList.Clear();
            // One model per PVERobot, in the enumeration order of the dictionary's values.
            foreach (PVERobot robot in NewStaticData.Instance.PVERobots.Values)
            {
                UnionPveStageItemModel model = new UnionPveStageItemModel();
                model.StageId = robot._id;
                model.StageIcon = robot.i;
                model.IsHighlight = robot._id == HighlightStageId;
                if (model.IsHighlight && clientSelected)
                {
                    model.IsPointed = true;
                }
                else
                {
                    model.IsPointed = false;
                }
                // A stage is darkened when its id is beyond the union's progress.
                model.IsDarked = (ProgressStageId < robot._id);
                // With a pveUser, or once a stage is selected, only the highlighted stage is
                // clickable. With neither, every stage up to the progress stage is clickable.
                if (msgInfo.data.pveUser != null)
                {
                    model.IsColliderEnabled = robot._id == HighlightStageId;
                }
                else
                {
                    if (SelectedStageId == 0)
                    {
                        model.IsColliderEnabled = ProgressStageId >= robot._id;
                    }
                    else
                    {
                        model.IsColliderEnabled = robot._id == HighlightStageId;
                    }
                }
                StageItemModelList.Add(model);
            }
            // The next stage is EventStage when nonzero. Otherwise it is the tour controller's
            // progress stage if nothing is selected, else the selected stage.
            if (EventStage != 0)
            {
                _nextEventStage = EventStage;
            }
            else if (SelectedStageId == 0)
            {
                _nextEventStage = UnionTourController.Instance.ProgressStage;
            }
            else
            {
                _nextEventStage = SelectedStageId;
            }
            // The last stage is the progress stage when nothing is selected. Otherwise it is the
            // stored client value if nonzero, else PrevStageId if nonzero, else ProgressStageId.
            if (SelectedStageId == 0)
            {
                _lastEventStage = UnionTourController.Instance.ProgressStage;
            }
            else if(ClientLastEventStage==0)
            {
                if (PrevStageId != 0)
                    _lastEventStage = PrevStageId;
                else
                    _lastEventStage = ProgressStageId;
            }
            else
            {
                _lastEventStage = ClientLastEventStage;
            }
            // Stored after the last stage is read, so the next call sees this call's next stage.
            // For example, a first call with next 4 makes a later call's last 4, when a stage is
            // selected.
            ClientLastEventStage = _nextEventStage;
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}
