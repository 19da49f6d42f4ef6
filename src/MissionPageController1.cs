/*
 * Keeps a small mission summary up to date: on Start it fetches the task list, stores it in
 * MissionPageController's static taskInfoList and redraws. Show counts entries whose l isn't
 * TS_DOING into the title and, for a TS_ACCEPT entry, fills the description with the task name and
 * localized text.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;

public class MissionPageController1 : MonoSingle<MissionPageController1>
{
    public UILabel titel;
    public UILabel description;
    public ButtonRightFilter filter;
    public GameObject offset;
    public UISprite descriptionBoard;
    /// <summary>
    /// Base Awake runs only when all labels and sprites are assigned; otherwise the object is
    /// destroyed and an exception thrown.
    /// </summary>
    protected override void Awake()
    {
        if (offset != null &&
            titel != null &&
            description != null &&
            filter != null &&
            descriptionBoard != null)
        {
            base.Awake();
            offset.gameObject.SetActive(false);
        }
        else
        {
            UnityEngine.Object.DestroyObject(gameObject);
            throw (new System.Exception("the MissionPageController1 are not completed"));
        }
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        InitiativeUpdate();
    }

    public void Show()
    {
        if (MissionPageController.taskInfoList == null || MissionPageController.taskInfoList.data.Count < 3)
            return;
        int num = 0;

        description.gameObject.SetActive(false);
        descriptionBoard.gameObject.SetActive(false);
        foreach (TaskInfo info in MissionPageController.taskInfoList.data)
        {
            // e.g. states DOING, ACCEPT, DOING give num 1, and offset shows only if the filter is
            // enabled.
            num += (info.l == (int)TaskState.TS_DOING) ? 0 : 1;
            if (info.l == (int)TaskState.TS_ACCEPT)
            {
                CommonTaskData task_data = NewStaticData.Instance.TaskDataList.GetElement<int, CommonTaskData>(info.i);
                NLocalizeElement element = NLocalizer.get_single().get_element(description.ID);
                // The localized template is filled with c and z, then the task's name n from
                // static data is prefixed.
                element.SetText(description, info.c, info.z);
                description.text = task_data.n + description.text;
                //开始绘制任务详情
                description.gameObject.SetActive(true);
                descriptionBoard.gameObject.SetActive(true);
            }
        }

        titel.text = num.ToString();
        offset.SetActive(filter.IsEnabled && num > 0);
    }

    public void InitiativeUpdate()
    {
        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GET_TASK_UID_13, auth1, GetMissionListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    private void FustGoTo()
    {
        // Opens the page registered as MissionPage.
        UIManager.UIHandler.Instance.ShowPage("MissionPage");
    }

    void GetMissionListCallBack(uint msgId, object msg)
    {
        // Overwrites the list that MissionPageController also reads.
        MissionPageController.taskInfoList = msg as TaskInfoList;
        Show();
    }
}
