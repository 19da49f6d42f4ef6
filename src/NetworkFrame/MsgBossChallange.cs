/*
 * MsgBossChallangeRoot extends NetMsg and groups two config lists, an int data list and an ItemSet
 * reward list in one message.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgBossChallangeInfo
    {
        public string	n;
        public string	d;
        public int	i;
        public int	_id;
    }

    public class ChallengeStarData
    {
        public string d;
        public int ram;
    }

    public class MsgBossChallangeRoot : NetMsg
    {
        public List<MsgBossChallangeInfo> config;
        public List<ChallengeStarData> config2;
        public List<int> data;
        public List<ItemSet> reward;
    }

}
