using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// An owned card seen through its table row.
/// </summary>
public class PurchasedCard
{
    public CommonCardData card;

    public static implicit operator PurchasedCard(Card c)
    {
        if (c == null)
        {
            return null;
        }
        PurchasedCard p = new PurchasedCard();
        p.card = c.card;
        return p;
    }
}
