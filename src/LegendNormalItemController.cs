/*
 * Presents one legend section as a list row and runs its challenge flow. SetBaseInfo must come
 * first: it stores the static Section, fills texts, costs and reward previews, and sets hasEquip,
 * which sizes the detail area and picks the background. SetUserInfo then applies the player's
 * UserSection (stars, remaining attempts, button text), while SetDefaultInfo shows the row without
 * player data and disables its button. StartChallenge checks energy, attempts and reset allowance,
 * then opens a shop dialog, requests an attempt reset, or calls Challenge, whose battle reply
 * ChallengeCallback turns into an EnterChallenge.
 */
using System.Collections.Generic;

using UIManager;

using UnityEngine;

using GameCore;


using NetworkFrame;
using System;  

public class LegendNormalItemController : MonoBehaviour
{
		public UISprite Sprite_Bg;
		public UISprite Sprite_Mask_Bg;
		public UISprite Sprite_Btn;
		public UILabel Label_Btn;
		public GameObject Btn;
		public UILabel Label_time;
		public UILabel Label_Name;
		public List<UISprite> StarSlots;
		public List<UISprite> NextStars;
		public UILabel Label_Stars;
		public UILabel Label_Des;
		public UILabel Label_Challenge_Count;
		public UILabel Label_PhysicalExertion;
		public UILabel Label_FansCount;
		public UILabel Label_GameCurrency;
		public GameObject NormalMode;
	
		public List<CommonUnitController> RewardItems; 
	
		/// <summary>
		/// Analytics mission id built by Challenge and reused by ChallengeCallback, so that the
		/// result is reported under the same mission.
		/// </summary>
		private string missionName = string.Empty;
        /// <summary>
        /// Static section data from SetBaseInfo. Most methods read it without a null check, so
        /// SetBaseInfo must run before them.
        /// </summary>
        private Section mSection;
	    public TweenScale Detail;
        /// <summary>
        /// Player progress for this section, null until SetUserInfo. UpdateChallengeCount may
        /// overwrite its m.m and m.c when the stored day is not today.
        /// </summary>
        private UserSection mUserSection;
	    private bool isOpen=false;
        private int mIndex;
	    private bool canReceive;
        /// <summary>
        /// Chapter id from SetBaseInfo. Above 40000 it lets OpenSection auto-expand the row, and it
        /// is the first part of missionName.
        /// </summary>
        private int ZJID;
        public GameObject Title;
        /// <summary>
        /// Set by SetBaseInfo when at least one r2 reward is shown. OpenSection and SetUserInfo
        /// then choose the chentiao background over the elite or default one.
        /// </summary>
        private bool hasEquip;
        private bool isElite = false;
	
		// Use this for initialization
        void Awake()
        {		
            mUserSection = null;
            mSection = null;
            // UIButtonTween on this object sends the callWhenFinished message, detail_click, to
            // eventReceiver once its tween finishes.
            GetComponent<UIButtonTween>().eventReceiver = this.gameObject;
            GetComponent<UIButtonTween>().callWhenFinished = "detail_click";
	    }
  
