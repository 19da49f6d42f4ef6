// Stand-in for the NGUI 2 UI library: UIInput, a text field shown on its label (the host types into it).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress,
    }

    public delegate char Validator(string currentText, char nextChar);
    public delegate void OnSubmit(string inputString);

    public static UIInput current;

    public UILabel label;
    public int maxChars = 0;
    public string caratChar = "|";
    public Validator validator;
    public KeyboardType type = KeyboardType.Default;
    public bool isPassword = false;
    public bool autoCorrect = false;
    public bool useLabelTextAtStart = false;
    public Color activeColor = Color.white;
    public GameObject selectOnTab;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;

    string mText = "";
    string mDefaultText = "";
    Color mDefaultColor = Color.white;
    bool mDoInit = true;

    void Init()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label == null) return;
        mDoInit = false;
        if (useLabelTextAtStart) mText = label.text;
        mDefaultText = label.text;
        mDefaultColor = label.color;
        label.supportEncoding = false;
        label.password = isPassword;
    }

    /// <summary>The typed text (the label shows defaultText while it is empty).</summary>
    public string text
    {
        get
        {
            if (mDoInit) Init();
            return mText;
        }
        set
        {
            if (mDoInit) Init();
            mText = value ?? "";
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get
        {
            if (mDoInit) Init();
            return mDefaultText;
        }
        set
        {
            if (mDoInit) Init();
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>Whether the input has the focus (UICamera.selectedObject).</summary>
    public bool selected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
            else if (value) UICamera.selectedObject = gameObject;
        }
    }

    void Awake()
    {
        if (mDoInit) Init();
    }

    void OnSelect(bool isSelected)
    {
        if (mDoInit) Init();
        UpdateLabel();
    }

    /// <summary>The Return key on a selected field submits it, as the keyboard's new line does.</summary>
    void Update()
    {
        if (selected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            Submit();
        }
    }

    /// <summary>
    /// Real NGUI adds caratChar to the shown text while the field is selected; this stub never
    /// shows it, so a selected empty field shows nothing.
    /// </summary>
    void UpdateLabel()
    {
        if (label == null) return;
        bool empty = string.IsNullOrEmpty(mText);
        label.supportEncoding = false;
        label.text = empty && !selected ? mDefaultText : mText;
        label.color = (!empty || selected) ? activeColor : mDefaultColor;
    }

    /// <summary>Types characters as the keyboard would: each passes the validator and maxChars; a new line submits.</summary>
    public void Insert(string input)
    {
        // Real NGUI takes typed characters through an OnInput message from UICamera; this stub has
        // no such handler, so text arrives only through Insert or the text setter.
        if (mDoInit) Init();
        if (string.IsNullOrEmpty(input)) return;
        string s = mText;
        for (int i = 0; i < input.Length; ++i)
        {
            char c = input[i];
            if (c == '\b')
            {
                if (s.Length > 0) s = s.Substring(0, s.Length - 1);
                continue;
            }
            if (c == '\r' || c == '\n')
            {
                mText = s;
                UpdateLabel();
                Submit();
                s = mText;
                continue;
            }
            if (c < ' ') continue;
            if (maxChars > 0 && s.Length >= maxChars) continue;
            if (validator != null) c = validator(s, c);
            if (c == 0) continue;
            s += c;
        }
        mText = s;
        UpdateLabel();
    }

    /// <summary>Submits the text: onSubmit(text), then functionName(text) to eventReceiver (or this object); focus is dropped.</summary>
    public void Submit()
    {
        if (mDoInit) Init();
        current = this;
        if (onSubmit != null) onSubmit(mText);
        GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(functionName))
        {
            receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        }
        current = null;
        selected = false;
    }
}
