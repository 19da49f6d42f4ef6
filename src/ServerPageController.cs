using UnityEngine;
using System.Collections.Generic;
using UIManager;

public class ServerPageController : MonoBehaviour {
	
	public Transform TeamTable;
	
	public Transform AllTable;
	
	private List<GameObject> mItems = new List<GameObject>();
	
	private List<GameObject> mTeamItems = new List<GameObject>();
	
	private int mSelectIndex = 0;
	
	private int mSelectTeamIndex = 0;

	private List<NetworkFrame.Servers> mWorldServers;
	
	private List<NetworkFrame.Servers> mUserServers;
	
	public UILabel wuid;
	
	public UILabel userid;
	
	public UILabel password;
	
	public GameObject WuidTest;
	
	public UILabel HealthInfo;
	
	public UILabel ModeInfo;
	
	public GameObject Debugger;

	public GameObject RecentServers;

	public GameObject AllServers;
	
	public GameObject AllTeams;
	
	public UIDraggablePanel teamsPanel;
	
	public UIDraggablePanel serversPanel;
	
	public ServerItemController ServerItem;
	
	public UILabel curTeamName;
	
	private NetworkFrame.Servers curServer;
	
	public UISprite TeamNameBg;
	
	public GameObject SelectTeamBtn;
	
	private static ServerPageController instance = null;
    public static ServerPageController get_single()
    {
        if(!instance)
        {
            instance = FindObjectOfType(typeof(ServerPageController)) as ServerPageController;
            if(!instance)
                Debug.LogError ("There needs to be one active test script on a ServerPageController in your scene.");
        }
        return instance;
    }
	
	void OnEnable()
	{
        WaitFlower.get_single().set_show(false);

        #if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
        UIHandler.Instance.SwitchBG("loading_bg", BGFit.FitStyle.BaseOnHeight);
        #endif

		if (GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Develop || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debugger.SetActive(true);
		}
		else
		{
			Debugger.SetActive(false);
		}
		
		if(GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Develop || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			WuidTest.SetActive(true);
		}
		else
		{
			WuidTest.SetActive(false);
		}
		
		if(GameCore.Config.mCurLocal == GameCore.Local.Local_CN)
		{
			HealthInfo.enabled = true;
		}
		else
		{
			HealthInfo.enabled = false;
		}
		
		if(PlayerPrefs.GetInt("Mode8100", 0) == 1)
		{
			ModeInfo.enabled = true;
			ModeInfo.text = "8100";
		}
		else
		{
			ModeInfo.enabled = false;
		}
	}
	
	void OnSelect(int key)
	{
		mItems[mSelectIndex].GetComponent<ServerItemController>().Select(false);
		mItems[key].GetComponent<ServerItemController>().Select(true);
		mSelectIndex = key;
		
		curServer = mItems[mSelectIndex].GetComponent<ServerItemController>().GetServerInfo();
		UpdateView();
	}
	
	void OnSelectTeam(int key)
	{
		mTeamItems[mSelectTeamIndex].GetComponent<TeamItemController>().Select(false);
		mTeamItems[key].GetComponent<TeamItemController>().Select(true);
		mSelectTeamIndex = key;
		
		curServer.wuid = mTeamItems[key].GetComponent<TeamItemController>().GetUserInfo()._id;
		UpdateView();
	}
	
