using NetworkFrame;

namespace UIManager
{
    /// <summary>
    /// The buy dialog of a union shop item.
    /// </summary>
    public class UnionShopDetailParams : BaseUiParams
    {
        public UnionShopItemInfo m_data;

        public UnionShopDetailParams(UIType type, string name, UnionShopItemInfo data)
            : base(type, name)
        {
            m_data = data;
        }
    }
}
