/*
 * Numeric codes for event categories and subtypes; the values are explicit and have gaps, so a raw
 * integer maps to a member only by its exact value.
 */
using UnityEngine;

namespace meltania
{
    public enum NaEventType
    {
        FRINED = 1,			//!好友申请
        SYSTERM = 3,		//!系统消息
        INTEGRATION = 700,  //联合相关的通知
    };

    public enum NaEventSubType
    {
        Friend_Apply = 10,        //!加好友申请
        Friend_Accept = 11,       //!同意加好友申请
        Friend_Reject = 12,       //!忽略加好友申请
        Friend_Encourage = 13,    //鼓励好友
        Friend_SendItem = 14,     //赠送礼物
        Friend_Fighting = 15,     //上阵通知
        SYS_GIFT = 20,
        Friend_Combination = 710, //!合作礼包
        League_Combination = 711,//!联赛礼包
        League_Reward = 712, //! 联赛奖励
        Dranevan_Msg_CS = 100,
        Dranevan_Msg_System = 101,
        /// <summary>
        /// These aliases reuse 100 and 101, so converting either value to text may give either
        /// name.
        /// </summary>
        Kick9_Msg_CS = Dranevan_Msg_CS, Kick9_Msg_System = Dranevan_Msg_System,
    }
}