        public void OpenSection(bool firstOpen)
        {
            // Background choice order is reward rows first, then elite, then default; SetUserInfo
            // repeats the same rule.
            if (hasEquip)
                Sprite_Bg.spriteName = "chuanqi_chentiao";
            else if (isElite)
                Sprite_Bg.spriteName = "chuanqi_tiao02";
            else
                Sprite_Bg.spriteName = "chuanqi_tiao";
            Sprite_Btn.spriteName = "chuanqi_button_blue";
            Btn.collider.enabled = true;
            // Auto-expands the row on a first open when ZJID is above 40000, or for rows 1 and 2
            // during the NgLegend2 and NgLegend3 guide steps.
            if (firstOpen && ZJID > 40000)
            {
                Open();
            }
            else if (NaGuider.get_single().isInStep(NaGuider.GuideStep.NgLegend2) && mIndex == 1)
            {
                Open();
            }
            else if (NaGuider.get_single().isInStep(NaGuider.GuideStep.NgLegend3) && mIndex == 2)
            {
                Open();
            }
        }
        private void UpdateChallengeCount()
        {
            // A negative section limit shows localized text 13201 instead of a count.
            if (mSection.m < 0)
                Label_Challenge_Count.text = NLocalizer.get_single().get_info(13201);
            else
            {
                if (mUserSection != null && mUserSection.m != null)
                {
                    // When the stored timestamp m.t is not today, the local copy is reset:
                    // remaining m.m goes back to the section limit and the reset counter m.c goes
                    // to 0.
                    if (!MonoTimer.IsTodayByDay(mUserSection.m.t))
                    {
                        mUserSection.m.m = mSection.m;
                        mUserSection.m.c = 0;
                    }
                    // Shows used over limit: with limit 3 and 1 remaining, the label reads 2/3. A
                    // missing record counts as none used.
                    Label_Challenge_Count.text = (mSection.m - mUserSection.m.m) + "/" + mSection.m;
                }
                else
                    Label_Challenge_Count.text = "0/" + mSection.m;
            }

        }
        public UserSection GetInfo()
        {
            return mUserSection;
        }
        public void SetBaseInfo(Section section, int index,bool elite,int zjid)
        {
            Detail.ResetOriginal();
            isElite = elite;
            ZJID = zjid;
            mSection = section;
            if(section.pick)
                Title.SetActive(true);
            else
                Title.SetActive(false);
            this.mIndex = index;
            // Drops any earlier progress. SetUserInfo or SetDefaultInfo sets the player state
            // after this call.
            this.mUserSection = null;
            Label_Btn.text = NLocalizer.get_single().get_info(13209);
            Label_time.text = section.l;
            Label_Name.text = section.n;
            Label_PhysicalExertion.text = section.en.ToString();
            Label_Des.text = section.d;

            UpdateChallengeCount();
            // The index argument is already stored, so from here the variable counts filled
            // RewardItems slots.
            index=0;
            if (section.r1 != null)
            {
                // Each r1 set contributes at most one label value, because the inner loop stops at
                // the first 30003 or 30002 chance. A later set overwrites the same label.
                foreach (ItemSet item in section.r1)
                {
                    foreach (ItemChance it in item.i)
                    {
                        // "球币"
                        if (it.i == 30003)
                        {
                            // Amount is the chance amount times the set amount times section.a[1],
                            // truncated; for example, 10 × 2 × 1.5 gives 30. section.a needs at
                            // least two entries.
                            Label_GameCurrency.text = ((int)(it.a * (item.a) * section.a[1])).ToString(); 
                            break;
                        }
                        // "彩辉"
                        else if (it.i == 30002)
                        {
                            Label_FansCount.text = ((int)(it.a * (item.a) * section.a[1])).ToString();  
                            break;
                        }
                    }
                }
            }
            if(section.r2!=null)
            {
                foreach (ItemSet item in section.r2)
                {
                    // Sets without icons are skipped without using a slot. Each other set fills
                    // the next slot from its first icon id, using the static item record when the
                    // id is a known item.
                    if (item.icon != null && item.icon.Count > 0)
                    {
 
                        int itemId = item.icon[0];
                        RewardItems[index].gameObject.SetActive(true);
                        if (NewStaticData.Instance.IsItemByID(itemId))
                        {
                            RewardItems[index].SetInfo(NewStaticData.Instance.ItemDataList.GetElement(itemId));
                        }
                        else
                        {
                            RewardItems[index].SetInfo(item);
                        }
                        index++;
                        // At most three slots are filled, so RewardItems needs three entries
                        // whenever r2 has three or more sets with icons.
                        if(index>2)
                            break;
                    }
                }
            }
            // Any shown reward enlarges the Detail collider and the mask to 250 high, centered at
            // -125, instead of 150 high at -70, and marks hasEquip for the background choice.
            if(index>0)
            {
                hasEquip = true;
                Detail.gameObject.GetComponent<BoxCollider>().center = new Vector3(0,-125,0);
                Detail.gameObject.GetComponent<BoxCollider>().size = new Vector3(500,250,1);
                Sprite_Mask_Bg.transform.localScale = new Vector3(500,250,1);
            }
            else
            {
                hasEquip = false;
                Detail.gameObject.GetComponent<BoxCollider>().center = new Vector3(0,-70,0);
                Detail.gameObject.GetComponent<BoxCollider>().size = new Vector3(500,150,1);
                Sprite_Mask_Bg.transform.localScale = new Vector3(500,150,1);
            }
            // Slots past the last filled one are hidden, so rewards from a previously shown
            // section do not stay visible.
            for (; index < RewardItems.Count; index++)
            {
                RewardItems[index].gameObject.SetActive(false);
            }
        }
        void OnDisable()
        {
            Detail.ResetOriginal();
        }
        private void ChallengeCallback(uint msgId, object msg)
        {
            // Handles the reply to both battle requests, 10505 and 10507. Any star count above 0
            // is reported as completed; otherwise the mission is reported as failed with reason
            // Defeated.
            MsgPveReplayInfo res = (MsgPveReplayInfo)msg;
            if(res.data.star>0)
            {
				Single<TalkingDataMgr>.Instance.MissionOnCompleted( missionName );
			} 
			else
			{
				Single<TalkingDataMgr>.Instance.MissionOnFailed( missionName , "Defeated" );
			}
	

            // The field type follows mIndex: it is elite only for row 7, regardless of the isElite
            // flag.
            EnterChallenge en = new EnterChallenge(res,mSection,mUserSection,mIndex == 7 ? FIELD_TYPE.FT_ELITE : FIELD_TYPE.FT_LEGEND);
            en.Do();
        }
        private void DialogCallBack(string msg)
        {
            UIManager.UIHandler.Instance.ShowPage("LegendPage");
        }
        private void ChallengeErrorCallback(uint msgId, object err)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
            
