/*
 * Maps network event ids to client actions such as relogin, showing the main page, a network
 * reset, ending the wait lock or reporting an achievement.
 */
using UnityEngine;
using GameCore;
using System;

public class EventMgr : Single<EventMgr>
{
	public EventMgr()
	{

	}

	public void Do(NetworkFrame.EventUnit e)
	{
		switch(e.id)
		{
		case 100:
			MainMgr.Instance.Relogin();
			break;
		case 101:
			UIManager.UIHandler.Instance.ShowPage("MainPage");
			break;

		case 102:
			NetworkFrame.NetworkHandler.Instance.Reset();
			break;
		case 103:
			WaitFlower.get_single().end_lock();
			break;
		case 110:
			AchievementReporter.Do(e.i);
			break;
		// Any other id is ignored.
		default:
			break;
		}
	}
}
