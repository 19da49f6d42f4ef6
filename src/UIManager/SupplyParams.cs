namespace UIManager
{
    /// <summary>
    /// SupplyControl: which supply to buy (1 stamina, 2 energy, 3 coins).
    /// </summary>
    public class SupplyParams : BaseUiParams
    {
        public int m_supply_type;

        public SupplyParams(UIType type, string name, int supplyType)
            : base(type, name)
        {
            m_supply_type = supplyType;
        }
    }
}
