using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 10400: the team's equipment.
    /// </summary>
    public class Equips : NetMsg
    {
        public List<Equip> data;
    }
}