            // Releases the top title lock that Challenge set before sending the request.
            if (TopTitleController.Instance != null)
            {
                TopTitleController.Instance.LockTopTitle(false);
            }
            
        }
        private void Challenge()
        {
            // A section above the player's level stops here with message 53174, which shows the
            // required level.
            if (mSection.lv > GameInfo.Bank.lv)
	        {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_format_info(53174,mSection.lv));
		        return;
	        }
            else
            {
                // Records the pre-battle experience, currency, experience offset and level in
                // mRewardInfo before the request goes out.
                GameInfo.mRewardInfo.ex = GameInfo.Bank.ex;
                GameInfo.mRewardInfo.yb = GameInfo.Bank.yb;
                GameInfo.mRewardInfo.ex_begin_offset = GameInfo.get_exp_offset();
                GameInfo.mRewardInfo.begin_lv = GameInfo.Bank.lv;
                // missionName is ZJID_mIndex_flag, with flag 1 for elite; for example, ZJID 40001,
                // row 3, elite gives 40001_3_1.
                if (isElite)
                {
                    missionName = ZJID.ToString()+"_"+ mIndex.ToString() + "_1";
                }
				else
				{
					missionName = ZJID.ToString()+"_"+ mIndex.ToString() + "_0";
				}
                Single<TalkingDataMgr>.Instance.MissionOnBegin(missionName);
          
                // A record with three stars uses request 10507 and anything else uses 10505. Both
                // send uid, section id and chapter id after locking the top title.
                if (mUserSection != null && mUserSection.s == 3)
                {
                    if (TopTitleController.Instance != null)
                    {
                        TopTitleController.Instance.LockTopTitle(true);
                    }

                    NetworkArgument arg = new NetworkArgument();
                    arg.AddParam("uid", GameInfo.mUserID.ToString());
                    arg.AddParam("gkid", mSection._id.ToString());
                    arg.AddParam("zjid", mSection.z.ToString());
                    NetworkHandler.Instance.Request(10507u, arg, ChallengeCallback, ChallengeErrorCallback);
                }
                else
                {
                    if (TopTitleController.Instance != null)
                    {
                        TopTitleController.Instance.LockTopTitle(true);
                    }

                    NetworkArgument arg = new NetworkArgument();
                    arg.AddParam("uid", GameInfo.mUserID.ToString());
                    arg.AddParam("gkid", mSection._id.ToString());
                    arg.AddParam("zjid", mSection.z.ToString());
                    NetworkHandler.Instance.Request(10505u, arg, ChallengeCallback,ChallengeErrorCallback);
                }
            }
        }
	    private void ClickOpen()
	    {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>:Open:" + isOpen);
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.OPEN_LEGEND_DETAIL);
            if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_OPEN);
            }
		    // Toggles the detail. Only expanding broadcasts ChapterPageReset with this row's
		    // index.
		    if(isOpen)
		    {	
                Detail.Play(false);
			    isOpen = false;
		    }
		    else
		    {
                Detail.Play(true);
                isOpen = true;
			    GameCore.EventManager.Instance.SendEvent<int>("ChapterPageReset",mIndex);
		    }
	    }
        private void Open()
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>:Open:" + isOpen);
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.OPEN_LEGEND_DETAIL);
            if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_OPEN);
            }
            // Unlike ClickOpen, this always plays the expand direction and broadcasts
            // ChapterPageReset, even when the row is already open.
            Detail.Play(true);
            isOpen = true;
            GameCore.EventManager.Instance.SendEvent<int>("ChapterPageReset", mIndex);
        }
        public void Close()
        {
            // Collapses only an open row, so calling it on a closed row does nothing.
            if(isOpen)
            {
                Detail.Play(false);
                isOpen = false;
            }
        }
	    private void SectionResetCallback(uint msgId,object msg)
	    {
		    BuyPveData buyPveData = msg as  BuyPveData;
		    // The reply carries the updated bank, which GameInfo takes over. The local record then
		    // gets its full attempts back and one more reset counted before the label and button
		    // refresh. It is only requested from the StartChallenge branch where mUserSection.m
		    // exists.
		    GameInfo.SetBankInfo(buyPveData.data);
		
		    mUserSection.m.m = mSection.m;
		    mUserSection.m.c ++;
		    UpdateChallengeCount();
		    UpdateState();
	    }
	    private void SectionResetErrorCallback(uint msgId,object err)
	    {
		    UIHandler.Instance.ShowDialog (  DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg );
	    }
        public void StartChallenge()
        {
            // Stored globally before any check, so CurSection changes even when the challenge is
            // refused.
            GameInfo.CurSection = mSection;
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LEGEND_LEVEL);
            // Three cases: no record yet; attempts remaining or no attempt record; and no attempts
            // left, which leads to the paid reset.
            if (mUserSection == null)
            {
                // Too little energy: when TopTitleController.data.data.p1 is at most the Game_Coin
                // attribute, message 13211 offers the supply control. Otherwise message 10401
                // offers view 3 of DraftPickPage.
                if (GameInfo.Bank.en < mSection.en)
                {
                    if(TopTitleController.data.data.p1 <= GameInfo.GetAttElement(BankAttType.Game_Coin) )
                    {
	        			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty,
                            NLocalizer.get_single().get_info(13211), (string s) =>
				        {
					        if(s=="confirm")
					        {
						        Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIType.UI_CONRTOL, "SupplyControl",1);
						        UIHandler.Instance.ShowControl("SupplyControl");
                            }
				        }
	        			);
                    }
                    else
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty,
                            NLocalizer.get_single().get_info(10401), (string msg) =>
                            {
                                if (msg == "confirm")
                                {
                                    UIHandler.Instance.ShowPage("DraftPickPage", (GameObject page) =>
                                    {

                                        page.GetComponent<SwitchViewPageController>().SwitchView(3);
                                    });
                                }
                                
                            }
                        );
                        
                    }
                    return;
                }
                // Unless the CBT flag is set, a section with dialog lines plays StoryControl first
                // and only starts Challenge from its callback.
                if (!PrefsConfig.Instance.CBT)
                {
                    if (mSection.dialog != null && mSection.dialog.Count > 0)
                    {
                        // Firstly to show the story
                        Debug.Log("mUserSection is null" + mSection.dialog.Count);
                        UIHandler.Instance.ShowControl("StoryControl", (GameObject control) =>
                       {
                           if (control != null)
                           {
                               control.GetComponent<StoryController>().SetInfo(mSection.dialog, (string msg) =>
                               {
                                   Challenge();
                               });
                           }
                       }
                       );
                    }
                    else
                    {
                        Challenge();
                    }
                }
                else
                {
                    Challenge();
                }
            }
            else
            {
                if (mUserSection.m == null || mUserSection.m.m != 0)
                {
                    // Same energy rule as the first-time case, except that the fallback dialog
                    // opens RechargeViewPage.
                    if (GameInfo.Bank.en < mSection.en)
                    {

                        if(TopTitleController.data.data.p1 <= GameInfo.GetAttElement(BankAttType.Game_Coin) )
                        {
	        				UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty,
                                NLocalizer.get_single().get_info(13211), (string s) =>
					        {
						        if(s=="confirm")
						        {
							        Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIType.UI_CONRTOL, "SupplyControl",1);
							        UIHandler.Instance.ShowControl("SupplyControl");
                                }
					        }
	        				);
                              
                        }
                        else
						{
							UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,string.Empty,NLocalizer.get_single().get_info(10401),	(string msg1)=>
						   {
								if(msg1=="confirm")
						   	 	{
							       UIHandler.Instance.ShowPage("RechargeViewPage");
								}
						   }
						);
                        }
                        return;
                    }
                    Challenge();
                }
                else
                {
                    // No attempts left: once the reset count m.c reaches legend_reset_times for
                    // the player's VIP level, message 9000321 offers a recharge instead of a
                    // reset.
                    if (mUserSection.m.c >= (NewStaticData.Instance.VipDataList.GetElement(GameInfo.Bank.vip)).legend_reset_times)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, NLocalizer.get_single().get_info(9000320), NLocalizer.get_single().get_info(9000321));
                    }
                    else
                    {

                        if (GameInfo.Bank.en < mSection.en)
                        {
                            if (TopTitleController.data.data.p1 <= GameInfo.GetAttElement(BankAttType.Game_Coin))
                            {
                                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty,
                                    NLocalizer.get_single().get_info(13211), (string s) =>
                                    {
                                        if (s == "confirm")
                                        {
                                            Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIType.UI_CONRTOL, "SupplyControl", 1);
                                            UIHandler.Instance.ShowControl("SupplyControl");
                                        }
                                    }
                                );

                            }
                            else
                            {
                                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty, NLocalizer.get_single().get_info(10401), (string msg1) =>
                                {
                                    if (msg1 == "confirm")
                                    {
                                        UIHandler.Instance.ShowPage("RechargeViewPage");
                                    }
                                }
                                );
                            }
                            return;
                        }

                        // A reset costs mSection.p of yb. With enough, a confirm dialog showing
                        // the price sends request 10504, which SectionResetCallback answers.
                        if (GameInfo.Bank.yb < mSection.p)
                        {
                            UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, string.Empty,
                                NLocalizer.get_single().get_info(13208));
                        }
                        else
                        {
                            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty,
                                NLocalizer.get_single().get_format_info(13207, mSection.p), (string msg) =>
                                {
                                    if (msg == "confirm")
                                    {
                                        NetworkArgument arg = new NetworkArgument();
                                        arg = new NetworkArgument();
                                        arg.AddParam("uid", GameInfo.mUserID.ToString());
                                        arg.AddParam("gkid", mSection._id.ToString());
                                        arg.AddParam("zjid", mSection.z.ToString());
                                        NetworkHandler.Instance.Request(10504u, arg, SectionResetCallback, SectionResetErrorCallback);
                                    }
                                }
                            );
                        }
                    }
                }

            }

        }
        public void SetDefaultInfo()
        {
            Sprite_Bg.spriteName = "chuanqi_huitiao";
            Sprite_Btn.spriteName = "chuanqi_button_hui";
            Label_Stars.text = mSection.star[0].d;
            // No stars are filled and one next-star marker is shown, with the first star
            // description.
            RefreshSlots(StarSlots, 3, 0);
            RefreshSlots(NextStars, 3, 1);
            Btn.collider.enabled = false;
        }
        public void SetUserInfo(UserSection userSection)
        {
            mUserSection = userSection;
            if (hasEquip)
                Sprite_Bg.spriteName = "chuanqi_chentiao";
            else if (isElite)
                Sprite_Bg.spriteName = "chuanqi_tiao02";
            else
                Sprite_Bg.spriteName = "chuanqi_tiao";
            Sprite_Btn.spriteName = "chuanqi_button_blue";
            Btn.collider.enabled = true;
            // With s stars, s slots are filled and s + 1 next markers are shown, both clamped to
            // 3. The description uses star[min(2, s)], so s = 3 shows all slots and star[2].
            RefreshSlots(StarSlots, 3, userSection.s);
            RefreshSlots(NextStars, 3, userSection.s+1);
            int level = Math.Min(2, userSection.s);
            Label_Stars.text = mSection.star[level].d;
            UpdateChallengeCount();
            UpdateState();
        }
	    private void UpdateState()
	    {
	
		    // Button text: with attempts left or no attempt record, 53051 at three stars or 13209
		    // otherwise; with none left, 13210 for the reset.
		    if (mUserSection.m == null || mUserSection.m.m != 0)
		    {
			    if (mUserSection.s == 3)
			    {
				    Label_Btn.text = NLocalizer.get_single().get_info(53051);
			    }
			    else
			    {
				    Label_Btn.text = NLocalizer.get_single().get_info(13209);
			    }
		    }
		    else
		    {
			    Label_Btn.text = NLocalizer.get_single().get_info(13210);
		    }
	    }
	    private void RefreshSlots(List<UISprite> slots,int m, int n)
	    {
		    // Turns on the first n of m slots and turns off the rest, with n capped at m; for
		    // example, m 3 and n 4 turn all three on. slots needs m entries.
		    if (n > m)
		    {
			    n = m;
		    }
		    for (int i = 0; i < n; i ++)
		    {
			    slots[i].enabled = true;
		    }
		    for (int i = n; i < m; i ++)
		    {
			    slots[i].enabled = false;
		    }
	    }
	
}
