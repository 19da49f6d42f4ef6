using NetworkFrame;

namespace UIManager
{
    /// <summary>
    /// The common shop page, for one shop.
    /// </summary>
    public class CommonShopViewParams : BaseUiParams
    {
        public CommonShopType m_shop_type;

        public CommonShopViewParams(UIType type, string name, CommonShopType shopType)
            : base(type, name)
        {
            m_shop_type = shopType;
        }
    }
}
