/*
 * Two NetMsg responses: one carries a list of Card, the other a single InheritPreData holding two
 * ints.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgInhirent : NetMsg
    {
        public List<Card> data;
    }

    public class InheritPreData
    {
        public int pt;
        public int gj;
    }

    public class MsgInhirentPre : NetMsg
    {
        public InheritPreData data;
    }
}
