/*
 * Plain data holders for charge and payment, gift-claim records, announcements, broadcasts,
 * monthly and seven-day sign-in, the drink promotion and the latest match notices. None of them
 * has any logic. Most responses derive from NetMsg and wrap a result, data or my payload object.
 * Claim responses repeat the same reward trio: AttElement items in i1, Equip in i2 and Card in
 * cards.
 */
using System.Collections.Generic;

using GameCore;
using UnityEngine;

namespace NetworkFrame
{
    // 充值送礼
    public class ChargeData
    {
        // 数值是将XX元下的99底
        public List<List<double>> productList { get; set; }
        // 0为未展示过首充 1为未展示过 2为已充值
        public int isFirstTime { get; set; }

        // 需要弹框展示
        public int tjShow { get; set; }
    }

    /// <summary>
    /// Typed version of ChargeData: each product is a NewChargeItem instead of a list of numbers.
    /// </summary>
    public class NewChargeData
    {
        public List<NewChargeItem> productList { get; set; }

        // 0为未展示过首充 1为未展示过 2为已充值
        public int isFirstTime { get; set; }

        // 需要弹框展示
        public int tjShow { get; set; }
    }

    // new charge
    public class NewChargeDataList : NetMsg
    {
        /// <summary>
        /// Wraps NewChargeData the same way ChargeDataList wraps ChargeData.
        /// </summary>
        public NewChargeData result { get; set; }
    }

    /// <summary>
    /// One product entry: type, names, coin amount, button data and text, and the price as a
    /// double.
    /// </summary>
    public class NewChargeItem
    {
        // charge type 年月周
        public int t { get; set; }
        // name
        public string n { get; set; }
        // subname
        public string sub { get; set; }
        // coin
        public int a { get; set; }
        // coin button data
        public int bc { get; set; }
        // coin button text
        public string br { get; set; }
        // price in rmb
        public double p { get; set; }

    }





    // 充值送礼返回信息
    public class ChargeDataList : NetMsg
    {
        public ChargeData result { get; set; }

    }

    public class PlayItemInitData
    {
        // 充值订单
        public string transactionId { get; set; }

        // ios充值cpid
        public string iapProduct { get; set; }

        // android充值cpid
        public string iabProduct { get; set; }
    }

    public class PayItemInit : NetMsg
    {
        /// <summary>
        /// Order and store product ids for starting a payment, nested under result.
        /// </summary>
        public PlayItemInitData result { get; set; }
    }

    public class PayItem : NetMsg
    {
        // 加的钻石数
        public int coin { get; set; }

        // 加的成长基金数量 -1为没变化
        public List<int> vip { get; set; }
    }

    // 充值送礼记录
    public class ClaimGiftRecord
    {
        // 第几天领掉了
        public int d { get; set; }

        // 领了第几天拿后面的
        public int a { get; set; }

        // 领取状态 0为可领 1为已领取 -1为未满足
        public List<int> l { get; set; }
    }

    public class ChargeGiftData1
    {
        /// <summary>
        /// The existing comments below give the meaning of each reward field.
        /// </summary>
        public int i { get; set; }          // id
        public int c { get; set; }          // 类型，0为硬币，1为任意卡，2为指定卡牌，3为任意道具，4为指定道具，5为体力
        public int a { get; set; }          // 个数
    }

    // 充值送礼list
    public class ChargeGiftList : NetMsg
    {
        public ClaimGiftRecord my { get; set; }  // 充值送礼记录
        public List<ChargeGiftData1> reward { get; set; }  // 可领取礼品
    }

    // 领取充值送礼返回值
    public class ClaimGiftList : NetMsg
    {
        /// <summary>
        /// Reward trio granted by the claim: items, equipment and cards.
        /// </summary>
        public List<AttElement> i1 { get; set; }

        public List<Equip> i2 { get; set; }

        public List<Card> cards { get; set; }
    }

    public class AnnounceItem
    {
        // 样式
        public int styleIndex { get; set; }

