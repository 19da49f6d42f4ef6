/*
 * Lets the player pick a new team logo from a 30-slot carousel and pay to change it. PageStart
 * fills the carousel with logo ids 13001 to 13030 and shows it, and SetIndex loads the texture of
 * whichever slot is current. OnContinue compares the configured cost with GameInfo.Bank.jb and
 * opens either a confirm dialog or a recharge dialog. Confirming sends request 10080, and the
 * reply updates the bank and returns to the main page with the profile control.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

public class ChangeTeamLogoPageController : Page
{
	private const int MINID = 13001;
	private const int MAXID = 13030;

	public UITexture SelectedLogo;
	public UILoopDragAnimation logoRoot;
	public UILabel costLabel;

	private int checkCount = 0;
	private List<UnityEngine.GameObject> LogoList = new List<UnityEngine.GameObject>();
	private System.Random rand = new System.Random();
	private System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
	private bool inited = false;
	private int m_cost;

	public override void PageStart()
	{
		int COUNT = 30;
		// The start slot is drawn from 0 to 29 inclusive, so the page opens on a random logo each
		// time.
		logoRoot.Init(COUNT, new System.Random().Next(0, COUNT));
		BetterList<UnityEngine.Transform> list = logoRoot.GetElements();

		int index = 0;
		// MINID to MAXID inclusive gives 30 ids, one per carousel element: slot 0 gets "13001" and
		// slot 29 gets "13030". LogoList is only appended on the first run, and later PageStart
		// calls rewrite the ids on the same objects.
		for (int i = MINID; i <= MAXID; ++i)
		{			
			if (index >= LogoList.Count)
			{
				LogoList.Add(list[index].gameObject);
			}
			
			LogoList[index].GetComponent<LogoUnitController>().SetInfo("" + i);
			++index;
		}
		
		logoRoot.gameObject.SetActive(true);
		SelectedLogo.gameObject.SetActive(true);
		
		inited = true;
		costLabel.text	= NewStaticData.Instance.SystemConfig.data.change_teamlogo_cost.ToString();
	}
	
	private void Awake()
	{
		logoRoot.gameObject.SetActive(false);
		SelectedLogo.gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnContinue").gameObject.SetActive(true);
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
		if (!inited) return;
	}
	
	void OnEnable()
	{		
		NaGuider.get_single().check(0);
		UIManager.UIHandler.Instance.SwitchBG("Bg04", base.isAnim);
	}
	
	void OnDisable()
	{
		checkCount = 0;
	}
	
	public void SetIndex(int index)
	{
		// The current carousel slot is read here, not the index argument. Its id string, such as
		// "13001", names the texture to load, and the callback assigns the texture once loading
		// completes.
		ResourceLoad.TextureHandler.Instance.LoadLogo(LogoList[logoRoot.GetCurrentIndex()].
			GetComponent<LogoUnitController>().GetInfo(),
			delegate(UnityEngine.Texture2D tex)
			{
				SelectedLogo.mainTexture = tex;
			});
	}
	
	private void OnTurnLeft()
	{
		logoRoot.TurnLeft();
	}
	
	private void OnTurnRight()
	{
		logoRoot.TurnRight();
	}

	private void OnContinue()
	{
		m_cost	= NewStaticData.Instance.SystemConfig.data.change_teamlogo_cost;
		
		// Equal funds are enough: with a cost of 100, a jb of exactly 100 reaches the confirm
		// dialog.
		if (GameInfo.Bank.jb >= m_cost)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel,
				string.Format(NLocalizer.get_single().get_info(9030006)), 
				string.Format(NLocalizer.get_single().get_info(9030007)), 
				dialog_del);
		}
		else
		{	
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel,
				9030006, NLocalizer.get_single().get_element(9030016).get_info(), false);
		}
	}
	
	private void dialog_del(string _msg)
	{
		// Any other dialog result does nothing. The new id is written to GameInfo.mPlayerLogoID
		// before the request is sent, so it already holds that id while the server reply is
		// pending.
		if (_msg == "confirm")
		{
			string temp = LogoList[logoRoot.GetCurrentIndex()].
				GetComponent<LogoUnitController>().GetInfo();
			GameInfo.mPlayerLogoID = int.Parse(temp);
			
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid", GameInfo.mUserID.ToString());
			arg.AddParam("icon", GameInfo.mPlayerLogoID.ToString());
			NetworkHandler.Instance.Request(10080, arg, changeTeamLogoDel, error_del);
		}
	}
	
	private void changeTeamLogoDel(uint msgId, object msg)
	{
		ChangeTeamLogoData result = msg as ChangeTeamLogoData;
		GameInfo.SetBankInfo(result.ii);
		UIManager.UIHandler.Instance.ShowPage("MainPage");
		UIManager.UIHandler.Instance.ShowControl("ProfileControl");
	}
	
	private void error_del(uint msgId, object err)
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 
			string.Empty, (err as ErrMessage).msg);
	}	
}
