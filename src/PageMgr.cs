using UnityEngine;
using UIManager;

/// <summary>
/// Jumps named by a type and a target, as the static jump table, news, announcements and task
/// lines give them (AnnouncementUrlType):
/// 1001 opens the target as a web address; 1011 opens the events page on the tab numbered by the
/// target (12, the coin supply, opens the supply control instead); 1111 opens the feature numbered
/// by the target. The platform centre (1911) is opened by the announcement board itself.
/// </summary>
public static class PageMgr
{
    public static void FastGoTo(int type, string target)
    {
        FastGoTo(type, target, true);
    }

    public static void FastGoTo(int type, string target, bool isAnim)
    {
        int id = 0;
        if (!string.IsNullOrEmpty(target))
        {
            int.TryParse(target, out id);
        }

        switch ((AnnouncementUrlType)type)
        {
            case AnnouncementUrlType.External_URL:
                if (!string.IsNullOrEmpty(target))
                {
                    Application.OpenURL(target);
                }
                break;

            case AnnouncementUrlType.Event_Internal:
                if (id == 12)
                {
                    Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIType.UI_CONRTOL, "SupplyControl", 3);
                    UIHandler.Instance.ShowControl("SupplyControl");
                }
                else
                {
                    ActiveTaskPageController.curType = id;
                    UIHandler.Instance.ShowPage("ActiveTaskPage", isAnim);
                }
                break;

            case AnnouncementUrlType.InGame_Function:
                GoToFunction(id, isAnim);
                break;

            default:
                Debug.LogWarning("PageMgr.FastGoTo: no jump for type " + type + ", target " + target);
                break;
        }
    }

    /// <summary>
    /// Features by the jump table's numbering: 7 friends, 8 daily sign-in, 12 the main challenge
    /// (legend), 13 the cup, 22 the tower.
    /// </summary>
    static void GoToFunction(int id, bool isAnim)
    {
        switch (id)
        {
            case 7:
                UIHandler.Instance.ShowPage("FriendPage", isAnim);
                break;
            case 8:
                DailyAttendController.Instance.RequestMonthlySigningState(false);
                break;
            case 12:
                UIHandler.Instance.ShowPage("LegendPage", isAnim);
                break;
            case 13:
                UIHandler.Instance.ShowPage("GoldCupPage", isAnim);
                break;
            case 22:
                UIHandler.Instance.ShowPage("PataPage", isAnim);
                break;
            default:
                Debug.LogWarning("PageMgr.FastGoTo: no page for feature " + id);
                break;
        }
    }
}
