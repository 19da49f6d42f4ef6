namespace UIManager
{
    /// <summary>
    /// ShopViewPage: the tab (category) to open.
    /// </summary>
    public class ShopViewParams : BaseUiParams
    {
        public int m_category;

        public ShopViewParams(UIType type, string name, int category)
            : base(type, name)
        {
            m_category = category;
        }
    }
}
