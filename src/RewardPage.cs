/*
 * Turns reward data keyed by int into display lists. Type 2 entries become WorldLeagueRewardModel
 * rows, with serialId 1 also producing a serialId 0 row, and the rows end up sorted by serial,
 * highest first. Entries of any other type produce at most one OpenAuditionRewardModel. Each model
 * looks up its gift pack through NewStaticData.Instance.GiftPackList.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

public class WorldLeagueRewardPageModel
{
    public string Title;
    public List<WorldLeagueRewardModel> WorldLeagueRewards = new List<WorldLeagueRewardModel>();
    public List<OpenAuditionRewardModel> OpenAuditionRewards = new List<OpenAuditionRewardModel>();

    public void ConvertForm(Dictionary<int, KuaiFuRewardData> _worldLeagueRewardList)
    {
        // Both lists are cleared, so repeated calls rebuild them rather than append.
        WorldLeagueRewards.Clear();
        OpenAuditionRewards.Clear();

        foreach (KuaiFuRewardData rewardData in _worldLeagueRewardList.Values)
        {
            if (rewardData.type == 2)
            {
                WorldLeagueRewards.Add(new WorldLeagueRewardModel(rewardData));
                // serialId 1 also yields a serialId 0 row built from the lost gift pack. This
                // writes 0 into the passed-in data object only while that row is built, then
                // restores 1.
                if (rewardData.serialId == 1)
                {
                    rewardData.serialId = 0;
                    WorldLeagueRewards.Add(new WorldLeagueRewardModel(rewardData));
                    rewardData.serialId = 1;
                }
            }
            else
            {
                // Only the first non-type-2 entry met is kept, so which one wins depends on the
                // dictionary's enumeration order.
                if (OpenAuditionRewards.Count == 0)
                    OpenAuditionRewards.Add(new OpenAuditionRewardModel(rewardData));
            }
        }
        // Sorts by SerialID, highest first, so rows run from 4 down to 0. List.Sort is not stable,
        // so entries with equal serials have no fixed order.
        WorldLeagueRewards.Sort((reward1, reward2) =>
        {
            if (reward1.SerialID > reward2.SerialID)
            {
                return -1;
            }
            else if (reward1.SerialID < reward2.SerialID)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }
}

public class OpenAuditionRewardModel
{
    public string RewardMsg = string.Empty;

    public OpenAuditionRewardModel()
    {
    }

    public OpenAuditionRewardModel(KuaiFuRewardData rewardData)
    {
        RewardMsg = string.Empty;
        // Always reads the win gift pack.
        GiftData rewardGift = NewStaticData.Instance.GiftPackList.GetElement(rewardData.win.i);
        foreach (ItemSet item in rewardGift.items)
        {
            if (string.IsNullOrEmpty(item.n))
            {
                continue;
            }
            // Appends "name x amount " for each item and skips items without a name: items (A,2)
            // and (B,1) give "Ax2 Bx1 ".
            RewardMsg += string.Format("{0}x{1} ", item.n, item.a);
        }

        RewardMsg = string.Format(NLocalizer.get_single().get_info(3000145), RewardMsg);
    }
}

public class WorldLeagueRewardModel
{
    public int SerialID;
    public string Title = string.Empty;
    public int IconId;
    public string TexturePath = string.Empty;
    public string TitleSpriteName = string.Empty;
    public int Quality;
    public List<NetworkFrame.ItemSet> ItemSetList = new List<ItemSet>();

    public WorldLeagueRewardModel(KuaiFuRewardData rewardData)
    {
        // Serials 4 to 0 each pick a localized title, and serials 2, 1 and 0 share the "title3"
        // sprite. Any other serial leaves Title and TitleSpriteName empty.
        switch (rewardData.serialId)
        {
            case 4:
                TitleSpriteName = "title1";
                Title = NLocalizer.get_single().get_info(3000139);
                break;
            case 3:
                TitleSpriteName = "title2";
                Title = NLocalizer.get_single().get_info(3000140);
                break;
            case 2:
                TitleSpriteName = "title3";
                Title = NLocalizer.get_single().get_info(3000141);
                break;
            case 1:
                TitleSpriteName = "title3";
                Title = NLocalizer.get_single().get_info(3000142);
                break;
            case 0:
                TitleSpriteName = "title3";
                Title = NLocalizer.get_single().get_info(3000143);
                break;
        }
        SerialID = rewardData.serialId;
        GiftData rewardGift;
        // Serial 0 rows show the lost gift pack, and every other serial shows the win pack.
        if (SerialID == 0)
        {
            rewardGift = NewStaticData.Instance.GiftPackList.GetElement(rewardData.lost.i);
        }
        else
        {
            rewardGift = NewStaticData.Instance.GiftPackList.GetElement(rewardData.win.i);
        }
        ItemSetList = rewardGift.items;
        // The icon comes from the first entry of the gift's i list.
        IconId = NewStaticData.Instance.GetIconID(rewardGift.i[0]);
    }
}
