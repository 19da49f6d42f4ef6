/*
 * Applies a finished PVE challenge to the shared GameInfo state, then moves to the next screen.
 * The constructor stores the server reply, the stage definition, the player's record for it and
 * the field type. Do copies the replay, stars, rewards and returned players into GameInfo, adds
 * items to the bank, and derives the gained exp and money along with their ratios to the stage's
 * base values. After a one-second locked wait it opens either the result page or the match-ready
 * page.
 */
using NetworkFrame;
using UnityEngine;

namespace GameCore
{
    public class EnterChallenge
    {
        private Section mSection;
        private UserSection mUserSection;
        private MsgPveReplayInfo mPve;
        private FIELD_TYPE mFieldType;

        public EnterChallenge(MsgPveReplayInfo pve, Section section, UserSection userSection, FIELD_TYPE fieldType)
        {
            mPve = pve;
            mSection = section;
            mUserSection = userSection;
            mFieldType = fieldType;
        }

        public void Do()
        {
            GameInfo.mReplayInfo = mPve.replay;
            GameInfo.mReplayType = REPLAY_TYPE.PVE;

            GameInfo.mRewardInfo.star = mPve.data.star;

            GameInfo.match_return_one = mPve.data.ret1;
            if (GameInfo.match_return_one != null)
            {
                // Returned player ids are added to the static Break_Player_Id list without
                // duplicates.
                foreach(int p_id in GameInfo.match_return_one)
                {
                    if(PlayerRecordPageController.Break_Player_Id.Contains(p_id) == false)
                    {
                        PlayerRecordPageController.Break_Player_Id.Add(p_id);
                    }
                }
            }          

            GameInfo.mRewardInfo.i1 = GameInfo.GetAddedBankInfo(mPve.data.i1);

            // Walks backward so RemoveAt does not skip entries; items with ids 30005, 30003 and
            // 30002 are dropped from mRewardInfo.i1.
            for (int i = GameInfo.mRewardInfo.i1.Count - 1; i >= 0; i--)
            {
				if( 
					GameInfo.mRewardInfo.i1[i].i == 30005 ||
					GameInfo.mRewardInfo.i1[i].i == 30003 || 
					GameInfo.mRewardInfo.i1[i].i == 30002 )
				{
					GameInfo.mRewardInfo.i1.RemoveAt(i);
				}
            }

            GameInfo.mRewardInfo.i2 = mPve.data.i2;

            GameInfo.mRewardInfo.luck = mPve.data.luck;

            GameInfo.AddItems(mPve.data.i1, mPve.data.i2, mPve.data.cards);
            // The gain equals the bank value after AddItems minus the value held in mRewardInfo
            // beforehand; 1200 before and 1500 after give 300.
            GameInfo.mRewardInfo.ex = GameInfo.Bank.ex - GameInfo.mRewardInfo.ex;
            GameInfo.mRewardInfo.yb = GameInfo.Bank.yb - GameInfo.mRewardInfo.yb;

            GameInfo.mRewardInfo.ex_end_offset = GameInfo.get_exp_offset();
            GameInfo.mRewardInfo.end_lv = GameInfo.Bank.lv;

            int star_exp_basic = 0;
            int star_money_basic = 0;

            // Each base value is item amount times set amount times mSection.a[1], truncated. For
            // example, 100 * 2 * 1.5 gives 300, and a gain of 450 then makes the offset 0.5. Later
            // sets overwrite earlier ones.
            if (mSection.r1 != null)
            {
                foreach (ItemSet set in mSection.r1)
                {
					foreach( ItemChance item in set.i )
					{
						if (item.i == 30003)
						{
							star_money_basic = (int)(item.a * set.a * mSection.a[1]);
							break;
						}
						else if (item.i == 30002)
						{
							star_exp_basic = (int)(item.a * set.a * mSection.a[1]);
							break;
						}
					}
                }
            }

            GameInfo.mRewardInfo.star_exp_offset = 1.0f * GameInfo.mRewardInfo.ex / star_exp_basic - 1.0f;
            GameInfo.mRewardInfo.star_money_offset = 1.0f * GameInfo.mRewardInfo.yb / star_money_basic - 1.0f;

            GameInfo.chapterSelectItems.Clear();
            if (mPve.data.items != null)
            {
                foreach (SelectItem si in mPve.data.items)
                {
                    GameInfo.chapterSelectItems.Add(si);
                }
            }

            GameInfo.mFieldType = mFieldType;
            
            WaitFlower.get_single().begin_lock();
            Single<TimerMgr>.Instance.Wait(1.0f, delegate()
            {
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                // A record with s equal to 3 goes to the result page; any other case, including a
                // null record, opens MatchReadyPage.
                if ( mUserSection != null && mUserSection.s == 3 )
                {
                    UIManager.UIHandler.Instance.ShowPage("LegendResultPage", delegate (GameObject page) 
                        {
                            page.GetComponent<LegendResultPageController>().SetInfo(true);
                        } );
                }
                else
                {
                    UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
                }
                WaitFlower.get_single().end_lock();
            });
        }
    }
}
