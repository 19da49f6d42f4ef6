/*
 * Shows the news popup. SetInfoNewsList loads a list of entries and pages through it with arrows
 * and dots. Each page shows a title, a remote image, a button and, when an end time is set, a
 * countdown that the MonoTimer callback updates. The Index setter keeps mNewsData in step with the
 * list, so every view reads the current entry through it. The main button acts by the entry's bt
 * value: close, open the sub detail, open a URL or jump to a game page. On close, cached images
 * other than the current one are released, and the entry's sht value picks the follow-up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using NetworkFrame;
using UIManager;
using GameCore;

public class NewsViewController : MonoBehaviour
{
	public UILabel TitleLabel;

	public GameObject ViewGo;
	public GameObject DetailGo;
	public GameObject FlowerGo;

	public UITexture UrlTexture;

	public UILabel ContentLabel;
	
	public GameObject LeftTimeGo;
	public UILabel LeftTimeLabel;
	
	public UILabel BtnLabel;
	public UILabel SubBtnLabel;
	
	public GameObject SubBtnGo;
	public GameObject MoreBtnGo;
	
	public GameObject ArrowLeftGo;
	public GameObject ArrowRightGo;
	
	public List<UISprite> PointSpriteList;
	/// <summary>
	/// Page dots are laid out in a row centred on PointCenter, PointOffsetX apart.
	/// </summary>
	public Vector3 PointCenter = new Vector3(0,0,1);
	public float PointOffsetX = 20;

	public GameObject SkipTodayGo;
	public UISprite CheckboxSprite;

	public enum NewsViewType
	{
		UNKNOWN = -1,
		MAIN = 0,
		DETAIL = 1,
		MSG_DETAIL = 2
	}

    /// <summary>
    /// Stays UNKNOWN until the first SwitchViewType, so TimeUpdate does nothing before a list is
    /// set.
    /// </summary>
    private NewsViewType mNewsViewType = NewsViewType.UNKNOWN;

	private string mCurUrlTextureName = string.Empty;	
	/// <summary>
	/// Every image name loaded since the last SetInfoNewsList; all except the current one are
	/// released when a load completes and on close.
	/// </summary>
	private List<string> mUrlTextureNameList = new List<string>();
	
	private bool inited = false;
	
	private NetworkFrame.NewsData mNewsData;
	private List<NetworkFrame.NewsData> mNewsDataList;
	
	private int mIndex;

	/// <summary>
	/// Once set, the skip-today row stays shown. That happens on reaching the last page, or at once
	/// for a one-entry list.
	/// </summary>
	private bool mShowSkipTodayGo;
	private bool mIsSkipToday;

	void Awake(){
		// A newly built delegate still unsubscribes in OnDestroy, because delegates compare equal
		// by target and method.
		MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(TimeUpdate);
	}
	
	void OnDestroy(){
		MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(TimeUpdate);
	}
	
	void Start(){
		// OnEnable runs before Start on the first activation, so the flag keeps Show from running
		// twice then; later re-enables run it from OnEnable.
		if (!inited){
			inited = true;
			Show();	
		}
	}
	
	void OnEnable(){
		if (inited){
			Show();		
		}
	}
	
	public void TimeUpdate(DateTime serveTime){
		// Counts down to eet, a Unix timestamp, against the local clock rather than serveTime. For
		// example, 2.5 days left shows 2 days, 0.5 days left shows 12 hours with minutes and
		// seconds, and a passed end shows the expired text.
		if (mNewsViewType == NewsViewType.MAIN && gameObject.activeInHierarchy && mNewsData.eet != 0){
			DateTime endTime = Utility.ConvertFromUnixTimestamp(mNewsData.eet);
			TimeSpan leftSpan = new TimeSpan(endTime.Ticks - DateTime.Now.Ticks);
			if (leftSpan.Ticks > 0){
                if (leftSpan.TotalDays > 1)
                {
                    this.LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010058), (int)leftSpan.TotalDays);
                }
                else if (leftSpan.TotalDays == 1)
                {
                    this.LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010059), (int)leftSpan.TotalDays);
                }
                else
                {
                    this.LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010060), (int)leftSpan.TotalHours, leftSpan.Minutes, leftSpan.Seconds);
                }
			} else {
				LeftTimeLabel.text = NLocalizer.get_single().get_info(9010061);
			}
		}
	}
	
	private void Show(){
	}

	private void LoadUrlTexture(string texture){
		mCurUrlTextureName = texture;
		if (!mUrlTextureNameList.Contains(texture)){
			mUrlTextureNameList.Add(texture);
		}
		// Images load from "announcement/<name>.jpg". A result that arrives after the user has
		// turned to another page is not applied, because Index no longer matches the requested
		// index, but the release step still runs.
		ResourceLoad.DynamicTextureHandler.Instance.LoadTexture("announcement/" + texture + ".jpg", Index, 0, delegate(Texture2D tex, int inIndex, int inCount){
			if (!gameObject.activeInHierarchy){
				return;
			}
			if (Index == inIndex){
				FlowerGo.SetActive(false);
				UrlTexture.mainTexture = tex;
				UrlTexture.enabled = true;
			}
			HandleUrlTexture();
		});
	}

	private void HandleUrlTexture(bool isHoldCurTexture = true){
		foreach (string str in mUrlTextureNameList){
			if (!string.Equals(str, mCurUrlTextureName)){
				ResourceLoad.DynamicTextureHandler.Instance.ToUnloadTexture(str);
			}
		}
		// The current image is held and every other recorded image is released.
		ResourceLoad.DynamicTextureHandler.Instance.ToHoldTexture(mCurUrlTextureName);
	}
	
	private void SwitchViewType(NewsViewType type){
		mNewsViewType = type;
		ViewGo.SetActive(mNewsViewType == NewsViewType.MAIN);
		DetailGo.SetActive(mNewsViewType == NewsViewType.DETAIL || mNewsViewType == NewsViewType.MSG_DETAIL);

		if (mNewsViewType == NewsViewType.MAIN){
			TitleLabel.text = mNewsData.ti;
			FlowerGo.SetActive(true);
			UrlTexture.enabled = false;
			LoadUrlTexture(mNewsData.co);
			BtnLabel.text = mNewsData.bn;
            LeftTimeGo.SetActive(mNewsData.eet != 0);
			
			// The arrows hide at the first and last page.
			ArrowLeftGo.SetActive(Index > 0);
			ArrowRightGo.SetActive(Index < mNewsDataList.Count - 1);

			if (mNewsDataList.Count == 1){
				mShowSkipTodayGo = true;
			}
			SkipTodayGo.SetActive(mShowSkipTodayGo);
			MoreBtnGo.SetActive(mShowSkipTodayGo);

			CheckboxSprite.spriteName = mIsSkipToday ? "News_UI_Checkbox_x" : "News_UI_Checkbox";

			// With 3 entries, centre 0 and offset 20, the dots sit at -20, 0 and 20. Dots appear
			// only when there is more than one entry, and spare sprites are hidden.
			float pointStartX = PointCenter.x - (mNewsDataList.Count - 1) / 2.0f * PointOffsetX;
			for (int i = 0;i < PointSpriteList.Count;i++){
				if (i < mNewsDataList.Count && mNewsDataList.Count > 1){
					PointSpriteList[i].enabled = true;
					PointSpriteList[i].transform.localPosition = new Vector3(pointStartX + i * PointOffsetX, PointCenter.y, PointCenter.z);
					PointSpriteList[i].spriteName = (Index == i) ? "News_UI_Point_Highlight" : "News_UI_Point";
				}else{
					PointSpriteList[i].enabled = false;
				}
			}

		}else if (mNewsViewType == NewsViewType.DETAIL){
            // DETAIL and MSG_DETAIL both show the sub entry; only DETAIL offers the sub button.
            TitleLabel.text = mNewsData.sub.ti;
            ContentLabel.text = mNewsData.sub.co;
            BtnLabel.text = mNewsData.sub.bn;
            SubBtnGo.SetActive(true);

		}else if (mNewsViewType == NewsViewType.MSG_DETAIL){
			TitleLabel.text = mNewsData.sub.ti;
			ContentLabel.text = mNewsData.sub.co;
			BtnLabel.text = mNewsData.sub.bn;
			SubBtnGo.SetActive(false);
		}
	}

	public void SetInfoNewsList(List<NetworkFrame.NewsData> _data_list){
		mShowSkipTodayGo = false;
		mIsSkipToday = false;
		mUrlTextureNameList.Clear();
		mNewsDataList = _data_list;
		// The setter reads the list, so the list must be assigned first; an empty list makes it
		// throw.
		Index = 0;
		SwitchViewType(NewsViewType.MAIN);
	}
	
	public void SetInfoMsgDetail(NetworkFrame.NewsData _data){
		mNewsData = _data;
		SwitchViewType(NewsViewType.MSG_DETAIL);
	}
	
	private void OnClose(){
		UIManager.UIHandler.Instance.HideControl("NewsViewControl");

		HandleUrlTexture(false);

		// An sht of 0 sends the skip request when the checkbox is set and tells LoginHelper the
		// news is done. An sht from 1 to 3 removes the entry from NewsMgr.
		if (mNewsData.sht == 0){
			if (mIsSkipToday){
				SendSkipNews();
			}
			Single<LoginHelper>.Instance.NewsFinished();
		}
		if (mNewsData.sht >= 1 && mNewsData.sht <= 3){
			Single<NewsMgr>.Instance.RemoveNewsData(mNewsData.id);
		}
	}

	private void OnPressMainBtn(){
		NetworkFrame.NewsData tmpNewsData = null;
		if (mNewsViewType == NewsViewType.MAIN){
			tmpNewsData = mNewsData;
		}else if (mNewsViewType == NewsViewType.DETAIL || mNewsViewType == NewsViewType.MSG_DETAIL){
			tmpNewsData = mNewsData.sub;
		}
		
		// 0 closes and 3 opens the sub detail. 2 opens a URL and 1 jumps in-game, but only while
		// the main entry's event is not out of date, even when the button belongs to the sub
		// entry.
		int btnType = tmpNewsData.bt;
		if (btnType == 0){
			OnClose();
		}
		if (btnType == 3){
			SwitchViewType(NewsViewType.DETAIL);
		}
		if (!Single<NewsMgr>.Instance.IsEventOutOfDate(mNewsData)){
			if (btnType == 2){
				Application.OpenURL(tmpNewsData.bp);
			}
			if(btnType == 1){
				FastGoto(tmpNewsData.bp);
			}
		}
	}

	private void FastGoto(string _param){
		// The parameter has the form "<page>_<arg>", so "5_12" calls FastGoTo(5, "12"). The popup
		// is then hidden directly, without OnClose.
		string[] strArr = _param.Split('_');
		PageMgr.FastGoTo(int.Parse(strArr[0]), strArr[1]);
		UIManager.UIHandler.Instance.HideControl("NewsViewControl");
	}

	private void OnPressBackBtn(){
		// Back returns from DETAIL to the main page and closes from MSG_DETAIL.
		if (mNewsViewType == NewsViewType.DETAIL){
			SwitchViewType(NewsViewType.MAIN);
		}
		if (mNewsViewType == NewsViewType.MSG_DETAIL){
			OnClose();
		}
	}

	private void OnPressMoreBtn(){
		FastGoto(mNewsData.sbp);
	}

	private void OnPressArrow(int key){
		// key is added to Index, and a step past either end is ignored.
		if (Index + key >= 0 && Index + key < mNewsDataList.Count){
			Index += key;
			if (Index == mNewsDataList.Count - 1){
				mShowSkipTodayGo = true;
			}
			SwitchViewType(NewsViewType.MAIN);
		}
	}

	private void OnPressCheckbox(){
		mIsSkipToday = !mIsSkipToday;
		CheckboxSprite.spriteName = mIsSkipToday ? "News_UI_Checkbox_x" : "News_UI_Checkbox";
	}

	public int Index 
	{
		get { return mIndex; }
		set {
			// Setting the index also selects the matching entry as mNewsData.
			mIndex = value;
			mNewsData = mNewsDataList[mIndex];
		}
	}

	private void SendSkipNews(){
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		// Request 14311 carries only the user id; both callbacks ignore the reply.
		NetworkHandler.Instance.Request(14311, arg, NoResponseCallback, ErrorNoResponseCallback);
	}

	private void NoResponseCallback(uint msgId, object msg)
	{

	}

	private void ErrorNoResponseCallback(uint msgId, object msg)
	{

	}
}
