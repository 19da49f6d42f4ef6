using NetworkFrame;

namespace UIManager
{
    /// <summary>
    /// The buy dialog of a common shop item: the shop, the item's static row and its stock.
    /// </summary>
    public class CommonShopDetailParams : BaseUiParams
    {
        public CommonShopType m_shop_type;
        public CommonShopItemInfo m_static_item_info;
        public CommonShopItemResult m_result_item_info;

        public CommonShopDetailParams(UIType type, string name, CommonShopType shopType, CommonShopItemInfo staticInfo, CommonShopItemResult resultInfo)
            : base(type, name)
        {
            m_shop_type = shopType;
            m_static_item_info = staticInfo;
            m_result_item_info = resultInfo;
        }
    }
}
