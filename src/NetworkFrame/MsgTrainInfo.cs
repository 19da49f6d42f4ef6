using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 150000: the training places and their descriptions, one each a place.
    /// </summary>
    public class MsgTrainInfo : NetMsg
    {
        public List<MsgTrainPlace> place;
        public List<MsgTrainDesc> desc;
    }
}
