/*
 * Gates features by player level and VIP level using entries from the static feature table. Init
 * subscribes AttributeUpdate to the game's info-update event. Each update compares the current
 * values with the previous snapshot and fires one of three events. Rigister attaches a callback to
 * the event matching the entry's kind, InitiativeUpdate pushes current values to a single callback
 * at once, and HasRight checks a requirement on demand. Reset detaches from the game and drops
 * every subscriber.
 */
using System;
using GameCore;
using NetworkFrame;

public class RightsMgr
{
    /// <summary>
    /// Cast from a feature entry's btn field: 0 hides the object, 1 disables the button, 2 keeps it
    /// clickable but shows the entry's message.
    /// </summary>
    public enum ForbiddenType
    {
        NotShow = 0,
        DisableState,
        PopUpMessage
    }
    public static class Function
    {
        public const int F_TEAM_HAND = 15;
    }
    public enum RightsType
    {
        RIGHTS_WASH = 11,
    }
    public delegate void LevelUpdateCallBack(FeatureRight data);

    static bool inited = false;
    /// <summary>
    /// Snapshot from the previous AttributeUpdate, compared against the next one.
    /// </summary>
    static FeatureRight curLevelAndVip = new FeatureRight();
    public static FeatureRight Rigister(int id, LevelUpdateCallBack callback)
    {
        if (!inited)
            throw new System.Exception("the rights manager has not inited");
        if (!GameCore.NewStaticData.Instance.FeatureList.ContainsKey(id))
            throw new System.Exception("the right id : " + id + " is not in the static table");
        FeatureRight data = GameCore.NewStaticData.Instance.FeatureList.GetElement(id);
        // Kinds are checked in this order, so a level-and-VIP entry joins only the combined event,
        // and an entry of no kind is returned without subscribing the callback.
        if (data.IsLevelAndVip)
        {
            levelAndVipLevelUpdate += callback;
        }
        else if (data.IsLevel)
        {
            levelUpdate += callback;
        }
        else if (data.IsVipLevel)
        {
            vipUpdate += callback;
        }

        return data;
    }
    public static FeatureRight GetRight(int id)
    {
        if (!inited)
            throw new System.Exception("the rights manager has not inited");
        if (!GameCore.NewStaticData.Instance.FeatureList.ContainsKey(id))
            throw new System.Exception("the right id : " + id + " is not in the static table");
        FeatureRight data = GameCore.NewStaticData.Instance.FeatureList.GetElement(id);
        return data;
    }
    /// <summary>
    /// Unlike Rigister this does nothing before Init or after Reset, and it needs the same id so it
    /// removes from the same event the callback joined.
    /// </summary>
    public static void UnRegister(int id, LevelUpdateCallBack callBack)
    {
        if (inited)
        {
            if (!GameCore.NewStaticData.Instance.FeatureList.ContainsKey(id))
                throw new System.Exception("the right id : " + id + " is not in the static table");
            FeatureRight data = GameCore.NewStaticData.Instance.FeatureList.GetElement(id);
            if (data.IsLevelAndVip)
            {
                levelAndVipLevelUpdate -= callBack;
            }
            else if (data.IsLevel)
            {
                levelUpdate -= callBack;
            }
            else if (data.IsVipLevel)
            {
                vipUpdate -= callBack;
            }
        }
    }
    private static event LevelUpdateCallBack levelUpdate = null;
    private static event LevelUpdateCallBack vipUpdate = null;
    private static event LevelUpdateCallBack levelAndVipLevelUpdate = null;
    //callback只调用一遍
    public static void InitiativeUpdate(LevelUpdateCallBack callBack)
    {
        // Works without Init and bypasses the events, so only the given callback sees these
        // values.
        FeatureRight data = new FeatureRight();
        data.lv = GameCore.GameInfo.Bank.lv;
        data.vip = GameCore.GameInfo.Bank.vip;
        callBack.Invoke(data);
    }
    public static void AttributeUpdate()
    {
        FeatureRight data = new FeatureRight();
        data.lv = GameCore.GameInfo.Bank.lv;
        data.vip = GameCore.GameInfo.Bank.vip;
        // Each flag is true when that value changed since the last call, and that choice
        // picks which event fires.
        bool islevelLimit = curLevelAndVip.lv != data.lv;
        bool isvipLevelLimit = curLevelAndVip.vip != data.vip;
        // At most one event fires per call: when both values change only the combined event runs
        // and level-only or VIP-only subscribers are not invoked; when neither changes nothing
        // fires.
        if (islevelLimit && isvipLevelLimit)
        {
            if (levelAndVipLevelUpdate != null)
                levelAndVipLevelUpdate.Invoke(data);
        }
        else if (islevelLimit)
        {
            if (levelUpdate != null)
                levelUpdate.Invoke(data);
        }
        else if (isvipLevelLimit)
        {
            if (vipUpdate != null)
                vipUpdate.Invoke(data);
        }

        // Stored even when no event fired, so the next comparison is against the latest values.
        curLevelAndVip = data;
    }
    public static bool HasRight(int id)
    {
        if (!inited)
            throw new System.Exception("the rights manager has not inited");
        if (!GameCore.NewStaticData.Instance.FeatureList.ContainsKey(id))
            throw new System.Exception("the right id : " + id + " is not in the static table");

        FeatureRight curdata = new FeatureRight();
        curdata.lv = GameCore.GameInfo.Bank.lv;
        curdata.vip = GameCore.GameInfo.Bank.vip;

        FeatureRight data = GameCore.NewStaticData.Instance.FeatureList.GetElement(id);
        // Same rule as ButtonRightGroupItem.Show, but against live values: with andor 1 either
        // threshold suffices, otherwise both must be met.
        if (data.IsLevelAndVip)
        {
            if (data.andor == 1)
                return (curdata.lv >= data.lv) || !(curdata.vip < data.vip);
            return curdata.lv >= data.lv && !(curdata.vip < data.vip);
        }

        if (data.IsLevel)
            return curdata.lv >= data.lv;
        if (data.IsVipLevel)
            return curdata.vip >= data.vip;

        return true;
    }
    public static void Init()
    {
        if (!inited)
        {
            GameCore.GameInfo.UpdataInfo += AttributeUpdate;
            // Seeds curLevelAndVip before inited is set; no subscriber can exist yet because
            // Rigister throws until now.
            AttributeUpdate();
            inited = true;
        }
    }
    public static void Reset()
    {
        if (inited)
        {
            GameCore.GameInfo.UpdataInfo -= AttributeUpdate;
            // Subscribers are discarded, so components must register again after a later Init.
            levelUpdate = null;
            vipUpdate = null;
            levelAndVipLevelUpdate = null;
            inited = false;
        }
    }
}
