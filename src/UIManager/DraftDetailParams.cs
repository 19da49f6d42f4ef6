/*
 * Opening values for the draw detail page: the base class keeps the page kind and name, and this
 * class adds the draw and its price.
 */
using NetworkFrame;
using meltania;

namespace UIManager
{
    /// <summary>
    /// DraftDetailPage: the draw and its price.
    /// </summary>
    public class DraftDetailParams : BaseUiParams
    {
        public NiuDan m_data;
        public int m_endPrice;

        public DraftDetailParams(UIType type, string name, NiuDan data, int endPrice)
            : base(type, name)
        {
            m_data = data;
            // The price is stored exactly as the caller passes it; nothing here checks or
            // recalculates it.
            m_endPrice = endPrice;
        }
    }
}
