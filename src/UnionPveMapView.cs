/*
 * Renders the union PVE map from a UnionPveMapModel. SyncDataToUI gives each stage model to the
 * pre-placed stage view with the same StageIcon, then fills the header labels. It also either
 * starts a repeating named timer that rewrites the event countdown or stops that timer. When the
 * last and next event stages differ, a flight animation runs between their views and highlights
 * the next stage on arrival. Afterwards the draggable panel scrolls to the highlighted stage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnionPveMapView : GUIView<UnionPveMapModel>
{
    public GameObject ListRoot;
    public UILabel ChallengeLeft;
    public GameObject ChallengeObject;
    public UILabel StateLabel;
    public GameObject StateObject;
	public UILabel TitleLabel;
    public UILabel AHBtnLabel;
    public FlightFly FlightObject;
    public UIDraggablePanel DraggablePanel;
    /// <summary>
    /// Filled once in Awake from ListRoot's children; models are matched onto this fixed set of
    /// views rather than spawning new ones.
    /// </summary>
    List<UnionPveStageItemView> _stageItems = new List<UnionPveStageItemView>();
    /// <summary>
    /// The same key is used by the Wait that starts the countdown and by the Stop that cancels it.
    /// </summary>
    string _tickEventName = "PveStateTick";

    private void Awake()
	{
        _stageItems = ListRoot.GetComponentsInChildren<UnionPveStageItemView>().ToList<UnionPveStageItemView>();
	}

    private void OnEnable()
    {
        Single<UIManager.UIHelper>.Instance.BackCallback = GoBack;
    }

    private void OnDisable()
    {
        Single<UIManager.UIHelper>.Instance.BackCallback = null;
    }

    public override void SyncDataToUI()
    {
        // A stage change is about to animate, so every highlight is cleared; the flight's finish
        // handler then lights only the destination stage.
        if (_data.LastEventStage != _data.NextEventStage)
        {
            for(int i = 0; i < _data.StageItemModelList.Count; i++)
            {
                _data.StageItemModelList[i].IsHighlight = false;
            }
        }
        for (int i = 0; i < _data.StageItemModelList.Count; i++)
        {
            // Views match on StageIcon, which each view reads from its placeholder texture name in
            // Awake; a model whose icon has no view is skipped.
            UnionPveStageItemView stageItem = _stageItems.Find( (UnionPveStageItemView stageView) =>{
                return stageView.StageIcon == _data.StageItemModelList[i].StageIcon; 
            });

            if (stageItem != null)
            {
                stageItem.Data = _data.StageItemModelList[i];
            }
        }

        StateObject.SetActive(true);
        // If the model already holds a state string, the else branch stops any tick registered
        // under _tickEventName.
        if(string.IsNullOrEmpty(_data.PveEventState))
        {
            ActiveType curActType = ActiveType.Type21;
            bool isActive = false;
            StateObject.SetActive(true);
            // Starting at MinValue makes the first tick treat the boundary as passed, so it
            // fetches a real end or start time.
            System.DateTime next = System.DateTime.MinValue;

            isActive = ActiveTaskMgr.Instance.InEventPeriod(curActType);
            if (isActive)
            {
                _data.PveEventState = NLocalizer.Instance.get_info(3000093);
            }
            else
            {
                _data.PveEventState = NLocalizer.Instance.get_info(3000348);
            }
            // The callback captures next, isActive and curActType, so their values persist from
            // one tick of the named timer to the next.
            Single<GameCore.TimerMgr>.Instance.Wait(1, () => {
                // Once the stored boundary has passed, the event period is checked again: inside
                // it the countdown targets this period's end, outside it the next start.
                if (next <= MonoTimer.CurServerTime)
                {
                    if (ActiveTaskMgr.Instance.InEventPeriod(curActType))
                    {
                        isActive = true;
                        next = ActiveTaskMgr.Instance.ThisEndTime(curActType);
                    }
                    else
                    {
                        isActive = false;
                        next = ActiveTaskMgr.Instance.NextStartTime(curActType);
                    }
                }
                // (int)TotalHours counts whole hours including days, so 1 day 2 h 5 min left puts
                // 26 in the hours slot, while Minutes and Seconds stay within 0–59.
                System.TimeSpan timeSpan = next - MonoTimer.CurServerTime;
                if (isActive)
                {
                    StateLabel.text = NLocalizer.Instance.get_info(3000093) + Utility.FormatIndex2((int)timeSpan.TotalHours) + ":" + Utility.FormatIndex2(timeSpan.Minutes) + ":" + Utility.FormatIndex2(timeSpan.Seconds);
                }
                else
                {
                    StateLabel.text = NLocalizer.Instance.get_info(3000348) + Utility.FormatIndex2((int)timeSpan.TotalHours) + ":" + Utility.FormatIndex2(timeSpan.Minutes) + ":" + Utility.FormatIndex2(timeSpan.Seconds);
                }

                // Writing the text back keeps the model's state non-empty, so the StateLabel
                // assignment below and any later sync show the latest tick.
                _data.PveEventState = StateLabel.text;

                
            }, true, _tickEventName);
        }
        else
        {
            Single<GameCore.TimerMgr>.Instance.Stop(_tickEventName);
         }
        
		TitleLabel.text = _data.TitleLabel;
        AHBtnLabel.text = _data.AHBtnLabel;
        ChallengeLeft.text = _data.ChallengeLeft;
        StateLabel.text = _data.PveEventState;
        ChallengeObject.SetActive(!string.IsNullOrEmpty(_data.ChallengeLeft));

        // This must run after the views receive their models, because it finds the start and end
        // views by Data.StageId.
        PlayAnimation();
        AimHighlightStage();
    }

    /// <summary>
    /// Scans the static event list and returns the t field of the first entry with this id, or -1
    /// when none matches.
    /// </summary>
    public int GetActiveTypeById(int id)
    {
        int type = -1;
        foreach (NetworkFrame.ActivityTask info1 in GameCore.NewStaticData.Instance.EventList)
        {
            if (info1._id == id)
            {
                type = info1.t;
                break;
            }
        }

        return type;
    }

    void PlayAnimation()
    {
        if (_data.LastEventStage != _data.NextEventStage)
        {
            // Both ends default to this view's own object, so a stage id with no matching view
            // makes the flight start or end at the map root.
            GameObject startObj = base.gameObject;
            GameObject endObj = base.gameObject;
            foreach(UnionPveStageItemView stageItem in _stageItems)
            {
                if(stageItem.Data.StageId == _data.LastEventStage)
                {
                    startObj = stageItem.gameObject;
                }
                if(stageItem.Data.StageId == _data.NextEventStage)
                {
                    endObj = stageItem.gameObject;
                }
            }

            FlightObject.gameObject.SetActive(true);
            FlightObject.StartObject = startObj;
            FlightObject.EndObject = endObj;
            // On arrival the flight hides itself, lights the next stage and records it as
            // ClientLastEventStage in the model.
            FlightObject.onFinished = (UITweener tween) => {
                    
                FlightObject.gameObject.SetActive(false);
                foreach (UnionPveStageItemView stageItem in _stageItems)
                {
                    if (stageItem.Data.StageId == _data.NextEventStage)
                    {
                        stageItem.HighlightSprite.gameObject.SetActive(true);
                    }
                }
                _data.ClientLastEventStage = _data.NextEventStage;
            };
            FlightObject.PlayAnimation();
        }
    }

    void AimHighlightStage()
    {
        // An id of 0 means there is nothing to centre on; an id with no matching view also leaves
        // the panel where it is.
        if(_data.HighlightStageId != 0)
        {
            GameObject itemObj = null;
            foreach (UnionPveStageItemView stageItem in _stageItems)
            {
                // This compares the view's own StageId, resolved in Awake from static data, not
                // the id in its assigned model.
                if (stageItem.StageId == _data.HighlightStageId)
                {
                    itemObj = stageItem.gameObject;
                }
            }

            if (itemObj == null)
                return;

            // The offset to the stage is divided by the panel's world x-scale to turn world units
            // into panel units; RestrictWithinBounds then clamps the scroll.
            Vector3 moveRelative = transform.position - itemObj.transform.position;
            DraggablePanel.MoveRelative(moveRelative / DraggablePanel.transform.lossyScale.x);
            DraggablePanel.RestrictWithinBounds(true);
        }
    }

    void GoBack()
    {
        UIManager.UIHandler.Instance.ShowPage("UnionMainPage");
    }


    void Rank()
    {
        UIManager.UIHandler.Instance.ShowControl("UnionPveRankControl");
    }

    void ViewStage(int stageId)
    {
        // UnionTourController decides whether the stage opens, based on the cached result, the
        // player's role and the selected or reached stage.
        UnionTourController.Instance.ViewStage(stageId);
    }

    void GoAH()
    {
        UnionTourController.Instance.RequestAHInfo();
    }


    void OnHelp()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.Instance.get_info(3000306), NLocalizer.Instance.get_info(3000258));
    }
}
