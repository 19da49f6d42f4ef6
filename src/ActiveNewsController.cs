/*
 * Shows news rows for an activity tab. Show makes the panel visible and requests news from the
 * server; the reply is initialised and passed to SetInfo, which fills a pool of row objects. The
 * pool persists across requests, so later replies reuse earlier rows. Failed requests go to the
 * shared ActiveTaskMgr error handler.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using UIManager;
using NetworkFrame;
using ResourceLoad;

public class ActiveNewsController : MonoBehaviour
{
    public GameObject offset;
    public GameObject NewsMsgGo_Clone;
    public UIGrid Grid;

    private NewsInfoResult mNewsInfoResult;
    /// <summary>
    /// Row pool kept for the life of the component; SetInfo only grows it and hides extra rows.
    /// </summary>
    List<GameObject> mNewsMsgGoList = new List<GameObject>();


    void Awake()
    {
    }

    /// <summary>
    /// Every Show sends a new request, so reopening the tab always reloads the news.
    /// </summary>
    void Show(ActivityTask t)
    {
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        Refresh();
    }
    void Hide()
    {
        if (offset.activeSelf)
        {
            offset.SetActive(false);
        }
    }

    void OnEnable()
    {
        
    }

    void Refresh()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        args.AddParam("type", "2"); //新闻
        NetworkHandler.Instance.Request((uint)NetworkCommand.NEWS_INFO, args, GetNewsCallBack, ErrorMessageCallBack);
    }

    void GetNewsCallBack(uint msgId, object msg)
    {
        mNewsInfoResult = msg as NewsInfoResult;
        // Init runs before SetInfo so the rows read prepared data.
        mNewsInfoResult.Init();
        SetInfo(mNewsInfoResult);
    }
    void ErrorMessageCallBack(uint msgId, object msg)
    {
        ActiveTaskMgr.ErrorMessageCallBack(msgId, msg);
    }

    /// <summary>
    /// Reuses existing rows, clones more when the result is longer and hides the leftovers. It also
    /// clears the "new" flag of task slot 0. Rows are reused in index order, up to the length of
    /// result.data.
    /// </summary>
    private void SetInfo(NewsInfoResult result)
    {
        ActiveNewsMsgController activeNewsMsgController = null;
        for (int i = 0; i < mNewsMsgGoList.Count && i < result.data.Count; i++)
        {
            mNewsMsgGoList[i].SetActive(true);
            activeNewsMsgController = mNewsMsgGoList[i].GetComponent<ActiveNewsMsgController>();
            activeNewsMsgController.SetInfo(result.data[i]);
        }

        for (int i = mNewsMsgGoList.Count; i < result.data.Count; i++)
        {
            // New rows are parented to the grid and zeroed; Grid.Reposition at the end of SetInfo
            // sets their final layout.
            GameObject go = ResourceHandler.Instance.Instantiate(NewsMsgGo_Clone, Grid.gameObject.transform);
            go.SetActive(true);
            go.transform.localPosition = Vector3.zero;
            mNewsMsgGoList.Add(go);

            activeNewsMsgController = go.GetComponent<ActiveNewsMsgController>();
            activeNewsMsgController.SetInfo(result.data[i]);
        }

        for (int i = result.data.Count; i < mNewsMsgGoList.Count; i++)
        {
            mNewsMsgGoList[i].SetActive(false);
        }

        MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Set(0, false);
        MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();     
        SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        Grid.Reposition();
    }
}
