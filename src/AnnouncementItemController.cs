/*
 * Fills one announcement row: the title text, the row index as the button key so a tap reports its
 * entry, and the hot marker shown only when h is nonzero.
 */
using UnityEngine;

public class AnnouncementItemController : MonoBehaviour, ICompleted {
    
    public bool Completed
    {
        get
        {
            return title && button && hot;            
        }
    }

    public UILabel title;
    public UIButtonKeyMessage button;
    public UISprite hot;

    public void Show(NetworkFrame.AnnouncementData data,int index)
    {
        title.text = data.l;
        button.key = index;
        hot.gameObject.SetActive( data.h != 0 );
    }
}
