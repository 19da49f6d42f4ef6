namespace UIManager
{
    /// <summary>
    /// VipPage and BenefitsPage: the page to go back to.
    /// </summary>
    public class VipParams : BaseUiParams
    {
        public string m_prePageName;

        public VipParams(UIType type, string name, string prePageName)
            : base(type, name)
        {
            m_prePageName = prePageName;
        }
    }
}
