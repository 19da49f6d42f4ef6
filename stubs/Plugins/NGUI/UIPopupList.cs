// Stand-in for the NGUI 2 UI library: UIPopupList, a choice among strings (the drop-down itself is not drawn).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public enum Position
    {
        Auto,
        Above,
        Below,
    }

    public delegate void OnSelectionChange(string item);

    public static UIPopupList current;

    public UIAtlas atlas;
    public UIFont font;
    public UILabel textLabel;
    public string backgroundSprite;
    public string highlightSprite;
    public Position position = Position.Auto;
    public List<string> items = new List<string>();
    public Vector2 padding = new Vector2(4f, 4f);
    public float textScale = 1f;
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(152f / 255f, 1f, 153f / 255f, 1f);
    public bool isAnimated = true;
    public bool isLocalized = false;
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    public OnSelectionChange onSelectionChange;

    [HideInInspector][SerializeField] string mSelection;

    /// <summary>The chosen item; a change shows it on textLabel, sends functionName(item) to eventReceiver and calls onSelectionChange.</summary>
    public string selection
    {
        get { return mSelection; }
        set
        {
            if (mSelection != value)
            {
                mSelection = value;
                // The label always gets the raw item, even with isLocalized set; NGUI shows the
                // item's localized text there.
                if (textLabel != null) textLabel.text = value;
                current = this;
                if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                {
                    eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
                }
                if (onSelectionChange != null) onSelectionChange(mSelection);
                current = null;
            }
        }
    }

    public bool isOpen
    {
        // Always false in this stub, which never builds a drop-down; in NGUI it is true while the
        // list is open.
        get { return false; }
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelection))
        {
            if (items.Count > 0) selection = items[0];
        }
        else
        {
            string s = mSelection;
            mSelection = null;
            selection = s;
        }
    }
}
