/*
 * Shows the result of a synthesis: SetInfo shows the panel, sets up the card display for the given
 * card and plays the success sequence. Play starts a sound, a burst effect and the card's scale
 * tween, then the success tween after 1 s and five light tweens after 1.5 s. OnClose resets all
 * tweens and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;
using GameCore;
using NetworkFrame;

public class SynResultController : MonoBehaviour 
{
	public FlagmentShowCardController cardShower;
	
	public TweenPosition success;	
	public UIAnimation crashFx;
	
	public List<TweenScale> lights;

	public SynResultController()
	{
		
	}
	// Use this for initialization
	void Awake() 
	{
	    if(cardShower.Completed)
		{
			return;
		}
	}
	
	void Start () 
	{
	}
	
	void Update ()
	{
	}
	public void SetInfo(CommonCardData c)
	{
		gameObject.SetActive(true);
		// The first entry of c is used as the card's layout position.
		cardShower.Init(c, (LayoutPosition)c.c[0], GameInfo.mPlayerLogoID,0, 0, 1);
		
		Play(true);
	}
	
	public void Play(bool isSuccess)
	{
		if(isSuccess)
		{
			//显示和播放成功动画
			SoundMgr.get_single().play_se(SeType.UI_GET_CARD2, 0.0f);
			crashFx.Play();
			
			cardShower.transform.GetComponent<TweenScale>().Play(true);
			Single<TimerMgr>.Instance.Wait(1, ()=>{
					success.Play(true);
				}
			);
			Single<TimerMgr>.Instance.Wait(1.5f, ()=>{
				// Needs at least five entries in lights.
				for (int i = 0; i < 5; ++i)
				{
					lights[i].Play(true);
				}
			});
		}
		else
		{
		}
	}
	
	void OnClose()
	{
		cardShower.transform.GetComponent<TweenScale>().ResetOriginal();
		
		success.ResetOriginal();
		foreach(TweenScale item in lights)
		{
			item.ResetOriginal();
		}
		gameObject.SetActive(false);
	}
}
