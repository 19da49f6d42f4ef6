namespace UIManager
{
    /// <summary>
    /// What UIHelper keeps about a page or control to open: its kind and name, and whether the
    /// page slides in when the back button reopens it. Subclasses add the values the screen reads
    /// from UIHelper.CurPagePrams when it starts.
    /// </summary>
    public class BaseUiParams
    {
        public UIType m_ui_type;
        public string m_name;
        public bool m_is_anim = true;

        public BaseUiParams(UIType type, string name)
        {
            m_ui_type = type;
            m_name = name;
        }

        public BaseUiParams(UIType type, string name, bool isAnim)
            : this(type, name)
        {
            m_is_anim = isAnim;
        }
    }
}
