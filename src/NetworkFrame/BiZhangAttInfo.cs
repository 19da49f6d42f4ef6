using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Row of the armlet extra-attribute table: id, attribute i, description format d.
    /// </summary>
    public class BiZhangAttInfo
    {
        public int _id;
        public int i;
        public string d;
    }
}
