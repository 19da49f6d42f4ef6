/*
 * Shows the union entry page for a player with no union. On enable it fills two tips with the
 * founding level, founding cost and joining level from the union config and switches the
 * background. The create button opens UnionCreatePage only when the player has enough yb and a
 * high enough level; the join button checks level only before opening UnionJoinPage.
 */
using UnityEngine;
using UIManager;
using GameCore;
public class UnionInitPageController : Page
{

	public UILabel create_tiper;
	public UILabel join_tiper;

	protected void OnEnable()
	{
        create_tiper.text = string.Format(NLocalizer.get_single().get_info(3000173), NewStaticData.Instance.UnionConfig.data.founder_min_lv, NewStaticData.Instance.UnionConfig.data.found_money_a);
        join_tiper.text = string.Format(NLocalizer.get_single().get_info(3000174), NewStaticData.Instance.UnionConfig.data.member_min_lv);
        //切换页面背景切换
        UIHandler.Instance.SwitchBG("union_bg_init", isAnim);
	}

	//UI Event
    void OnPressCreateBtn()
    {
        // Money is checked before level, so a player short on both sees the buy-coin dialog rather
        // than the level message.
        if (GameInfo.Bank.yb >= NewStaticData.Instance.UnionConfig.data.found_money_a)
        {
            if (GameInfo.Bank.lv >= NewStaticData.Instance.UnionConfig.data.founder_min_lv)
            {
                UIHandler.Instance.ShowPageWithUiHelper("UnionInitPage", "UnionCreatePage", false);
            }
            else
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000225));
            }
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, null, NLocalizer.get_single().get_info(614));
        }
        
    }

    //UI Event
    void OnPressJoinBtn()
    {
        if (GameInfo.Bank.lv >= NewStaticData.Instance.UnionConfig.data.member_min_lv)
        {
            // The last argument is true here but false for the create page, as passed to
            // ShowPageWithUiHelper.
            UIHandler.Instance.ShowPageWithUiHelper("UnionInitPage", "UnionJoinPage", true);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000225));
        }
    }
	
}
