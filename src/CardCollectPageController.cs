/*
 * Switches the card collection page between the owned-card grid (pageState 0) and the reward list
 * (pageState 1). Opening the grid sends a server request for the player's viewed cards. Show draws
 * only after Start has set inited, only when changed is set, and only once the data for the
 * current state is present. Button handlers and network callbacks set the state, raise changed,
 * and then call Show.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardCollectPageController : MonoBehaviour
{

    public CardCollectListController list;
    public CardCollectBalanceListController balance;

    bool inited = false;
    bool changed = false;
    /// <summary>
    /// Starts as "All", so the grid is unfiltered until OnCardListFilted picks a mode.
    /// </summary>
    string mode = CardCollectListController.CardType.All.ToString();

    int pageState = 0;

    HashSet<int> cardList;
    Dictionary<int, TemTaskList> cardBalanceList;

    void Awake()
    {
        // list.Completed and balance.Completed also hide their templates as a side effect.
        if (!list || !list.Completed || !balance || !balance.Completed)
        {
            // The page object is destroyed before the exception, so an incomplete page does not
            // stay in the scene.
            GameObject.DestroyObject(this.gameObject);
            throw new System.Exception("the CardCollectPage are not completed");
        }
    }

    void Start()
    {
        if(!inited)
        {
            inited = true;
            Show();
        }
    }

    void OnEnable()
    {
        // Only the card-grid state fetches data when enabled. Both branches then try to redraw,
        // which does nothing unless changed is set.
        if (pageState == 0)
        {
            NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
            argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            // The reply arrives through GetCardListCallBack; failures go to
            // ActiveTaskMgr.ErrorMessageCallBack.
            NetworkFrame.NetworkHandler.Instance.Request(10204u, argument,
                 GetCardListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            Show();
        }
        else
        {
            Show();
        }
    }


    public void Show()
    {
        if (!inited) return;
        // changed keeps repeated enables or clicks from redrawing unchanged content.
        if (!changed) return;

        // The shown list's data must have arrived before anything is drawn.
        if((pageState == 0 && cardList == null) || (pageState == 1 && cardBalanceList == null))
        {
            return;
        }

        if (pageState == 0)
        {
            balance.gameObject.SetActive(false);
            list.Show(cardList, mode);
        }
        else if (pageState == 1)
        {
            list.gameObject.SetActive(false);
            balance.Show(cardBalanceList);
        }

        // Cleared only after a draw. An early return leaves it set, so the next Show tries again.
        changed = false;
    }

    /// <summary>
    /// Sort order: higher q first, then higher _id. For example, q 5 comes before q 3, and with
    /// equal q, id 12 comes before id 7.
    /// </summary>
    public static int Compair(NetworkFrame.CommonCardData x, NetworkFrame.CommonCardData y)
    {
        if (y.q < x.q)
        {
            return -1;
        }
        else if (x.q < y.q)
        {
            return 1;
        }
        else if (y._id < x._id)
        {
            return -1;
        }
        else if (x._id < y._id)
        {
            return 1;
        }

        return 0;
    }

    public void OnCardList()
    {
        pageState = 0;
        changed = true;
        Show();
    }

    public void OnCardListFilted(string m)
    {
        // The new filter is applied on the next successful Show, which runs right away if data is
        // present.
        mode = m;
        changed = true;
        Show();
    }

    public void OnCollecReward()
    {
        pageState = 1;
        changed = true;
        Show();
    }

    public void OnCardDetail(int key)
    {
        Debug.Log("card detail : " + key);
    }

    public void OnAcceptReward(int key)
    {
        Debug.Log("accept reward : " + key);
    }

    void GetCardListCallBack(uint msgId, object msg)
    {
        // The server's list of viewed card ids becomes the set used to mark owned cards. The set
        // is rebuilt on every reply.
        NetworkFrame.CardViewedList data = msg as NetworkFrame.CardViewedList;

        cardList = new HashSet<int>();

        foreach (var card in data.data)
        {
            cardList.Add(card);
        }

        changed = true;
        Show();
    }

    void GetCardBalanceListCallBack(uint msgId, object msg)
    {
        // A reply that is not this dictionary type leaves the list null, so Show keeps waiting.
        cardBalanceList = msg as Dictionary<int, TemTaskList>;

        changed = true;
        Show();
    }
}
