/*
 * Drives the mission page: it fetches the player's three task entries from the server, then shows
 * either a list view or a detail view for the one entry whose l is 0, while a balance view
 * animates progress. Button handlers send requests for that entry or for a chosen index. Each
 * callback that accepts a response sets changed and calls Show, and changed gates Show so it only
 * redraws after a response. The static taskInfoList is shared with MissionPageController1. A
 * claimed reward is stored when it arrives and applied only once the balance animation finishes.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;

public class MissionPageController : MonoBehaviour
{
    public GameObject offset;
    public MissionBalanceViewController balance;
    public MissionListViewController list;
    public MissionDetailViewController detail;

    /// <summary>
    /// Passed to ShowDialog together with the built reward text when a claimed reward is applied.
    /// </summary>
    public int acceptRewardText;
    /// <summary>
    /// Localization element id whose text is appended to the reward message once all three entries
    /// have l set to 1.
    /// </summary>
    public int taskFinishedText;

    /// <summary>
    /// Latest task list from the server; static so MissionPageController1 writes and reads the same
    /// list. Show does nothing while it is null.
    /// </summary>
    public static TaskInfoList taskInfoList;

    /// <summary>
    /// Set by each callback just before it calls Show; Show clears it at the end, so a Show call
    /// without a fresh response only reactivates the page.
    /// </summary>
    private bool changed = false;
    /// <summary>
    /// True from the start of the balance animation until its completion callback runs; OnEnable
    /// skips the list request meanwhile.
    /// </summary>
    bool waitProgressFinished = false;
    /// <summary>
    /// Reward info for the selected entry from the PORT_GET_TASK_REAWRD_BY_TASK_ID_14 response; the
    /// detail view is filled only once this has arrived.
    /// </summary>
    private TaskRewardInfoList taskRewardInfoList;
    /// <summary>
    /// Claim response; its items and display lines are applied in the balance completion callback,
    /// after Show has run.
    /// </summary>
    private TaskRewardInfoList2 taskRewardInfoList2;

    void Awake()
    {
        // Every serialized view must be assigned and report Completed; otherwise the page destroys
        // itself and throws, so later code uses these references without null checks.
        bool isCompleted = offset != null &&
            balance != null && balance.Completed &&
            list != null && list.Completed &&
            detail != null && detail.Completed;

        if (isCompleted)
        {
            // Content stays hidden until Show first redraws after a response.
            offset.SetActive(false);
        }
        else
        {
            UnityEngine.Object.DestroyObject(gameObject);
            throw (new System.Exception("the MissionPage are not completed"));
        }
    }

    void OnEnable()
    {
        // Skips refetching while the balance animation runs, since the response's Show would start
        // a new balance.Show.
        if (waitProgressFinished)
            return;

        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        // The response goes to GetMissionListCallBack, which validates it and calls Show with
        // request set.
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GET_TASK_UID_13, auth1, GetMissionListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    /// <summary>
    /// request asks the server for the selected entry's reward info; reward means the claim
    /// response in taskRewardInfoList2 is applied after the animation. Callers pass the static
    /// list, so edits to taskList.data also change taskInfoList.
    /// </summary>
    public void Show(TaskInfoList taskList, bool request, bool reward)
    {
        if (taskInfoList == null)
            return;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        // The page is activated even when nothing changed, but content is redrawn only after a
        // callback set changed.
        if (!changed)
            return;

        if (!offset.activeSelf)
            offset.SetActive(true);

        // An entry with l equal to 0 is the selected one; the first such entry goes to the detail
        // view, otherwise all entries go to the list view.
        if (taskList.data[0].l == 0 || taskList.data[1].l == 0 || taskList.data[2].l == 0)
        {
            detail.gameObject.SetActive(true);
            list.gameObject.SetActive(false);

            int index;
            if (taskList.data[0].l == 0)
            {
                index = 0;
                // Until the reward info arrives the detail view is left as it was;
                // GetMissinRewardCallBack calls Show again once it does.
                if (taskRewardInfoList != null)
                    detail.Show(taskList.data[0], taskList.reward[0], taskRewardInfoList);
            }
            else if (taskList.data[1].l == 0)
            {
                index = 1;
                if (taskRewardInfoList != null)
                    detail.Show(taskList.data[1], taskList.reward[1], taskRewardInfoList);
            }
            else
            {
                index = 2;
                if (taskRewardInfoList != null)
                    detail.Show(taskList.data[2], taskList.reward[2], taskRewardInfoList);
            }

            // The reward callback calls Show with request false, so this request is sent once per
            // incoming list rather than repeatedly.
            if (request)
            {
                NetworkArgument auth1 = new NetworkArgument();
                auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                auth1.AddParam("ind", index.ToString());
                NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GET_TASK_REAWRD_BY_TASK_ID_14, auth1, GetMissinRewardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
        }
        else
        {
            detail.gameObject.SetActive(false);
            list.gameObject.SetActive(true);

            list.Show(taskList);
        }

        // Stays -1 when no reward is being applied; otherwise it follows the same first-zero rule
        // as index.
        int finishedID = -1;
        if (reward)
        {
            if (taskList.data[0].l == 0)
                finishedID = 0;
            else if (taskList.data[1].l == 0)
                finishedID = 1;
            else
                finishedID = 2;
        }

        waitProgressFinished = true;
        // The callback runs when the balance view finishes; finishedID is passed along as the last
        // argument.
        balance.Show(taskList.data, () =>
        {
            waitProgressFinished = false;
            if (reward)
            {
                // Bank info and items come from the claim response and are applied only here,
                // after the animation.
                GameCore.GameInfo.SetBankInfo(taskRewardInfoList2.i1);
                GameCore.GameInfo.AddItems(taskRewardInfoList2.i1, taskRewardInfoList2.i2, taskRewardInfoList2.cards);

                string info = string.Empty;
                if (taskRewardInfoList2.display.Count > 0)
                {
                    // For each item, n is appended when it is non-null; otherwise the looked-up
                    // name, "X" and the amount a, e.g. name Coin with a 5 gives CoinX5. display[0]
                    // forms the first line and display[1] the second.
                    foreach (var item in taskRewardInfoList2.display[0].i1)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                    foreach (var item in taskRewardInfoList2.display[0].i2)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                    foreach (var item in taskRewardInfoList2.display[0].i3)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                }
                info += "\n";
                if (taskRewardInfoList2.display.Count > 1)
                {
                    foreach (var item in taskRewardInfoList2.display[1].i1)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                    foreach (var item in taskRewardInfoList2.display[1].i2)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                    foreach (var item in taskRewardInfoList2.display[1].i3)
                        info += item.n ?? NewStaticData.Instance.GetName(item.i) + "X" + item.a;
                }

                // Marks the claimed entry with l 1 in the shared list; when all three reach 1, the
                // localized finished text is added on a new line.
                taskList.data[finishedID].l = 1;
                if (taskList.data[0].l == 1 && taskList.data[1].l == 1 && taskList.data[2].l == 1)
                {
                    info += "\n";
                    var element = NLocalizer.get_single().get_element(taskFinishedText);
                    info += element.get_info();
                }

                // Confirming sets changed and redraws with no request and no reward, so with no
                // entry at l 0 the list view appears.
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, acceptRewardText, info, (string s1) =>
                {
                    changed = true;
                    Show(taskList, false, false);
                }, false);
            }
        }, finishedID);

        // Reset after scheduling the animation so later Show calls need a new response to redraw.
        changed = false;
    }

    public void OnResetMission()
    {
        // The reset response goes to RefreshMissionRewardCallBack, which also updates bank info
        // from i1.
        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_RESET_ALL_TASK_UID_15, auth1, RefreshMissionRewardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnAcceptMission(int index)
    {
        // Accepting only proceeds when no entry is selected; the new list comes back through
        // GetMissionListCallBack.
        if (taskInfoList.data[0].l == 0 || taskInfoList.data[1].l == 0 || taskInfoList.data[2].l == 0)
            return;

        int taskIndex = index;

        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        auth1.AddParam("ind", taskIndex.ToString());
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GET_TASK_17, auth1, GetMissionListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnGiveUpMission()
    {
        // Needs a selected entry and acts on the first one with l 0, e.g. l values 1,0,1 give
        // index 1; the next two handlers use the same rule.
        if (taskInfoList.data[0].l != 0 && taskInfoList.data[1].l != 0 && taskInfoList.data[2].l != 0)
            return;

        int index;
        if (taskInfoList.data[0].l == 0)
            index = 0;
        else if (taskInfoList.data[1].l == 0)
            index = 1;
        else
            index = 2;

        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        auth1.AddParam("ind", index.ToString());
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GIVE_UP_TASK_BY_TASK_ID_16, auth1, GetMissionListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnDirectFinishMission()
    {
        if (taskInfoList.data[0].l != 0 && taskInfoList.data[1].l != 0 && taskInfoList.data[2].l != 0)
            return;

        int index;
        if (taskInfoList.data[0].l == 0)
            index = 0;
        else if (taskInfoList.data[1].l == 0)
            index = 1;
        else
            index = 2;

        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        auth1.AddParam("ind", index.ToString());
        // The response goes to CompleteMissionRewardCallBack, which applies bank info from i1
        // before redrawing.
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_DIRECT_FINISH_BY_TASK_ID_18, auth1, CompleteMissionRewardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnAcceptReward()
    {
        if (taskInfoList.data[0].l != 0 && taskInfoList.data[1].l != 0 && taskInfoList.data[2].l != 0)
            return;

        int index;
        if (taskInfoList.data[0].l == 0)
            index = 0;
        else if (taskInfoList.data[1].l == 0)
            index = 1;
        else
            index = 2;

        NetworkArgument auth1 = new NetworkArgument();
        auth1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        auth1.AddParam("ind", index.ToString());
        // The response carries the reward and the updated entries; ClaimMissionRewardCallBack
        // redraws with reward set.
        NetworkHandler.Instance.Request((uint)NetworkFrame.NetPortType.PORT_GET_TASK_REWARD_BY_TASK_ID_19, auth1, ClaimMissionRewardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    private void GetMissionListCallBack(uint msgId, object msg)
    {
        taskInfoList = msg as TaskInfoList;
        if (msg == null || taskInfoList.data.Count != 3)
            return;

        // A list with more than one entry at l 0 is ignored: l values 0,0,1 count 2 and are
        // dropped, 1,0,1 count 1 and are shown.
        int activeCount = (taskInfoList.data[0].l == 0 ? 1 : 0) + (taskInfoList.data[1].l == 0 ? 1 : 0);
        int finishedCount = (taskInfoList.data[2].l == 0 ? 1 : 0);
        if (activeCount + finishedCount > 1)
            return;

        changed = true;
        Show(taskInfoList, true, false);
    }

    void GetMissinRewardCallBack(uint msgId, object msg)
    {
        taskRewardInfoList = msg as TaskRewardInfoList;

        // Show runs with request false, so the reward fetch is not repeated.
        changed = true;
        Show(taskInfoList, false, false);
    }

    void ClaimMissionRewardCallBack(uint msgId, object msg)
    {
        taskRewardInfoList2 = msg as TaskRewardInfoList2;
        // Entries from the claim response replace the shared list's entries.
        taskInfoList.data = taskRewardInfoList2.data;
        if (taskRewardInfoList2.data == null || taskRewardInfoList2.data.Count != 3)
            return;

        int activeCount = (taskRewardInfoList2.data[0].l == 0 ? 1 : 0) + (taskRewardInfoList2.data[1].l == 0 ? 1 : 0);
        int finishedCount = (taskRewardInfoList2.data[2].l == 0 ? 1 : 0);
        if (activeCount + finishedCount > 1)
            return;

        changed = true;
        // reward true makes Show apply taskRewardInfoList2 after the balance animation.
        Show(taskInfoList, false, true);
    }

    void RefreshMissionRewardCallBack(uint msgId, object msg)
    {
        taskInfoList = msg as TaskInfoList;

        GameCore.GameInfo.SetBankInfo(taskInfoList.i1);

        if (taskInfoList == null || taskInfoList.data.Count != 3)
            return;

        int activeCount = (taskInfoList.data[0].l == 0 ? 1 : 0) + (taskInfoList.data[1].l == 0 ? 1 : 0);
        int finishedCount = (taskInfoList.data[2].l == 0 ? 1 : 0);
        if (activeCount + finishedCount > 1)
            return;

        changed = true;
        // request true fetches reward info again for any selected entry, as after a fresh list
        // fetch.
        Show(taskInfoList, true, false);
    }

    void CompleteMissionRewardCallBack(uint msgId, object msg)
    {
        taskInfoList = msg as TaskInfoList;

        GameCore.GameInfo.SetBankInfo(taskInfoList.i1);

        if (taskInfoList == null || taskInfoList.data.Count != 3)
            return;

        int activeCount = (taskInfoList.data[0].l == 0 ? 1 : 0) + (taskInfoList.data[1].l == 0 ? 1 : 0);
        int finishedCount = (taskInfoList.data[2].l == 0 ? 1 : 0);
        if (activeCount + finishedCount > 1)
            return;

        changed = true;
        Show(taskInfoList, true, false);
    }
}
