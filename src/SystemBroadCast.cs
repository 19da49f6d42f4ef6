/*
 * Scrolls server broadcast messages across a label from right to left. Messages wait in a queue.
 * Show takes the next message, or requests more with request 10302 when the queue is empty; the
 * success handler queues every non-empty message and calls Show again. Update moves the label each
 * frame, repeats it for the message's loop count, then shows the next queued message or hides the
 * banner. The first Show runs three seconds after the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetworkFrame;

public class SystemBroadCast : MonoBehaviour {
    /// <summary>
    /// Extra travel added to the text width, so the text scrolls fully out of view before a loop
    /// ends.
    /// </summary>
    private const int mWidth = 300;
    public UILabel LabelInfo;
    public GameObject BroadCast;
    private Vector3 mStartPoint = Vector3.zero;
    private bool isPause = true;
    private int mSpeed;
    private int mLoopTimes;
    private float mDistance;

    Queue<BroadCastItem> mItems = new Queue<BroadCastItem>();

    void OnEnable()
    {
        Single<GameCore.TimerMgr>.Instance.Wait(3, () =>
        {
            Show();
        });
    }

    void Refresh()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(10302u, arg, GetBroadCastSuccess, GetBroadCastError);
    }

    void OnDisable()
    {
        isPause = true;
        BroadCast.SetActive(false);
    }

    void GetBroadCastSuccess(uint msgId, object msg)
    {
        BroadCastInfo infos = msg as BroadCastInfo;
        
        if (infos.data != null && infos.data.Count > 0)
        {
            BroadCast.SetActive(true);
            foreach (StreamData data in infos.data)
            {
                if (string.IsNullOrEmpty(data.m))
                {
                    continue;
                }

                BroadCastItem item = new BroadCastItem();
                // Newlines are removed so each message scrolls as one line.
                data.m = data.m.Replace("\n", string.Empty);
                item.info = data.m;
                item.loopTimes = 1;
                item.speed = 1;

                mItems.Enqueue(item);
            }
            
            Show();
        }
    }

    void GetBroadCastError(uint msgId, object err)
    {

    }

    public void Show()
    {
        if (mItems.Count > 0)
        {
            BroadCast.SetActive(true);
            BroadCastItem item = mItems.Dequeue();
            Show(item.info, item.speed, item.loopTimes);
            LabelInfo.transform.localPosition = mStartPoint;
        }
        else
        {
            Refresh();
        }
    }

    void Show(string info, int speed, int loopTimes)
    {
        if (!string.IsNullOrEmpty(info))
        {
            // Width is estimated at 24 units per character. The speed is raised to at least 2, so
            // the speed of 1 set on received items becomes 2. Distance is the width plus 300: a
            // 10-character message travels 540 units.
            LabelInfo.lineWidth = info.Length * 24;
            LabelInfo.text = info;
            this.mSpeed = speed > 1 ? speed : 2;
            this.mLoopTimes = loopTimes > 1 ? loopTimes : 1;
            this.mDistance = LabelInfo.lineWidth + mWidth;
            isPause = false;
        }
    }

    void ShowAnnouncement()
    {
        UIManager.UIHandler.Instance.ShowControl("AnnouncementControl");
    }

    void Update()
    {
        if (!isPause)
        {
            if (mLoopTimes > 0)
            {
                if (mDistance > 0)
                {
                    // Speed 2 moves 60 units per second, so the 540-unit example takes about 9
                    // seconds per loop.
                    float dis = mSpeed * 30 * Time.deltaTime;
                    mDistance -= dis;
                    Vector3 tmpPos = LabelInfo.transform.localPosition;
                    tmpPos.x -= dis;
                    LabelInfo.transform.localPosition = tmpPos;
                }
                else
                {
                    // The start position is reset and the full distance is restored for the next
                    // loop.
                    mDistance = LabelInfo.lineWidth + mWidth;
                    LabelInfo.transform.localPosition = mStartPoint;
                    mLoopTimes--;
                }
            }
            else
            {
                if (mItems.Count > 0)
                {
                    BroadCastItem item = mItems.Dequeue();
                    Show(item.info, item.speed, item.loopTimes);
                    LabelInfo.transform.localPosition = mStartPoint;
                }
                else
                {
                    // An empty queue here hides the banner without a new request; Show is the only
                    // place that refreshes.
                    isPause = true;
                    BroadCast.SetActive(false);
                }
            }
        }
    }
}
