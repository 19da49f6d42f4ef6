/*
 * Holds the collection-reward list: TemTaskList stores a current and total count, and the list
 * controller activates itself and re-lays out its table when shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TemTaskList
{
    public int current;
    public int total;
}

public class CardCollectBalanceListController : MonoBehaviour
{

    public UIDraggablePanel panel;
    public UITable table;

    public CardCollectBalanceItemController cloneElement;

    public bool Completed
    {
        get
        {
            bool bo = panel && table && cloneElement && cloneElement.Completed;
            if (bo)
            {
                // The template row is hidden once the wiring checks pass.
                cloneElement.gameObject.SetActive(false);
            }
            return bo;
        }
    }


    public void Show(Dictionary<int, TemTaskList> cardBalanceList)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        // The table is laid out again before the scroll position is reset, so the reset matches
        // the new layout.
        table.Reposition();
        panel.ResetPosition();
    }
}
