/*
 * Drives one tab on the left side of the how-to page: Show fills the title and click key and
 * remembers the tab's colour, and SetActive then moves the tab and picks its sprite from that
 * colour. The page controller calls Show for every tab and later calls SetActive alone to change
 * the selection, so Show must run first.
 */
using UnityEngine;

public class BuildInRaiderItemController_left : MonoBehaviour ,ICompleted{

    public GameObject root;
    public UILabel titel;

    public UISprite redBg;
    public UISprite redFront;
    public UISprite blueBg;
    public UISprite blueFront;

    public UIButtonKeyMessage KeyMessage;

    public Vector3 offset;

    /// <summary>
    /// Set only by Show and read by SetActive. It picks the red sprite pair or the blue pair.
    /// </summary>
    bool isRed = false;
	
    public bool Completed
    {
        get
        {
            // Unity's overloaded bool conversion makes this false when any reference is unassigned
            // or destroyed.
            bool bo = root && titel && redBg && redFront && blueBg && blueFront && KeyMessage;
            if(bo)
            {
                return bo;
            }
            return false;
        }
    }

    public void Show(int index, string text, bool isRed, bool isActive)
    {
        titel.text = text;
        KeyMessage.key = index;

        this.isRed = isRed;

        SetActive(isActive);
    }

    public void SetActive(bool isActive)
    {
        // A selected tab is pushed out by offset; an unselected tab sits at the local origin.
        root.transform.localPosition = isActive ? offset : Vector3.zero;

        // Exactly one of the four sprites ends up visible: the background or front sprite of the
        // tab's own colour. For example, red and selected shows only redFront.
        redBg.gameObject.SetActive(isRed && !isActive);
        redFront.gameObject.SetActive(isRed && isActive);

        blueBg.gameObject.SetActive(!isRed && !isActive);
        blueFront.gameObject.SetActive(!isRed && isActive);
    }
}
