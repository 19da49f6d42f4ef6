/*
 * Measures frames per second and draws it, along with screen size, user and player ids and system
 * memory, as a green label along the bottom of the screen. Update must run every frame for the
 * reading to stay current.
 */
using UnityEngine;

namespace GameCore
{
	public class AssistMgr : Single<AssistMgr> 
	{
		private float mUpdateInterval = 0.5f;
		private float mAccum = 0;
		private int mFrames = 0;
		private float mTimeleft;
		private string mFpsStr;
		public bool gui_show = true;

		public AssistMgr(){
			mTimeleft = mUpdateInterval;
		}
	
		public void Update () {
			mTimeleft -= Time.deltaTime;
			// Adds this frame's instantaneous rate scaled by timeScale, so the label shows the
			// average of these rates rather than frames divided by elapsed time.
			mAccum += Time.timeScale/Time.deltaTime;
			++mFrames;

			// Every 0.5 s the average is taken: 30 frames whose rates sum to 1800 show
			// "FPS:60.00".
			if( mTimeleft <= 0.0 ) 
			{
				float fps = mAccum/mFrames;
				mFpsStr = string.Format("FPS:{0:F2}",fps);
				mTimeleft = mUpdateInterval;
				mAccum = 0.0F;
				mFrames = 0;
			}
		}

		public void Destroy()
		{

		}

		public void TestCallback2(string msg)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,null,msg,TestCallback);
		}

		public void TestCallback(string msg)
		{
			Debug.Log("TestCallback:"+msg);
		}

		public void OnGUI () {
			if(gui_show)
			{
				GUI.contentColor = Color.green;
				GUI.Label(new Rect(0, Screen.height-20, 800, 20), mFpsStr+" W:"+Screen.width+"  H:"+Screen.height+" Uid:"+GameInfo.mUserID + " Wid:"+GameInfo.mPlayerID + " MemSize:"+SystemInfo.systemMemorySize);
			}
		}
	}
}
