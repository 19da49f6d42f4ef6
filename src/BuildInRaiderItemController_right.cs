/*
 * Drives one entry in the right-hand how-to list: it fills the title, description and click key
 * from a HowToData row. It shows a jump button only when the row has a target type, and it gives
 * that button's filter an unlock level looked up from static data.
 */
using UnityEngine;
using GameCore;

public class BuildInRaiderItemController_right : MonoBehaviour , ICompleted
{

    public UILabel titel;
    public UILabel description;
    public UIButtonKeyMessage keyMessage;
    public ButtonRightFilter filter;
    public UIButton button;

    public bool Completed
    {
        get
        {
            button.Awake();
            // The button itself is not part of this check.
            return titel && description && keyMessage && filter;
        }
    }

    public void Show(NetworkFrame.HowToData data, int index)
    {
        titel.text = data.n2;
        description.text = data.d1;
        // The key is the entry's position in the current tab's list. The page's GoTo resolves that
        // same index against the selected tab.
        keyMessage.key = index;

        // A typeid of 0 means the row has no jump target, so the button is hidden.
        if (data.typeid != 0)
        {

            button.gameObject.SetActive(true);
            button.isEnabled = true;

            // Stays 0 (no level limit passed to the filter) unless a lookup below finds an access
            // level.
            int open_level = 0;
            if (data.typeid == 1011 || data.typeid == 1111)
            {
                // For example, typeid 1011 with targetid "5" gives key 101105. int.Parse throws if
                // targetid is not a plain integer.
                int key = data.typeid * 100 + int.Parse(data.targetid);
                //function guid key = 功能id & 功能主对象 
                if (GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(key))
                {
                    open_level = int.Parse(GameCore.NewStaticData.Instance.HowToJumpToList.GetElement<int, NetworkFrame.HowToJumpToData>(key).access);
                }
            }         

            filter.Refresh(open_level);
        }
        else
        {
            button.gameObject.SetActive(false);
        }
    }
}
