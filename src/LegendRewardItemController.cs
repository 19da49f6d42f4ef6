/*
 * Shows one legend chapter star reward row and lets the player claim it. SetBaseInfo puts the row
 * in one of three states from the player's star count and GameInfo.ChaperInfo.t, the list of
 * claimed reward ids: locked, already claimed, or claimable. ReceiveAward sends request 10506 for
 * a claimable row; on success RewardCallback adds the returned items and VIP data to GameInfo,
 * then PlayAnimation plays the claim effect, marks the row claimed and records its id in
 * ChaperInfo.t. A failed request only shows the server's error message.
 */
using UnityEngine;
using System.Collections;
using ResourceLoad;
using NetworkFrame;
using GameCore;
using UIManager;
public class LegendRewardItemController : MonoBehaviour {
    //要播动画了
    public UIAnimation uAni;
    //动画涉及到的部件节点
    public UISprite Sprite_Bg;
    public GameObject deamond;
    public UISprite deamond_sprite;
    public UILabel Label_time;
    public UILabel Des;
    public UISprite Diamond;
    public GameObject RewardMode;
    //此item是否已经打开
    bool isOpen;
    //表示这是第几个item
    int mIndex;
    //此item可以领取
    private bool canReceive;
    public UISprite State;
    private int ZJID;
    public GameObject Title;
    //判断是否是装备
    bool hasEquip;
    bool isElite;
    public UISprite NewDiamond;
    public UISprite Lock;
    public UISprite Finish;
	void Awake()
    {
        // The button tween is set up to call detail_click on this object when it finishes.
        gameObject.GetComponent<UIButtonTween>().eventReceiver = this.gameObject;
		gameObject.GetComponent<UIButtonTween>().callWhenFinished = "detail_click";
    }

    /// <summary>
    /// curStar and maxStar decide the state, r is only shown in the description text, elite picks
    /// the icon and bar art, and zjid identifies the reward for the claimed check and the request.
    /// </summary>
    public void SetBaseInfo(int curStar,int maxStar,int r,bool elite,int zjid)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>curStar:" + curStar);
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>maxStar:" + maxStar);
        Sprite_Bg.fillAmount = 1;

        isElite = elite;
        //默认这两个都隐藏，只有需要的时候再打开
        Title.SetActive(false);
        Label_time.text = string.Empty;
        //文字
        Des.text = Utility.OrangeColor(
            NLocalizer.get_single().get_format_info(13213,curStar.ToString(),maxStar.ToString(),r.ToString()));

        ZJID = zjid;

        NewDiamond.spriteName = elite ? "chuanqi_ICON_Elite" : "chuanqi_ICON_Normal";
        

        // Fewer stars than required: the diamond is greyed and its collider turned off so it
        // cannot be tapped, and the lock icon shows.
        if (curStar < maxStar)
        {
            //星级不够
            Diamond.color = Color.gray;
            Diamond.GetComponent<BoxCollider>().enabled = false;
            Sprite_Bg.spriteName = "chuanqi_huitiao";
            State.enabled = false;
            Lock.enabled = true;
            Finish.enabled = false;
        }
        else {
            //已经有资格了
            Diamond.color = Color.white;
            Diamond.GetComponent<BoxCollider>().enabled = true;
            if (isElite)
            {
                Sprite_Bg.spriteName = "chuanqi_tiao02";
            }
            else {
                Sprite_Bg.spriteName = "chuanqi_tiao";
            }
            //检查是否已经领取过了
            if (GameInfo.ChaperInfo != null 
                && GameInfo.ChaperInfo.t != null
                && GameInfo.ChaperInfo.t.Contains(zjid))
            {
                canReceive = false;
                State.enabled = true;
                Lock.enabled = false;
                Finish.enabled = true;
                Sprite_Bg.spriteName = "chuanqi_huitiao";
            }
            else
            {
                Lock.enabled = false;
                Finish.enabled = false;
                canReceive = true;
                State.enabled = false;
            }
        }

    }
    /// <summary>
    /// Sends the player id and reward id as strings; when canReceive is false nothing is sent.
    /// </summary>
    public void ReceiveAward()
    {
        
        if (canReceive)
        {
            NetworkArgument arg = new NetworkArgument();
            arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("zjid", ZJID.ToString());
            NetworkHandler.Instance.Request(10506, arg, RewardCallback, RewardErrorCallback);
        }
        else{
        }
    }


    /// <summary>
    /// Item and card rewards are merged into GameInfo before the animation starts; only the first
    /// entry of a non-empty vip list sets GameInfo.Bank.vip.
    /// </summary>
    void RewardCallback(uint msgId, object msg)
    {
        WaitFlower.get_single().end_lock();
        var data = msg as RewardData;
        GameInfo.AddItems(data.i1, data.i2, data.cards);
        if (data.vip != null && data.vip.Count >= 1)
        {
            GameInfo.Bank.vip = data.vip[0];
            ActiveTaskMgr.Instance.RechargeChanged(data.vip);
        }
            
            StartCoroutine(PlayAnimation());
    }
    /// <summary>
    /// Runs about 1.2 s: the bar empties over 0.5 s, after 0.4 s the diamond glow flashes twice at
    /// 0.2 s each, then after another 0.4 s it hides; input is locked with WaitFlower for the whole
    /// sequence.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        WaitFlower.get_single().begin_lock();
        Sprite_Bg.fillAmount = 1;
        uAni.Play();
        //背景渐灰
        TweenFill.Begin(Sprite_Bg.gameObject, 0.5f, 0);
        yield return new WaitForSeconds(0.4f);
        //头发光
        deamond.SetActive(true);
        deamond.transform.localScale = Vector3.one;
        deamond_sprite.color = Color.white;

        TweenColor.Begin(deamond_sprite.gameObject, 0.2f, Color.clear);
        TweenScale.Begin(deamond.gameObject, 0.2f, new Vector3(2, 2, 2));
        yield return new WaitForSeconds(0.2f);
        deamond.transform.localScale = Vector3.one;
        deamond_sprite.color = Color.white;
        TweenColor.Begin(deamond_sprite.gameObject, 0.2f, Color.clear);
        TweenScale.Begin(deamond.gameObject, 0.2f, new Vector3(2, 2, 2));
        yield return new WaitForSeconds(0.2f);
        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.PlayAnimation();
        }
        yield return new WaitForSeconds(0.4f);
        deamond.SetActive(false);
        WaitFlower.get_single().end_lock();
        //变成已领取
        canReceive = false;
        State.enabled = true;

        // The claimed id is also added to the local ChaperInfo.t, creating it if needed, so a
        // later SetBaseInfo shows this row as finished.
        if (GameInfo.ChaperInfo == null)
        {
            GameInfo.ChaperInfo = new LegendChapter();
        }

        if (GameInfo.ChaperInfo.t == null)
        {
            GameInfo.ChaperInfo.t = new System.Collections.Generic.List<int>();
        }
        GameInfo.ChaperInfo.t.Add(ZJID);
       
        
        //显示说明
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9000330, 13214, false);
    }
    /// <summary>
    /// The error object is cast to ErrMessage and its msg shown in a confirm-only dialog.
    /// </summary>
    void RewardErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty,
            (err as ErrMessage).msg);
    }
}
