/*
 * Shows only an announcement's l value as the row's title.
 */
using UnityEngine;

public class AnnouncementItemController1 : MonoBehaviour {

    
    public UILabel title;

    public void Show(NetworkFrame.AnnouncementData data)
    {
        title.text = data.l;
    }
    
}
