/*
 * Rebuilds the auction list from a bid list message. Only entries whose et equals the newest et
 * are kept. The previous bidder and price for each ItemId are carried over from the prior list
 * into each new entry's Old* fields.
 */
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using System;
public class UnionAHPageModel
{
    public List<UnionAHItemModel> AHItemList = new List<UnionAHItemModel>();
    public string BetLabel;
    public string BackBtnLabel;
    public string TitleLabel;


    private int _lastBetTime = 0;
    public void ConvertFrom(MsgUnionBetListInfo pageMsg)
    {
        BetLabel = NLocalizer.get_single().get_info(3000310);
        BackBtnLabel = NLocalizer.get_single().get_info(3000148);
        TitleLabel = NLocalizer.get_single().get_info(3000311);
        // The copy is taken before clearing, so the old values are still available for matching
        // below.
        List<UnionAHItemModel> lastInfo = new List<UnionAHItemModel>(AHItemList);
        AHItemList.Clear();
        // Sorts the message data in place, newest et first, so data[0] holds the latest time.
        pageMsg.data.Sort((i1, i2) =>
        {
            return i2.et - i1.et;
        });
        // With empty data, _lastBetTime keeps its value from the previous call and the list stays
        // empty.
        if (pageMsg.data.Count > 0) _lastBetTime = pageMsg.data[0].et;
        foreach (MsgUnionBetInfo info in pageMsg.data)
        {
            var model = new UnionAHItemModel();
            model.ConvertFrom(info);
            foreach (UnionAHItemModel lastModel in lastInfo)
            {
                // If several earlier entries share an ItemId, the last one matched supplies the
                // Old values.
                if (model.ItemId == lastModel.ItemId)
                {
                    model.OldHighestUser = lastModel.NewHighestUser;
                    model.OldPrice = lastModel.NewPrice;
                }
            }
            if (IsLastAHItem(model))
            {
                AHItemList.Add(model);
            }
        }
    }

    private bool IsLastAHItem(UnionAHItemModel model)
    {
        return model.BetInfo.et == _lastBetTime;
    }
}
