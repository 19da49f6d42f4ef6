using System.Collections.Generic;
using UnityEngine;
using LitJson;
using NetworkFrame;
using GameCore;
using UIManager;

/// <summary>
/// Match betting page: the list of matches open for bets, one MatchGuessItemController row each.
/// UpdateInfo fetches the list again, e.g. after a bet so the new totals show.
/// </summary>
public class MatchGuessPageController : Page
{
    public GameObject ItemTemplate;
    public UIGrid Grid;

    /// <summary>
    /// Shape of the match-list reply (command 10800), which the network table hands over as text.
    /// </summary>
    class MatchBetList
    {
        public List<MatchBetItem> data;
    }

    List<MatchGuessItemController> m_items = new List<MatchGuessItemController>();

    public override void PageStart()
    {
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(10800u, arg, match_list_del, error_del);
    }

    void match_list_del(uint msgId, object msg)
    {
        MatchBetList list = null;
        string text = msg as string;
        if (!string.IsNullOrEmpty(text))
        {
            try
            {
                list = JsonMapper.ToObject<MatchBetList>(text);
            }
            catch (System.Exception ex)
            {
                Debug.Log("MatchGuessPage: bad match list: " + ex.Message);
            }
        }
        show(list != null && list.data != null ? list.data : new List<MatchBetItem>());
    }

    void error_del(uint msgId, object err)
    {
        ErrMessage error = err as ErrMessage;
        if (error != null)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, error.msg);
        }
    }

    /// <summary>
    /// Rows are reused and cloned from the template only when the list grows; spare rows hide.
    /// </summary>
    void show(List<MatchBetItem> _bets)
    {
        if (ItemTemplate == null)
        {
            return;
        }
        ItemTemplate.SetActive(false);
        for (int i = 0; i < _bets.Count; i++)
        {
            if (i >= m_items.Count)
            {
                GameObject go = GameObject.Instantiate(ItemTemplate) as GameObject;
                go.name = "Item" + i;
                go.transform.parent = ItemTemplate.transform.parent;
                go.transform.localScale = Vector3.one;
                m_items.Add(go.GetComponent<MatchGuessItemController>());
            }
            m_items[i].gameObject.SetActive(true);
            m_items[i].SetInfo(_bets[i]);
        }
        for (int i = _bets.Count; i < m_items.Count; i++)
        {
            m_items[i].gameObject.SetActive(false);
        }
        if (Grid != null)
        {
            Grid.Reposition();
        }
    }
}
