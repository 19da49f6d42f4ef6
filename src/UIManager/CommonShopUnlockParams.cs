using NetworkFrame;

namespace UIManager
{
    /// <summary>
    /// The unlock dialog of a common shop.
    /// </summary>
    public class CommonShopUnlockParams : BaseUiParams
    {
        public CommonShopType m_shop_type;

        public CommonShopUnlockParams(UIType type, string name, CommonShopType shopType)
            : base(type, name)
        {
            m_shop_type = shopType;
        }
    }
}
