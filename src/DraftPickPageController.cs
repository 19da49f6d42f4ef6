/*
 * Runs the pick page. PageStart first sends request 10113 to check for an earlier draft result. If
 * its sw field is 1, the page stores the returned user data, sends request 10100 and opens
 * ShowCardsPage with the stored result's cards. Otherwise CheckNiuDan sends request 10100 and
 * fills a pooled grid with every currently active NiuDan entry, sorted by seq. Separately, each
 * GameInfo.UpdataInfo event restarts a one-second animation in Update. It moves the RP slider and
 * label from lastRPValue to Bank.rp, then switches the full-RP effect and the items' active state.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;
using System;

public class DraftPickPageController : Page
{
    public UISlider SliderRPValue;
    public UISprite RP;
    public UILabel RPValue;
    /// <summary>
    /// changeRP arms the animation in Update. lastRPValue is the starting point of each animation
    /// and changes only when an animation finishes, so a restart while one is running begins from
    /// the previous settled value.
    /// </summary>
    bool changeRP = false;
    float lastRPValue = 0;

    public SpriteAnim RPSlotEffect;

    /// <summary>
    /// Read once in Awake from the system config. It is both the slider's denominator and the
    /// threshold that turns on the full-RP effect.
    /// </summary>
    int MaxRP = 0;
    int mFreeTime;
    int mCurIndex;

    void Awake()
    {
        lastRPValue = 0;
        // Every info update restarts the RP animation. OnDestroy removes the handler so the event
        // no longer calls into a destroyed page.
        GameCore.GameInfo.UpdataInfo += UpdateParams;
        MaxRP = GameCore.NewStaticData.Instance.SystemConfig.data.niudan_rp;
    }

    void OnDestroy()
    {
        GameCore.GameInfo.UpdataInfo -= UpdateParams;
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG21", isAnim);
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
    }

    void UpdateParams()
    {
        // Resetting t to 0 restarts the one-second lerp in Update from lastRPValue.
        t = 0;
        changeRP = true;
    }

    public override void PageStart()
    {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>PageStart");

        // Dragging the list is turned off while the guide is running, so the guided steps cannot
        // be scrolled away.
        if (NaGuider.get_single().is_in_guide())
        {
            dragPanel.enabled = false;
        }
        else
        {
            dragPanel.enabled = true;
        }
        // Clearing changeRP and then calling UpdateParams leaves it set again with t at 0, so
        // every page start replays the RP animation.
        changeRP = false;
        UpdateParams();
        CheckLastDraft();
    }

    void CheckNiuDan()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(10100u, arg, PickWndCallback, GetInfoErrorCallback);

		meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_PICKER);
    }

	/// <summary>
	/// Kept as a field because PickWnd2Callback runs after a second request and still needs this
	/// reply's cards, rpi and iid.
	/// </summary>
	PickLastResult result;

    void CheckLastDraft()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(10113u, arg, CheckLastDraftCallback, CheckLastDraftErrorCallback);
    }

    void CheckLastDraftCallback(uint msgId, object msg)
    {
		result = msg as PickLastResult;
        // sw == 1 means the earlier result must be shown first; the normal item list is only built
        // in the other branch.
        if (result.sw == 1)
        {
			GameCore.GameInfo.SetBank(result.user);
            NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
			NetworkHandler.Instance.Request(10100u, arg, PickWnd2Callback, GetInfoErrorCallback);
        }
        else
        {
            CheckNiuDan();
        }

    }

	void CheckLastDraftErrorCallback(uint msgId, object err)
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
	}

    void GetInfoErrorCallback(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    bool Check(NiuDan nd)
    {
        int now = (int)Utility.ConvertToUnixTimestamp(DateTime.Now);
        // An entry is active when t1 is 0 or already reached, and t2 is 0 or not yet passed. With
        // now = 1000, t1 = 900 and t2 = 1200 it passes; with t1 = 1100 it fails. A negative t1
        // always fails.
        if(nd.t1 == 0 || (nd.t1>0 && nd.t1<=now))
        {
            if(nd.t2 == 0 || nd.t2>=now)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Ascending order by seq for List.Sort; equal seq values compare as 0.
	/// </summary>
	int _compass(NiuDan l, NiuDan r)
	{
		if(l.seq < r.seq)
		{
			return -1;
		}
		else if(l.seq > r.seq)
		{
			return 1;
		}
		return 0;
	}

    void PickWndCallback(uint msgId, object msg)
    {
        //if object is destoryed then return
        if(this.gameObject == null)
        {
            return;
        }

        PickCardInfo result = msg as PickCardInfo;

        if (result.tjShow != 1)
            this.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(false);
        else
            this.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(true);

        GameCore.GameInfo.Bank.nu = result.niudan;
        GameCore.GameInfo.Bank.dailyInfo = result.daily;
        // Sorts the shared static list in place, so the order stays changed for every other reader
        // of niudanList.
        GameCore.NewStaticData.Instance.niudanList.Sort(_compass);
        Single<GameCore.TimerMgr>.Instance.Wait(.1f, () =>
        {
            ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/PickItem",
                (prefab) =>
                {
                    int i = 0;
                    foreach (NiuDan nd in GameCore.NewStaticData.Instance.niudanList)
                    {
                        if (!Check(nd))
                        {
                            continue;
                        }
                        // Item objects are pooled. A new one is instantiated only when there are
                        // more active entries than existing objects, and every object is reused in
                        // list order.
                        if (i >= Items.Count)
                        {
                            GameObject go = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, grid);
                            go.transform.localPosition = new Vector3(0, 0, 0);
                            Items.Add(go);
                        }
                        Items[i].GetComponent<PickItemController>().SetInfo(nd);
                        i++;
                    }

                    // Surplus pooled objects from an earlier, longer list are hidden rather than
                    // destroyed.
                    for (int j = i; j < Items.Count; j++)
                    {
                        Items[j].SetActive(false);
                    }

                    grid.GetComponent<UIGrid>().Reposition();
                });
        });
    }

    void PickWnd2Callback(uint msgId, object msg)
    {
        //if object is destoryed then return
        if (this.gameObject == null)
        {
            return;
        }

		PickCardInfo result = msg as PickCardInfo;
		GameCore.GameInfo.Bank.nu = result.niudan;
		GameCore.GameInfo.Bank.dailyInfo = result.daily;
        UIManager.UIHandler.Instance.ShowPage("ShowCardsPage",
            (page) =>
            {
				// this.result is the PickLastResult saved by CheckLastDraftCallback, not the
				// PickCardInfo local of the same name.
				page.GetComponent<ShowCardsController>().SetInfoNew(this.result.cards, this.result.rpi, this.result.iid);
            }, false);
        UIManager.UIHandler.Instance.HideControl("MenuBarControl");
    }

    void Update()
    {
        if (changeRP && this.enabled == true)
        {
            // Mathf.Lerp clamps t to 1. With lastRPValue 20, Bank.rp 80 and t 0.5, the label shows
            // 50 and the slider shows 50 / MaxRP.
            if (t < 1.0)
            {
                t += Time.deltaTime;
                float value = Mathf.Lerp(lastRPValue, GameCore.GameInfo.Bank.rp, t);
                SliderRPValue.sliderValue = value / MaxRP;
                RPValue.text = ((int)value).ToString() + "/" + MaxRP.ToString();
            }
            else
            {
                lastRPValue = GameCore.GameInfo.Bank.rp;
                // At or above MaxRP, the full effect plays and every pooled item is switched on;
                // below it, the effect stops and every item is switched off.
                if (lastRPValue >= MaxRP)
                {
                    RPSlotEffect.SetInfo("RPEffectAtlas", "RPFull", 1, 12);
                    RP.enabled = true;
                    RPSlotEffect.Active = true;
                    foreach (GameObject go in Items)
                    {
                        go.GetComponent<PickItemController>().SetActive(true);
                    }
                }
                else
                {
                    RP.spriteName = "rp";
                    RPSlotEffect.Active = false;
                    foreach (GameObject go in Items)
                    {
                        go.GetComponent<PickItemController>().SetActive(false);
                    }
                }
                
                changeRP = false;
            }
        }
    }

    public Transform grid;
    float t = 0f;
    List<GameObject> Items = new List<GameObject>();

    public UIDraggablePanel dragPanel;

    void OnVip()
    {
        UIManager.UIHandler.Instance.ShowControl("VipPage");
    }

}
