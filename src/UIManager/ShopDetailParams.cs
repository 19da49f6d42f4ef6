using NetworkFrame;

namespace UIManager
{
    /// <summary>
    /// ShopDetailPage: the goods, how many are left and the price after discount.
    /// </summary>
    public class ShopDetailParams : BaseUiParams
    {
        public ShoppingData m_data;
        public int m_leftCount;
        public int m_endPrice;

        public ShopDetailParams(UIType type, string name, ShoppingData data, int leftCount, int endPrice)
            : base(type, name)
        {
            m_data = data;
            m_leftCount = leftCount;
            m_endPrice = endPrice;
        }
    }
}
