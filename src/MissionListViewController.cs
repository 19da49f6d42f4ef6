using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;

/// <summary>
/// Mission page view used while no mission is taken: the three offered missions, each with its
/// name, description, rewards and an accept button that calls the page's OnAcceptMission with
/// the row index.
/// </summary>
public class MissionListViewController : MonoBehaviour
{
    /// <summary>
    /// Three rows, each with Name, Desc and Reward labels and an Accept button.
    /// </summary>
    public List<GameObject> Items = new List<GameObject>();
    public GameObject ButtonTarget;

    const int mc_item_count = 3;

    /// <summary>
    /// True once all three rows are wired; the page refuses to run without it.
    /// </summary>
    public bool Completed
    {
        get
        {
            if (Items == null || Items.Count < mc_item_count)
            {
                return false;
            }
            for (int i = 0; i < mc_item_count; i++)
            {
                if (Items[i] == null)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public void Show(TaskInfoList _list)
    {
        if (_list == null || _list.data == null)
        {
            return;
        }
        for (int i = 0; i < mc_item_count; i++)
        {
            GameObject item = Items[i];
            if (i >= _list.data.Count)
            {
                item.SetActive(false);
                continue;
            }
            item.SetActive(true);
            TaskInfo info = _list.data[i];
            CommonTaskData task = NewStaticData.Instance.TaskDataList.ContainsKey(info.i)
                ? NewStaticData.Instance.TaskDataList.GetElement<int, CommonTaskData>(info.i)
                : null;
            set_label(item, "Name", task != null ? task.n : string.Empty);
            set_label(item, "Desc", task != null ? task.d : string.Empty);
            List<ItemSet> reward = _list.reward != null && i < _list.reward.Count ? _list.reward[i] : null;
            set_label(item, "Reward", MissionDetailViewController.reward_text(reward));

            Transform accept = item.transform.FindChild("Accept");
            if (accept != null)
            {
                UIButtonKeyMessage button = accept.GetComponent<UIButtonKeyMessage>();
                if (button != null)
                {
                    button.target = ButtonTarget;
                    button.functionName = "OnAcceptMission";
                    button.key = i;
                }
            }
        }
    }

    static void set_label(GameObject _item, string _name, string _text)
    {
        Transform t = _item.transform.FindChild(_name);
        if (t != null && t.GetComponent<UILabel>() != null)
        {
            t.GetComponent<UILabel>().text = _text;
        }
    }
}
