using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;

/// <summary>
/// Mission page view of the mission taken: its name, description, progress (c of z) and rewards.
/// The give-up, finish-now and claim buttons call the page directly.
/// </summary>
public class MissionDetailViewController : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel ProgressLabel;
    public UILabel RewardLabel;

    /// <summary>
    /// True once the labels are wired; the page refuses to run without it.
    /// </summary>
    public bool Completed
    {
        get
        {
            return NameLabel != null && DescLabel != null && ProgressLabel != null && RewardLabel != null;
        }
    }

    /// <summary>
    /// _reward_info is the reward preview the server sent for this mission; it carries nothing the
    /// view shows beyond _reward.
    /// </summary>
    public void Show(TaskInfo _info, List<ItemSet> _reward, TaskRewardInfoList _reward_info)
    {
        if (_info == null)
        {
            return;
        }
        CommonTaskData task = NewStaticData.Instance.TaskDataList.ContainsKey(_info.i)
            ? NewStaticData.Instance.TaskDataList.GetElement<int, CommonTaskData>(_info.i)
            : null;
        NameLabel.text = task != null ? task.n : string.Empty;
        DescLabel.text = task != null ? task.d : string.Empty;
        ProgressLabel.text = _info.c >= _info.z
            ? Utility.GreenColor(_info.c + "/" + _info.z)
            : _info.c + "/" + _info.z;
        RewardLabel.text = reward_text(_reward);
    }

    /// <summary>
    /// "name X amount" for each reward package, one per line; a package without a name is named by
    /// its first item.
    /// </summary>
    public static string reward_text(List<ItemSet> _reward)
    {
        string text = string.Empty;
        if (_reward == null)
        {
            return text;
        }
        foreach (ItemSet item in _reward)
        {
            string name = item.n;
            if (string.IsNullOrEmpty(name) && item.i != null && item.i.Count > 0)
            {
                name = item.i[0].n ?? NewStaticData.Instance.GetName(item.i[0].i);
            }
            text += name + "X" + item.a + "\n";
        }
        return text.TrimEnd('\n');
    }
}
