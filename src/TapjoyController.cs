using UnityEngine;

public class TapjoyController : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable()
	{
	}

	void Show()
	{
        #if UNITY_IPHONE
		TapjoyBinding.actionComplete("watch_video");
#endif
	}

	public void WatchVideo()
	{
        #if UNITY_IPHONE
		MainMgr.Instance.shouldTransition = true;
		TapjoyBinding.showOffers ();
	    return;
#endif
#pragma warning disable 162
        if (MainMgr.Instance.directPlayContent)
		{
			if (MainMgr.Instance.diectPlayEvent.IsContentReady())
			{
				MainMgr.Instance.shouldTransition = true;
				MainMgr.Instance.diectPlayEvent.Show();
			}
			else
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 395, 9000379, false);
			}
		}
		else
		{

			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 395, 9000418, false);
		}
#pragma warning restore 162
    }

	public void ShowOffer()
	{
        #if UNITY_IPHONE
		MainMgr.Instance.shouldTransition = true;
		TapjoyBinding.showOffers ();
	    return;
#endif
        TapjoyPlugin.ShowOffers();
    }

	public void Close()
	{
		UIManager.UIHandler.Instance.HideControl("TapjoyController");
	}
}