	private bool version_check(string version)
	{
		string[] ver = version.Split('.');
		
		GameCore.Config.currentMainVersion = System.Convert.ToInt32(ver[0]);
		if (33 < GameCore.Config.currentMainVersion)
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(25001), version_check_del);
			return false;
		}
		else
		{
			GameCore.Config.currentResVersion = System.Convert.ToInt32(ver[1]);
			GameCore.Config.currentServerResVersion = System.Convert.ToInt32(ver[2]);
			return true;
		}
	}
	
	private void version_check_del(string _str)
    {
        if (_str == "confirm")
        {
			Application.OpenURL("http://app-common.mobage.cn/_download_app?affcode=YOUR_AFFCODE");
            Application.Quit();
        }
    }
	
	public void DebugNew()
	{
        Mobage.MobageInfo.mCreate = true;
		OnConfirm();
	}
	
	public void DebugLastWuid()
	{
		wuid.text = PlayerPrefs.GetString("Test_wuid"+Utility.Tag, string.Empty);
	}
	
	public void DebugClear()
	{
		PlayerPrefs.DeleteAll();
		bool state = Caching.CleanCache();
		UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, state ? "Clear successful!" : "Clear failed");
	}
	
	void OnConfirm()
	{
		if(!Application.isEditor && curServer.w < 0)
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(53163));
			return;
		}
		
		bool bNewUser = false;
		if(curServer.TeamNames.Count == 0 || Mobage.MobageInfo.mCreate)
		{
			bNewUser = true;
			if (curServer.w == 0 && !Application.isEditor)
			{
				UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(53045));
				return;
			}
		}
		else
		{
			GameCore.GameInfo.mPlayerID = curServer.wuid;
			GameCore.GameInfo.mPlayerName = curServer.TeamNames[curServer.wuid].n;
		}
		
		if(!version_check(curServer.version))
		{
			return;
		}
		
        GameCore.Config.curHotFixVersion = curServer.hotFixVersion;
		GameCore.Config.curResHotFixVersion = curServer.resHotFixVersion;
		GameCore.Config.curCheckListVersion = curServer.checkListVersion;
		GameCore.GameInfo.conf = curServer.sw;
		GameCore.GameInfo.close_conf = curServer.close;
		GameCore.GameInfo.mWorldID = curServer._id;
		GameCore.GameInfo.mWorldName = curServer.n;
        Single<TalkingDataMgr>.Instance.AccountSetGameServer(curServer._id.ToString());

        NetworkFrame.NetworkInitializer.GameURL = "http://" + curServer.game.h + ":" + curServer.game.p;
		StreamLoad.DownLoadUrl.ResBaseURL = curServer.resource;
		
		if(!string.IsNullOrEmpty(wuid.text))
		{
			GameCore.GameInfo.WuidUserId = userid.text;
			GameCore.GameInfo.WuidUserPass = password.text;
			PlayerPrefs.SetString("Test_wuid" + Utility.Tag, wuid.text);
			bNewUser = false;
		}
		PlayerPrefs.SetInt("servid_" + GameCore.Config.mCurLocal, curServer._id);
		PlayerPrefs.SetString("wuid" + Utility.ServerTag, curServer.wuid.ToString());
		MainMgr.Instance.server_select_ok(wuid.text, bNewUser);
	}
	
	public void SelectServer(int index)
	{
		Single<GameCore.TimerMgr>.Instance.Wait(0, delegate() {
			RecentServers.SetActive(false);
			AllTeams.SetActive(false);
		});
		AllServers.SetActive(true);
	}
	
	public void SelectTeam()
	{
		ShowTeamsView();
	}
	
	private void ShowTeamsView()
	{
		Single<GameCore.TimerMgr>.Instance.Wait(0, delegate() {
			RecentServers.SetActive(false);
			AllServers.SetActive(false);
		});
		AllTeams.SetActive(true);
		
		ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/TeamItem", delegate(Object prefab)
		{
			int i = 0;
			if(curServer.TeamNames.Count > 0)
			{
				//根据数据的大小创建部分对象，多余部分通过显示、隐藏方式操作
				foreach(long index in curServer.TeamNames.Keys)
				{
					if (i >= mTeamItems.Count)
					{
						GameObject newItem = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, TeamTable) as GameObject;
						mTeamItems.Add(newItem);
					}
					else
					{
						mTeamItems[i].SetActive(true);
						mTeamItems[i].transform.parent = TeamTable;
					}
					mTeamItems[i].GetComponent<TeamItemController>().SetInfo(curServer.TeamNames[index], gameObject, i);
					if (index == curServer.wuid)
					{
						mTeamItems[i].GetComponent<TeamItemController>().Select(true);
						mSelectTeamIndex = i;
					}
					i++;
				}
				
				for (int j = i; j<mTeamItems.Count; j++)
				{
					mTeamItems[j].SetActive(false);
				}
				
				TeamTable.GetComponent<UITable>().Reposition();
			}
			
			if (mSelectTeamIndex < 0 && mTeamItems.Count > 0)
			{
				mSelectTeamIndex = 0;
				mTeamItems[mSelectIndex].GetComponent<TeamItemController>().Select(true);
			}
		}
		);
	
	}
	
	private void InitAllServersView()
	{
		ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/ServerItem", delegate(Object prefab)
		{
			int i = 0;
			if (mWorldServers != null && mWorldServers.Count > 0)
			{
				//根据数据的大小创建部分对象，多余部分通过显示、隐藏方式操作
				foreach(NetworkFrame.Servers worldServer in mWorldServers)
				{
					if (i >= mItems.Count)
					{
						GameObject newItem = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, AllTable) as GameObject;
						mItems.Add(newItem);
					}
					else
					{
						mItems[i].SetActive(true);
						mItems[i].transform.parent = AllTable;
					}
					if (mUserServers != null)
					{
						foreach (NetworkFrame.Servers server in mUserServers)
						{
							if (server._id == worldServer._id)
							{
								worldServer.TeamNames = server.TeamNames;
								worldServer.wuid = server.wuid;
							}
						}
					}
					mItems[i].GetComponent<ServerItemController>().SetInfo(worldServer, gameObject, i);
					mItems[i].GetComponent<ServerItemController>().Select(false);
					if(PlayerPrefs.HasKey("servid_" + GameCore.Config.mCurLocal) &&
						 PlayerPrefs.GetInt("servid_" + GameCore.Config.mCurLocal) == worldServer._id)
					{
						mItems[i].GetComponent<ServerItemController>().Select(true);
						
						mSelectIndex = i;
					}
					else
					{
						mItems[i].GetComponent<ServerItemController>().Select(false);
					}
					i++;
				}
			
				for (int j = i; j<mItems.Count; j++)
				{
					mItems[j].SetActive(false);
				}
				
				AllTable.GetComponent<UIGrid>().Reposition();
			}
			if (mSelectIndex < 0 && mItems.Count > 0)
			{
				mSelectIndex = 0;
				mItems[mSelectIndex].GetComponent<ServerItemController>().Select(true);
			}
		}
		);
	}
	
	private void InitRecentServersView()
	{
		ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/ServerItem", delegate(Object prefab){
			//默认显示最后选择的服务器,如果没有则显示所有服务器界面 
			if(mUserServers != null && mUserServers.Count > 0)
			{
				if(PlayerPrefs.HasKey("servid_" + GameCore.Config.mCurLocal))
				{
					foreach(NetworkFrame.Servers server in mUserServers)
					{
						if (PlayerPrefs.GetInt("servid_" + GameCore.Config.mCurLocal) == server._id)
						{
							curServer = server;
							break;
						}
					}
				}
			}
		}
		);
		
		//找不到则点击“选择服务器”按钮
		if (curServer == null)
		{
			SelectServer(0);
		}
		else
		{
			UpdateView();
		}
	}
	
	public void UpdateView()
	{
		RecentServers.SetActive(true);
		Single<GameCore.TimerMgr>.Instance.Wait(0, delegate() {
			AllServers.SetActive(false);
			AllTeams.SetActive(false);
		});
		
		ServerItem.SetInfo(curServer);
		if(curServer.TeamNames.Count == 0)
		{
			SelectTeamBtn.SetActive(false);
			TeamNameBg.enabled = false;
			curTeamName.text = string.Empty;
		}
		else if (curServer.TeamNames.Count >= 1)
		{
			SelectTeamBtn.SetActive(true);
			TeamNameBg.enabled = true;
			curTeamName.text = curServer.TeamNames[curServer.wuid].n;
		}

		if (PrefsConfig.Instance.CBT_LIVE)
		{
			SelectTeamBtn.SetActive(false);
		}
	}
	
	public void SetInfo(List<NetworkFrame.Servers> worldServers ,List<NetworkFrame.Servers> userSrvers)
	{
		mSelectIndex = -1;
		mUserServers = userSrvers;
		mWorldServers = worldServers;
		
		InitAllServersView();
		if(mWorldServers != null && mWorldServers.Count > 0)
		{
			InitRecentServersView();
		}
	}
	
	void GetServiceError(uint msgId, object err)
	{
		NetworkFrame.ErrMessage errMsg = err as NetworkFrame.ErrMessage;
		UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 1, errMsg.msg, false);
	}

	void OnClickLanvoVanProfile()
	{
		KNPlatformHandler.enterPlatformCenter (KNPlatformCenterType.KNPlatformCenterProfile);
	}
}
