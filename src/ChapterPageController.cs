/*
 * Drives the chapter page: it shows the current legend's one or two player portraits and logo,
 * asks the server for the player's progress in the chapter, and lays out one pooled item per stage
 * plus a star-reward item. The mode lives in GameCore.GameInfo.isElite and decides which chapter
 * id is requested, so NormalMatch and EliteMatch flip it and call RefreshSectionInfo, whose reply
 * lands in GetSectionsCallback. That callback fills the stage items, decides whether elite mode
 * stays locked, and may reveal a next-chapter button through InitNextChapter and ShowNextChapter.
 * MovePanel scrolls the stage list relative to the panel position and clip range captured in
 * Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameCore;

public class ChapterPageController : Page
{
    public GameObject PortraitGo;
    public UITexture Texture_Portrait;
    public UISprite Sprite_Position;

    public GameObject PortraitGo2;
    public UITexture Texture_Portrait2;
    public UISprite Sprite_Position2;

    public GameObject PortraitGo3;
    public UITexture Texture_Portrait3;
    public UISprite Sprite_Position3;

    /// <summary>
    /// Stage items reused across refreshes; the list only grows, and items past the current
    /// chapter's stage count are hidden rather than destroyed.
    /// </summary>
    private List<GameObject> SectionItemPool;
    /// <summary>
    /// Reward items, pooled the same way as the stage items.
    /// </summary>
    private List<GameObject> RewardtemPool;
    public Transform Table;
    public UIScrollBar ScrollBar;

    public UITexture Logo;

    public UISprite NormalState;
    public UISprite SpecialState;

    public UIDraggablePanel dragPanel;

    /// <summary>
    /// Set by GetSectionsCallback; while true, EliteMatch refuses to switch and shows a dialog
    /// instead. It starts true, so elite mode is blocked until the first reply is processed.
    /// </summary>
    private bool isLock = true;

    public UIAnimation fxAnimation;
    public UISprite unLocked;
    public UISprite backGround;

    public GameObject BackButton;
    public UITexture NextButton_Portrait;
    public GameObject NextButton;
    public SpriteAnim NextButtonVfx;

    /// <summary>
    /// When set before a stage reply, GetSectionsCallback jumps to stage index 3 and clears the
    /// flag, so it acts once.
    /// </summary>
    public bool isFastGo = false;

    /// <summary>
    /// Next legend chosen by InitNextChapter; ShowNextChapter and JumpToNextChapter read it, so it
    /// must be set first.
    /// </summary>
    private NetworkFrame.LegendInfo mNextInfo;
    private int LockState;

    /// <summary>
    /// Un-scrolled baseline captured in Awake; both MovePanel overloads position the list relative
    /// to these values.
    /// </summary>
    private Vector3 panelLocalPosition;
    private Vector4 clipRange;

    public UIPanel panel;

    void Awake()
    {
        SectionItemPool = new List<GameObject>();
        RewardtemPool = new List<GameObject>();

        // Both subscriptions are undone in OnDestroy; the day timer calls TimeUpdate, which
        // refetches stage progress.
        EventManager.Instance.AddListener<int>("ChapterPageReset", CloseOther);

        MonoTimer.TimeUpdateByDay += TimeUpdate;

        // Must be captured before any MovePanel call, since every later scroll offset is measured
        // from this starting state.
        panelLocalPosition = dragPanel.transform.localPosition;
        clipRange = panel.clipRange;

        UIManager.UIHandler.Instance.SwitchBG("BG09", isAnim);

    }


    /// <summary>
    /// Shifts the list by distance from its Awake position and moves the clip centre the opposite
    /// way, so the visible window stays put while the content scrolls. Example: distance (0,150,0)
    /// raises the panel by 150 and lowers the clip centre y by 150; Vector3.zero restores the
    /// start.
    /// </summary>
    void MovePanel(Vector3 distance)
    {
        dragPanel.transform.localPosition = panelLocalPosition + distance;

        Vector4 newClipRange = clipRange;
        newClipRange.x -= distance.x;
        newClipRange.y -= distance.y;
        panel.clipRange = newClipRange;
    }

    /// <summary>
    /// Jumps to a fixed scroll position per stage index. Indices 1 to 5 step up by 75, index 0 and
    /// unknown indices share index 1's position, and indices 6 and 7 both stop at 279. The clip
    /// centre y is then set to -19 minus the panel y; for example, index 3 gives y 96 and clip y
    /// -115, which keeps the window in place.
    /// </summary>
    void MovePanel(int index)
    {
        Vector3 localPosition;

        switch(index)
        {
            case 0:
                localPosition = new Vector3(-160, -54, -150);
                break;
            case 1:
                localPosition = new Vector3(-160, -54, -150);
                break;
            case 2:
                localPosition = new Vector3(-160, 21, -150);
                break;
            case 3:
                localPosition = new Vector3(-160, 96, -150);
                break;
            case 4:
                localPosition = new Vector3(-160, 171, -150);
                break;
            case 5:
                localPosition = new Vector3(-160, 246, -150);
                break;
            case 6:
                localPosition = new Vector3(-160, 279, -150);
                break;
            case 7:
                localPosition = new Vector3(-160, 279, -150);
                break;
            default:
                localPosition = new Vector3(-160, -54, -150);
                break;
        }
        
        dragPanel.transform.localPosition = localPosition;

        Vector4 newClipRange = clipRange;
        newClipRange.y = -19 - localPosition.y;
        panel.clipRange = newClipRange;
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<int>("ChapterPageReset", CloseOther);

        MonoTimer.TimeUpdateByDay -= TimeUpdate;
    }

    /// <summary>
    /// Runs on page entry: the event is sent before RefreshInfo, which loads the portraits and then
    /// requests stage progress.
    /// </summary>
    public override void PageStart()
    {
		meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LEGEND_CHAPTER);
        RefreshInfo();
    }

    // failure callback
    private void GetInfoErrorCallback(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);
        return;
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
        UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
    }
    void OnDisable()
    {
    }

    /// <summary>
    /// Does nothing when already in normal mode; otherwise it resets the scroll, and
    /// RefreshSectionInfo re-derives the chapter id and refetches.
    /// </summary>
    public void NormalMatch()
    {
        if (GameCore.GameInfo.isElite == false)
        {
            return;
        }

        GameCore.GameInfo.isElite = false;
        
        MovePanel(Vector3.zero);
        RefreshSectionInfo();
    }

    /// <summary>
    /// isLock comes from the last GetSectionsCallback, so until the normal stages are fully starred
    /// the switch is refused with a dialog and isElite is left unchanged.
    /// </summary>
    public void EliteMatch()
    {
        if (GameCore.GameInfo.isElite == true)
        {
            return;
        }

        if (isLock == true)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000075), 3000158, false);
            return;
        }

        GameCore.GameInfo.isElite = true;

        MovePanel(Vector3.zero);
        RefreshSectionInfo();
    }

    /// <summary>
    /// Handler for the ChapterPageReset event: every pooled stage item except the one at index is
    /// closed, so at most that one stays expanded. An index outside the pool closes all of them.
    /// </summary>
    private void CloseOther(int index)
    {
        for (int i = 0; i < SectionItemPool.Count; i++)
        {
            if (i != index)
            {
                SectionItemPool[i].GetComponent<LegendNormalItemController>().Close();
            }
        }
    }

    /// <summary>
    /// The chapter id is the legend id's last four digits plus 50000 in elite mode or plus 40000
    /// otherwise; for legend 10012 that gives 50012 or 40012.
    /// </summary>
    void RefreshSectionInfo()
    {
        // Elite mode is kept only if the stored chapter already belongs to this legend. After a
        // legend change the mod-10000 parts differ, so the page falls back to normal mode and
        // clears isElite.
        if (GameCore.GameInfo.isElite == true && GameCore.GameInfo.curChapterId % 10000 == GameCore.GameInfo.CurLegendInfo._id % 10000)
        {
            GameCore.GameInfo.curChapterId = GameCore.GameInfo.CurLegendInfo._id % 10000 + 50000;
            SpecialState.enabled = true;
            NormalState.enabled = false;
        }
        else
        {
            GameCore.GameInfo.curChapterId = GameCore.GameInfo.CurLegendInfo._id % 10000 + 40000;
            GameCore.GameInfo.isElite = false;
            NormalState.enabled = true;
            SpecialState.enabled = false;
        }

        NetworkFrame.NetworkArgument msg = new NetworkFrame.NetworkArgument();
        msg.AddParam("uid", GameInfo.mUserID.ToString());
        msg.AddParam("zjid", GameInfo.curChapterId.ToString());


        // The reply goes to GetSectionsCallback and failures go to GetInfoErrorCallback.
        NetworkFrame.NetworkHandler.Instance.Request(10501, msg, GetSectionsCallback, GetInfoErrorCallback);

    }

    /// <summary>
    /// Duo legends use the second and third position and portrait slots, fed by c and c2 with i and
    /// i2; solo legends use the first slot. A position code outside the five listed cases leaves
    /// the sprite name from an earlier refresh.
    /// </summary>
    void RefreshPlayerInfo()
    {
        int _Id;
        if (GameCore.GameInfo.CurLegendInfo.isDuo())
        {
            switch (GameCore.GameInfo.CurLegendInfo.c)
            {
                case "C":
                    Sprite_Position2.spriteName = "C";
                    break;
                case "SF":
                    Sprite_Position2.spriteName = "SF";
                    break;
                case "PF":
                    Sprite_Position2.spriteName = "PF";
                    break;
                case "SG":
                    Sprite_Position2.spriteName = "SG";
                    break;
                case "PG":
                    Sprite_Position2.spriteName = "PG";
                    break;
                default:
                    break;
            }
            Sprite_Position2.MakePixelPerfect();
            Sprite_Position2.enabled = true;

            switch (GameCore.GameInfo.CurLegendInfo.c2)
            {
                case "C":
                    Sprite_Position3.spriteName = "C";
                    break;
                case "SF":
                    Sprite_Position3.spriteName = "SF";
                    break;
                case "PF":
                    Sprite_Position3.spriteName = "PF";
                    break;
                case "SG":
                    Sprite_Position3.spriteName = "SG";
                    break;
                case "PG":
                    Sprite_Position3.spriteName = "PG";
                    break;
                default:
                    break;
            }
            Sprite_Position3.MakePixelPerfect();
            Sprite_Position3.enabled = true;
        }
        else
        {
            switch (GameCore.GameInfo.CurLegendInfo.c)
            {
                case "C":
                    Sprite_Position.spriteName = "C";
                    break;
                case "SF":
                    Sprite_Position.spriteName = "SF";
                    break;
                case "PF":
                    Sprite_Position.spriteName = "PF";
                    break;
                case "SG":
                    Sprite_Position.spriteName = "SG";
                    break;
                case "PG":
                    Sprite_Position.spriteName = "PG";
                    break;
                default:
                    break;
            }
            Sprite_Position.MakePixelPerfect();
            Sprite_Position.enabled = true;
        }

        // The scroll resets only when the stored chapter belongs to another legend, so returning
        // to the same legend keeps the list where it was.
        if (GameCore.GameInfo.curChapterId % 10000 != GameCore.GameInfo.CurLegendInfo._id % 10000)
        {
            MovePanel(Vector3.zero);
        }

        ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.CurLegendInfo.i[1].ToString(), delegate(Texture2D tex)
        {
            Logo.mainTexture = tex;
            Logo.MakePixelPerfect();
        
        });


        if (GameCore.GameInfo.CurLegendInfo.isDuo())
        {
            PortraitGo.SetActive(false);
            PortraitGo2.SetActive(true);
            PortraitGo3.SetActive(true);
            
            // Duo portraits are loaded with the raw i[0] and i2[0] values as keys, while the solo
            // branch first maps i[0] through PlayerDataList to a card _id.
            ResourceLoad.TextureHandler.Instance.LoadPortrait(GameCore.GameInfo.CurLegendInfo.i[0].ToString(), delegate(Texture2D tex)
            {
                 Texture_Portrait2.mainTexture = tex;
                 Texture_Portrait2.MakePixelPerfect();

                Texture_Portrait2.enabled = true;

            });

            ResourceLoad.TextureHandler.Instance.LoadPortrait(GameCore.GameInfo.CurLegendInfo.i2[0].ToString(), delegate(Texture2D tex)
            {
                Texture_Portrait3.mainTexture = tex;
                Texture_Portrait3.MakePixelPerfect();

                Texture_Portrait3.enabled = true;
            });
        }
        else
        {
            
            PortraitGo.SetActive(true);
            PortraitGo2.SetActive(false);
            PortraitGo3.SetActive(false);


            _Id = GameCore.NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(GameCore.GameInfo.CurLegendInfo.i[0])._id;

            ResourceLoad.TextureHandler.Instance.LoadPortrait(_Id.ToString(), delegate(Texture2D tex)
            {
                Texture_Portrait.mainTexture = tex;
                Texture_Portrait.MakePixelPerfect();

                Texture_Portrait.enabled = true;
            
            
            });
        }




        // The next-chapter button starts hidden; GetSectionsCallback may reveal it once the final
        // stage is cleared.
        ShowBack(true);
        ShowNextChapter(false);
    }

    /// <summary>
    /// Called from the static daily timer, so it checks Unity's destroyed-object equality and the
    /// active state before refetching; a hidden page sends no request.
    /// </summary>
    public void TimeUpdate(System.DateTime curServerTime)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.gameObject.activeInHierarchy)
        {
            return;
        }
        RefreshSectionInfo();
    }

    // public API
    public void RefreshInfo()
    {
        RefreshPlayerInfo();
        RefreshSectionInfo();
    }


    /// <summary>
    /// index must be below SectionItemPool.Count; the scroll is set first, then that stage opens
    /// with the flag true.
    /// </summary>
    public void GoToSection(int index)
    {
        MovePanel(index);

        SectionItemPool[index].GetComponent<LegendNormalItemController>().OpenSection(true);
    }
    // success callback
    private void GetSectionsCallback(uint msgId, object msg)
    {
        NetworkFrame.LegendSections data = msg as NetworkFrame.LegendSections;
        // Counts the ugk records before duplicate stages are collapsed below.
        GameInfo.mClearedChaNum = data.ugk != null ? data.ugk.Count : 0;

        List<NetworkFrame.Section> chapter = NewStaticData.Instance.GuanqiaList.GetElement<int, List<NetworkFrame.Section>>(GameInfo.curChapterId);

        // With no stage table for this chapter, or no user records, all pooled items are hidden
        // and nothing else changes, including the lock state.
        if (chapter == null || chapter.Count == 0 || data.ugk == null)
        {
            for (int i = 0; i < SectionItemPool.Count; i++)
            {
                SectionItemPool[i].SetActive(false);
            }
            
            return;
        }

        // Walk backward so RemoveAt does not skip an element. Adjacent entries for the same stage
        // collapse into one. Only neighbors are compared, so the list must already be grouped by
        // stage. The entry with more stars stays.
        for (int i = data.ugk.Count - 1; i >= 1; i--)
        {
            if (data.ugk[i].g == data.ugk[i - 1].g)
            {
                if (data.ugk[i].s > data.ugk[i - 1].s)
                {
                    data.ugk.RemoveAt(i - 1);
                }
                else
                {
                    data.ugk.RemoveAt(i);
                }
            }
        }



        // Next-chapter detection uses a PlayerPrefs marker in two steps. When all but one stage
        // are cleared and the second-to-last stage has stars, the legend id is stored. On a later
        // reply where all stages are cleared, the last stage has stars and the marker matches this
        // legend, the marker is zeroed and InitNextChapter runs. The button therefore appears
        // once, after the final stage is first cleared.
        if (GameCore.GameInfo.isElite == false)
        {
            //通关了普通赛
            if (GameCore.GameInfo.mClearedChaNum == chapter.Count - 1)
            {
                if (chapter.Count >= 2 && data.ugk.Count >= chapter.Count - 1 && data.ugk[chapter.Count - 2].s > 0)
                {

                    int _LegendId = GameCore.GameInfo.CurLegendInfo._id;

                    PlayerPrefs.SetInt("NxtChptCond" + Utility.TeamTag, _LegendId);
                }
            }
            else if (GameCore.GameInfo.mClearedChaNum == chapter.Count)
            {
                if (data.ugk.Count >= chapter.Count && data.ugk[chapter.Count - 1].s > 0 && PlayerPrefs.HasKey("NxtChptCond" + Utility.TeamTag))
                {
                    int _NxtId = PlayerPrefs.GetInt("NxtChptCond" + Utility.TeamTag);

                    if (_NxtId > 0 && _NxtId == GameCore.GameInfo.CurLegendInfo._id)
                    {
                        PlayerPrefs.SetInt("NxtChptCond" + Utility.TeamTag, 0);

                        InitNextChapter();
                    }
                }
            }
        }



        // Layout runs in the prefab-load callback; chapter and data are captured by the closure.
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/LegendItemMode1", delegate(UnityEngine.Object prefab)
        {
            int i = 0, j = 0, curStar = 0;
            // Three stars per stage; for example, 8 stages give 24.
            int maxStar = chapter.Count * 3;
            int finishEliteChID = data.zdjy;
            // Progress marker compared against section.g: elite mode uses zdjy and normal mode
            // uses zdgq. zdjy alone also drives the unlock checks below.
            int finishChID = GameCore.GameInfo.isElite ? data.zdjy : data.zdgq;
            int pickedID_doubleGold = 0;

            if (prefab != null)
            {
                foreach (NetworkFrame.Section section in chapter)
                {
                    if (i >= SectionItemPool.Count)
                    {
                        GameObject section_item = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, Table) as GameObject;
                        section_item.transform.localPosition = new Vector3(0, 0, 0);

                        SectionItemPool.Add(section_item);
                    }
                    else
                    {
                        SectionItemPool[i].SetActive(true);
                    }

                    // Only the last stage is marked pick, and not when its z is 40000.
                    if (i == chapter.Count - 1 && section.z != 40000)
                    {
                        section.pick = true;
                    }
                    else
                    {
                        section.pick = false;
                    }

                    SectionItemPool[i].GetComponent<LegendNormalItemController>().SetBaseInfo(section, i, GameInfo.isElite, GameInfo.curChapterId);

                    // j walks ugk in step with chapter, so the records must be in the same stage
                    // order. A stage without a matching record gets default info and does not
                    // advance j. Stars from matched records add to curStar.
                    if (j < data.ugk.Count)
                    {
                        if (section._id == data.ugk[j].g)
                        {
                            SectionItemPool[i].GetComponent<LegendNormalItemController>().SetUserInfo(data.ugk[j]);
                            curStar += data.ugk[j].s;
                            j++;
                        }
                        else
                        {
                            SectionItemPool[i].GetComponent<LegendNormalItemController>().SetDefaultInfo();
                        }
                    }
                    else
                    {
                        SectionItemPool[i].GetComponent<LegendNormalItemController>().SetDefaultInfo();
                    }
                    
                    // Every stage up to the progress marker is opened. The one equal to the marker
                    // opens with the flag true and stores the last digit of its _id; for example,
                    // _id 40017 gives 7.
                    if (section.g <= finishChID)
                    {
                        bool isConsecutive = section.g == finishChID;
                        if (isConsecutive)
                        {
                            pickedID_doubleGold = section._id % 10;
                        }
                        SectionItemPool[i].GetComponent<LegendNormalItemController>().OpenSection(isConsecutive);
                    }

                    i++;
                }

				int r_index = 0;
				// The reward item is built only when the legend has r greater than 0. The load
				// callback fills slot r_index once, so at most one reward item is set per call.
				if (GameCore.GameInfo.CurLegendInfo.r > 0)
				{
					ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/LegendItemMode2", delegate(UnityEngine.Object rewardPrefab)
					{
						if( r_index >= RewardtemPool.Count )
						{
							GameObject rewardItem = ResourceLoad.ResourceHandler.Instance.Instantiate(rewardPrefab, Table) as GameObject;
							rewardItem.transform.localPosition = new Vector3(0, 0, 0);
							
							RewardtemPool.Add(rewardItem);
						}
						else
						{
							RewardtemPool[r_index].SetActive(true);
						}

						RewardtemPool[r_index].GetComponent<LegendRewardItemController>().SetBaseInfo(curStar, maxStar, GameCore.GameInfo.CurLegendInfo.r, GameCore.GameInfo.isElite, GameCore.GameInfo.curChapterId);

						r_index++;
					});
				}


                // Pooled items beyond this chapter's stage count are hidden instead of destroyed.
                for (int k = i; k < SectionItemPool.Count; k++)
                {
                    SectionItemPool[k].SetActive(false);
                }
				for (int k = r_index; k < RewardtemPool.Count; k++)
				{
					RewardtemPool[k].SetActive(false);
				}

                // Re-lays out the table after items change visibility.
                Table.GetComponent<UITable>().Reposition();

                // Scrolls so the current stage is in view: digit 7 gives (7 - 2) * 75 = 375.
                // Digits 0 and 1 leave the scroll as it is.
                if (pickedID_doubleGold > 1)
                {
                    MovePanel(new Vector3(0, (pickedID_doubleGold - 2) * 75, 0));
                }
            }

            // Elite unlocks only in normal mode with every star earned, elite progress at least
            // chapter[0].g + 10000 (or chapter[0].g equal to 0), and a chapter id whose last four
            // digits are not zero. For chapter[0].g 40101, zdjy must reach 50101.
            if (curStar >= maxStar && GameInfo.isElite == false)
            {
                if (finishEliteChID >= chapter[0].g + 10000 || chapter[0].g == 0)
                {
                    if (GameInfo.curChapterId % 10000 != 0)
                    {
                        unLocked.gameObject.SetActive(false);
                        fxAnimation.gameObject.SetActive(false);
                        isLock = false;

                        // The unlock animation plays only when elite progress sits exactly at the
                        // first stage's id or that id plus 10000, and only once per chapter,
                        // tracked by the UnLockChapter PlayerPrefs key.
                        if (curStar == maxStar)
                        {
                            if (finishEliteChID == chapter[0].g + 10000 || finishEliteChID == chapter[0].g)
                            {
                                // 如果赛程含有锁定UI物体，且还没解锁，那么播放解锁动画
                                if (PlayerPrefs.GetInt("UnLockChapter" + Utility.TeamTag, 0) != GameInfo.curChapterId)
                                {
                                    StartCoroutine(PlayAnimation());
                                    PlayerPrefs.SetInt("UnLockChapter" + Utility.TeamTag, GameInfo.curChapterId);
                                }
                            }
                        }

                        // Returning here skips the fallback below, which would otherwise show the
                        // lock again.
                        return;
                    }
                }
            }


            // Fallback: elite mode always shows as unlocked; normal mode that failed the checks
            // shows the lock and blocks EliteMatch.
            if (GameInfo.isElite == true)
            {
                unLocked.gameObject.SetActive(false);
                fxAnimation.gameObject.SetActive(false);
                isLock = false;
            }
            else
            {
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>> gk[0].g:" + chapter[0].g);

                unLocked.gameObject.SetActive(true);
                fxAnimation.gameObject.SetActive(false);
                isLock = true;
            }


        });


        // GoToSection(3) needs at least four pooled stage items.
        if (isFastGo == true)
        {
            GoToSection(3);

            isFastGo = false;
        }
    }


    /// <summary>
    /// Unlock effect lasting about three seconds, with WaitFlower.begin_lock at the start paired
    /// with end_lock at the end. The overlay fades in, shakes and plays, the lock sprite is hidden
    /// partway through, then the background flashes grey and fades out.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        WaitFlower.get_single().begin_lock();
        fxAnimation.gameObject.SetActive(true);

        backGround.color = Color.clear;
        fxAnimation.sprite.color = Color.clear;
        fxAnimation.sprite.enabled = true;
        fxAnimation.ResetAnimation();

        TweenColor.Begin(fxAnimation.sprite.gameObject, 0.5f, Color.white);

        yield return new WaitForSeconds(0.5f);
        iTween.ShakePosition(fxAnimation.sprite.gameObject, new Vector3(0.005f, 0.005f, 0), 0.5f);
        yield return new WaitForSeconds(0.5f);

        fxAnimation.Play();

        yield return new WaitForSeconds(0.5f);

        unLocked.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        fxAnimation.gameObject.SetActive(false);

        TweenColor.Begin(backGround.gameObject, 0.5f, Color.grey);
        yield return new WaitForSeconds(0.5f);

        TweenColor.Begin(backGround.gameObject, 0.5f, Color.clear);

        WaitFlower.get_single().end_lock();
    }

    // onclick regester
    void Back()
    {
        UIManager.UIHandler.Instance.ShowPage("LegendPage");
    }


    // 获取当前赛程下一赛程
    void InitNextChapter()
    {
        int _curLegendId = GameCore.GameInfo.CurLegendInfo._id + 1;

        bool exist = NewStaticData.Instance.ZhangjieList.ContainsKey(_curLegendId);

        if(exist == false)
        {
            ShowNextChapter(false);
            ShowBack(true);

            return;
        }

        mNextInfo = NewStaticData.Instance.ZhangjieList[_curLegendId];
		
		LockState = 0;

		if (mNextInfo.lv <= GameCore.GameInfo.Bank.lv)
		{
			LockState = 0;
		}
		else if (mNextInfo.lv > GameCore.GameInfo.Bank.lv)
		{
			LockState = 2;
		}
		
		if( mNextInfo.isRetired() )
		{
			LockState = 3;
		}

        if (LockState > 0)
        {
            ShowNextChapter(false);
            ShowBack(true);
        }
        else
        {
            ShowNextChapter(true);
            ShowBack(false);
        }
    }

    void ShowBack(bool b)
    {
        b = false;
        BackButton.SetActive(b);
    }

    /// <summary>
    /// Showing the button needs mNextInfo to be set. Its first card id is mapped through
    /// PlayerDataList to the card _id whose portrait goes on the button.
    /// </summary>
    void ShowNextChapter(bool b)
    {
        if (b == false)
        {
            NextButton.SetActive(b);

            return;
        }

        NextButton.SetActive(b);

        FlashNextChapter();

        int _cardID = GameCore.NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(mNextInfo.i[0])._id;

        ResourceLoad.TextureHandler.Instance.LoadPortrait(_cardID.ToString(), delegate(Texture2D tex)
        {
            NextButton_Portrait.mainTexture = tex;
        });
    }


    /// <summary>
    /// The effect's completion callback waits two seconds and then reactivates it, so the button
    /// flashes in a loop with pauses.
    /// </summary>
    void FlashNextChapter()
    {
        NextButtonVfx.SetInfo("BtnStrengthenEffectAtlas", NextButtonVfx.mSpritePreName, NextButtonVfx.mBeginIndex, NextButtonVfx.mEndIndex, false, 10, 1,
            delegate(string a) 
            { 
                Single<TimerMgr>.Instance.Wait(2.0f, delegate() 
                { 
                    NextButtonVfx.Active = true;
                });
            });

        NextButtonVfx.Active = true;

        
        return;
    }


    /// <summary>
    /// Saves the next legend's last four digits as the chapter key and makes that legend current.
    /// If its id is not beyond ChaperInfo.czj, the page just refreshes. Otherwise the intro page is
    /// shown and czj advances by one; for example, czj 10005 with next id 10006 shows the intro and
    /// czj becomes 10006.
    /// </summary>
    void JumpToNextChapter()
    {

        PlayerPrefs.SetInt("Chapter" + Utility.TeamTag, mNextInfo._id % 10000);

        GameCore.GameInfo.CurLegendInfo = mNextInfo;

        if (GameCore.GameInfo.ChaperInfo != null && mNextInfo._id <= GameCore.GameInfo.ChaperInfo.czj)
        {
            RefreshInfo();
            UIManager.UIHandler.Instance.ShowPage("LegendChapterPage");
        }
        else
        {
            UIManager.UIHandler.Instance.HideControl("MenuBarControl");
            UIManager.UIHandler.Instance.ShowPage("LegendShowPage");

            if (GameCore.GameInfo.ChaperInfo != null)
            {
                GameCore.GameInfo.ChaperInfo.czj = GameCore.GameInfo.ChaperInfo.czj + 1;
            }
        }
    }


    // support duo position 
    private void CardInfo(int index)
    {
        if (index == 0)
        {
            UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
            {
                control.GetComponent<CardInfoController>().SetInfo(GameCore.NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(GameCore.GameInfo.CurLegendInfo.i[0]), UIManager.ControlStyle.CS_SCAN);
            });
        }
        else
        {
            UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
            {
                control.GetComponent<CardInfoController>().SetInfo(GameCore.NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(GameCore.GameInfo.CurLegendInfo.i2[0]), UIManager.ControlStyle.CS_SCAN);
            });
        }
    }
}
