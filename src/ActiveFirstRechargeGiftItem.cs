/*
 * A gift item that writes a text into its description label; Completed is true when that label is
 * assigned.
 */
using UnityEngine;

public class ActiveFirstRechargeGiftItem : MonoBehaviour
{
    public UILabel description;

    public bool Completed
    {
        get
        {
            return description;
        }
    }
    
    public void Show(string text)
    {
        description.text = text;
    }
}
