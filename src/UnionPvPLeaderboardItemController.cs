/*
 * Fills one leaderboard row from a RankItem and its zero-based position. It sets the flag, the
 * level, name, leader and points through localized formats, the shown rank and a medal for the top
 * three. The row's background is green instead of blue when it is the player's own union.
 */
using UnityEngine;
using NetworkFrame;

public class UnionPvPLeaderboardItemController : MonoBehaviour
{

    public UnionFlag Flag;
    public UILabel LevelLabel;
    public UILabel UnionNameLabel;
    public UILabel UnionLeaderLabel;
    public UILabel UnionValueLabel;
    public UISprite UnionMedalSprite;
    public UILabel UnionRankLabel;

    public GameObject BlueGo;
    public GameObject GreenGo;


    private RankItem mInfo;
    private int mIndex;

    public void SetInfo(RankItem _info, int _index)
    {
        mInfo = _info;
        mIndex = _index;

        // UnionInfo.selfRank is compared one-based and must be set before this call; with selfRank
        // 3, the row at index 2 is marked as the player's own.
        bool iSelf = (UnionInfo.selfRank == mIndex + 1);

        Flag.SetFlagID(int.Parse(mInfo.unIcon));
        LevelLabel.text = string.Format(NLocalizer.get_single().get_info(35), mInfo.lv);
        UnionNameLabel.text = mInfo.unName;
        UnionLeaderLabel.text = string.Format(NLocalizer.get_single().get_info(9010128), mInfo.ln);
        UnionValueLabel.text = string.Format(NLocalizer.get_single().get_info(9030026), mInfo.point);
        UnionRankLabel.text = (mIndex + 1).ToString();
        // Indices 0 to 2 get gold, silver and bronze; every later row shares the plain badge.
        switch(mIndex)
        {
            case 0:
                {
                    UnionMedalSprite.spriteName = "Ladder_icon_badge_gold";
                }
                break;

            case 1:
                {
                    UnionMedalSprite.spriteName = "Ladder_icon_badge_silver";
                }
                break;

            case 2:
                {
                    UnionMedalSprite.spriteName = "Ladder_icon_badge_bronze";
                }
                break;

            default:
                {
                    UnionMedalSprite.spriteName = "Ladder_icon_four";
                }
                break;
        }

        // Exactly one of the two backgrounds is active at a time.
        BlueGo.SetActive(!iSelf);
        GreenGo.SetActive(iSelf);
    }

}
