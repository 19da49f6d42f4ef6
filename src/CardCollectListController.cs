/*
 * Builds and filters the card collection grid. The first Show makes one cell per static card,
 * sorted by CardCollectPageController.Compair. Every Show, including the first, then shows or
 * hides each cell by the mode string and marks which cards the player owns. staticCardList and
 * cardItemList are parallel: cell i always shows card i in sorted order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardCollectListController : MonoBehaviour 
{
    public UIDraggablePanel panel;
    public UITable table;

    public CardCollectItemController cloneElement;

    public UIPopupList popup;

    /// <summary>
    /// Set after the one-time build, so later Show calls only refilter.
    /// </summary>
    bool inited = false;

    List<NetworkFrame.CommonCardData> staticCardList = new List<NetworkFrame.CommonCardData>();
    List<CardCollectItemController> cardItemList = new List<CardCollectItemController>();

    /// <summary>
    /// Position values are the numbers matched against each card's c list. All shows every card,
    /// and Null is the result for an unknown mode.
    /// </summary>
    public enum CardType
    {
        Null = -1,

        TwoGuard = 0,
        PointGuard,
        SmallForward,
        PowerForward,
        CenterForward,

        All
    }

    public bool Completed
    {
        get
        {
            bool bo = panel && table && cloneElement && cloneElement.Completed && popup;

            if(bo)
            {
                // The template is hidden once the checks pass; only its clones are shown.
                cloneElement.gameObject.SetActive(false);
            }

            return bo;
        }
    }

    public void Show(HashSet<int> cardList, string mode)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        if (!inited)
        {
            foreach (var item in GameCore.NewStaticData.Instance.PlayerDataList.Values)
            {
                staticCardList.Add(item);
            }

            // Sorting happens before cloning, which fixes the order shared by both lists.
            staticCardList.Sort(CardCollectPageController.Compair);

            for (int i = 0, count = staticCardList.Count; i < count; i++)
            {
                var data = staticCardList[i];

                GameObject newObj = GameObject.Instantiate(cloneElement.gameObject) as GameObject;
                newObj.SetActive(true);
                newObj.name = newObj.name + i;
                newObj.transform.parent = this.table.transform;
                newObj.transform.localScale = Vector3.one;

                var item = newObj.GetComponent<CardCollectItemController>();
                cardItemList.Add(item);
            }

            inited = true;
        }

        // An unrecognized mode becomes Null (-1), which shows a card only if its c list contains
        // -1.
        CardType type = ToEnum(mode, CardType.Null);
        int type2 = (int)type;

        int pointer = -1;
        foreach (var item in staticCardList)
        {
            // The pointer walks cardItemList in step with staticCardList.
            var cardItem = cardItemList[++pointer];

            if(type2 == (int)CardType.All || item.c.Contains(type2))
            {
                cardItem.gameObject.SetActive(true);
                // The cell's key is its sorted position, not the card id. The card id string also
                // serves as the icon sprite name.
                cardItem.Show(item._id.ToString(), item.q.ToString(), cardList.Contains(item._id), pointer);
            }
            else
            {
                cardItem.gameObject.SetActive(false);
            }

        }

        table.Reposition();
        panel.ResetPosition();
    }

    /// <summary>
    /// Enum.IsDefined with a string is case-sensitive and matches member names only. For example,
    /// "PointGuard" gives PointGuard (1), while "pointguard" gives the default.
    /// </summary>
    CardType ToEnum(string strEnumValue, CardType defaultValue)
    {
        if (!System.Enum.IsDefined(typeof(CardType), strEnumValue))
        {
            return defaultValue;
        }

        return (CardType)System.Enum.Parse(typeof(CardType), strEnumValue);
    }
}