        // 文字内容
        public string content { get; set; }
    }

    public class DisplayItem
    {
        // 图片name
        public string iconName { get; set; }

        // 文字内容
        public string content { get; set; }
    }

    public class StoryItem
    {
        public int layout { get; set; }
        public string id { get; set; }

        public string content { get; set; }

    }

    public class BroadCastItem
    {

        // 广播内容
        public string info { get; set; }

        // 速度 0 1 2
        public int speed { get; set; }

        // 广播次数
        public int loopTimes { get; set; }

    }

    public class PickCarditem
    {
        public string PickTitle { get; set; }
        public string CardColors { get; set; }
        public string Descrp { get; set; }
        public string PickBtn { get; set; }
        public string PicksBtn { get; set; }
    }

    //vip 列表
    public class VipItem : NetMsg
    {
        //开启等级
        public List<int> data { get; set; }

        // 需要弹框展示
        public int tjShow { get; set; }
    }

    /// <summary>
    /// Wraps the monthly sign-in state in a public field rather than a property.
    /// </summary>
    public class MonthlySigningWrapper : NetMsg
    {
        /// <summary>
        /// DailyRewardResult inherits this field, so a sign-in response carries both the state and
        /// the rewards.
        /// </summary>
        public MonthlySigningState data;
    }

    public class MonthlySigningState
    {
        public int m;
        public int a;
        public int f;
        public int d;
    }

    // 月签到
    /// <summary>
    /// 签到结果
    /// </summary>
    public class DailyRewardResult : MonthlySigningWrapper
    {
        /// <summary>
        /// Rewards added on top of the inherited monthly state.
        /// </summary>
        public List<AttElement> i1 { get; set; }

        public List<Equip> i2 { get; set; }

        public List<Card> cards { get; set; }
    }

    // 七天连续签到
    public class SevenDayRewardInfoResult : NetMsg
    {
        public SevenDayRewardInfoResultData data { get; set; }
    }

    public class SevenDayRewardInfoResultData
    {
        public int s { get; set; }
        /// <summary>
        /// Used together with s by the seven-day sign-in response.
        /// </summary>
        public List<int> l { get; set; }
    }

    // 七天连续签到领取
    public class SevenDayRewardClaimResultData
    {
        /// <summary>
        /// Same reward trio as the other claim results, but this type does not derive from NetMsg.
        /// </summary>
        public List<AttElement> i1 { get; set; }

        public List<Equip> i2 { get; set; }

        public List<Card> cards { get; set; }
    }


    // 饮料促销 begin

    // 饮料促销（促销）饮料促销信息
    public class DrinkCart
    {
        public int _id { get; set; }

        public List<int> time { get; set; }

        public List<ItemSet> i { get; set; }
    }

    // 饮料促销（促销）个人信息
    public class FinisehdCart
    {
        public int d { get; set; }

        public List<int> e { get; set; }
    }

    // 饮料促销（促销）
    public class DrinkCartList : NetMsg
    {
        /// <summary>
        /// Promotion entries together with the player's own progress in my.
        /// </summary>
        public List<DrinkCart> data { get; set; }

        public FinisehdCart my { get; set; }
    }

    // 饮料促销（促销）领取饮料信息
    public class ClaimCartList : NetMsg
    {
        public List<AttElement> i1 { get; set; }

        public List<Equip> i2 { get; set; }

        public List<Card> cards { get; set; }
    }

    // 饮料促销 end

    // Card Change 界面的最新比赛结果显示信息
    public class DksLastestMatch
    {
        public string en { get; set; }

        public string wn { get; set; }

        public int es { get; set; }

        public int ws { get; set; }

        public int p { get; set; }

        public int b2bF { get; set; }

        public int eB2bF { get; set; }
    }

    // 最新比赛的结果信息
    public class DksNotification
    {
        /// <summary>
        /// Opponent name, win flag and s for a single match result.
        /// </summary>
        public string n { get; set; }
        public int win { get; set; }
        public int s { get; set; }
    }
}
