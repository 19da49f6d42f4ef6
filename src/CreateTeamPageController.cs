/*
 * Runs team creation in two stages: first a logo is picked from a 30-slot carousel, then a team
 * name is entered. Awake shows only the Continue button, and OnContinue and OnBack swap between
 * that button and the name-input controls. PageStart fills the carousel and calls GenerateName,
 * which asks the server to vet a random name built from two name-part lists. The dice, through
 * RandomName, starts a one-second roll that Update animates. OnConfirm validates the typed name
 * locally before sending request 10004, and check_ok then either raises CREATE_TEAM or shows an
 * error.
 */
using GameCore;
using NetworkFrame;
using meltania;
using UIManager;

public class CreateTeamPageController : Page
{
	private const int MINID = 13001;
	private const int MAXID = 13030;
	public UILoopDragAnimation logoRoot;
	public UITexture SelectedLogo;
	public UILabel TeamNameLabel;
	public UnityEngine.GameObject Dice;

	private int checkCount = 0;
	private System.Collections.Generic.List<UnityEngine.GameObject> LogoList = new System.Collections.Generic.List<UnityEngine.GameObject>();
	private System.Random rand = new System.Random();
	private System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
	private bool inited = false;
	private float t;
	private BetterList<string> partA;
	private BetterList<string> partB;

	public override void PageStart()
	{
		partA = GameCore.NewStaticData.Instance.FirstNameDataList;
		partB = GameCore.NewStaticData.Instance.SecondNameDataList;
		// Setting t to 1 keeps Update's name roll idle until RandomName sets it back to 0.
		t = 1f;
		
		int COUNT = 30;
		logoRoot.Init(COUNT, new System.Random().Next(0, COUNT));
		BetterList<UnityEngine.Transform> list = logoRoot.GetElements();

		int index = 0;
		for (int i = MINID; i <= MAXID; ++i)
		{			
			if (index >= LogoList.Count)
			{
				LogoList.Add(list[index].gameObject);
			}
			
			// Slot 0 gets "13001" and slot 29 gets "13030". LogoList is only appended during the
			// first PageStart and is reused after that.
			LogoList[index].GetComponent<LogoUnitController>().SetInfo("" + i);
			++index;
		}
		
		GenerateName();
		logoRoot.gameObject.SetActive(true);
		SelectedLogo.gameObject.SetActive(true);
		
		inited = true;
	}
	
	private void Awake()
	{
		logoRoot.gameObject.SetActive(false);
		SelectedLogo.gameObject.SetActive(false);
	
		transform.Find("Panel/Offset/Button").gameObject.SetActive(false);
		transform.Find("Panel/Offset/Input").gameObject.SetActive(false);
		transform.Find("Panel/Offset/Mask").gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnBack").gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnCreate").gameObject.SetActive(false);
	
		transform.Find("Panel/Offset/BtnContinue").gameObject.SetActive(true);
	}
	
	void Start () 
	{
		SoundMgr.get_single().play_bgm(BgmType.LOADING, 1);
	}
	
	void Update () 
	{		
		if (!inited) return;
		
		// For about one second after RandomName, each frame shows a new random pair that fits
		// TEAM_NAME_LENGTH, and a pair that is too long is skipped for that frame. At 60 frames
		// per second t climbs by about 0.017 per frame, so roughly 60 names flash by. The frame in
		// which t reaches 1 releases the lock taken in RandomName.
		if (t < 1f)
		{
			t += UnityEngine.Time.deltaTime;
			int randIndex = rand.Next(0, partA.size - 1);
			int randIndex2 = rand.Next(0, partB.size - 1);
			string randName = partA.GetElement(randIndex) + partB.GetElement(randIndex2);
			if (Utility.GetLength(randName) <= GameInfo.TEAM_NAME_LENGTH)
			{
				TeamNameLabel.text = randName;
			}
			if (t >= 1f)
			{
				WaitFlower.get_single().end_lock();
			}
		}
	}
	
	private void GenerateName()
	{
		// Each call takes the wait lock. A name that passes the local length check is sent with
		// request 10004, and a longer one makes the method call itself for a fresh pick.
		WaitFlower.get_single().begin_lock();
		int randIndex = rand.Next(0, partA.size - 1);
		int randIndex2 = rand.Next(0, partB.size - 1);
		string randName = partA.GetElement(randIndex) + partB.GetElement(randIndex2);
		if (Utility.GetLength(randName) <= GameInfo.TEAM_NAME_LENGTH)
		{
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("tname", randName);
			NetworkHandler.Instance.Request(10004, arg,
				delegate(uint msgId, object msg)
				{
					TeamNameLabel.text = randName;
					WaitFlower.get_single().end_lock();
				}, 
				delegate(uint msgId, object err)
				{
					// checkCount is incremented before the test, so errors 1 to 3 each trigger a
					// retry and the fourth error releases the lock. The count only returns to 0 in
					// OnDisable, so it is shared across every GenerateName call while the page
					// stays enabled.
					if (++checkCount <= 3)
					{
						GenerateName();
					}
					else
					{
						WaitFlower.get_single().end_lock();
					}
				});
		}
		else
		{
			GenerateName();
		}
	}
	
	void OnEnable()
	{		
		NaGuider.get_single().check(0);
		UIHandler.Instance.SwitchBG("Bg04", base.isAnim);
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_CREATE_TEAM);
	}
	
	void OnDisable()
	{
		checkCount = 0;
	}
	
	public void SetIndex(int index)
	{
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
	
	private void RandomName()
	{
		t = 0;
		WaitFlower.get_single().begin_lock();
		// The one-second shake matches the roll in Update, because t climbs from 0 to 1 with frame
		// time.
		iTween.ShakeRotation(Dice, new UnityEngine.Vector3(0f, 0f, 360f), 1f);
	}

	#region Button Callback
	private void OnBack()
	{
		transform.Find("Panel/Offset/Button").gameObject.SetActive(false);
		transform.Find("Panel/Offset/Input").gameObject.SetActive(false);
		transform.Find("Panel/Offset/Mask").gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnBack").gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnCreate").gameObject.SetActive(false);
		transform.Find("Panel/Offset/BtnContinue").gameObject.SetActive(true);
	}
	
	private void OnContinue()
	{
		transform.Find("Panel/Offset/Button").gameObject.SetActive(true);
		transform.Find("Panel/Offset/Input").gameObject.SetActive(true);
		transform.Find("Panel/Offset/Mask").gameObject.SetActive(true);
		transform.Find("Panel/Offset/BtnBack").gameObject.SetActive(true);
		transform.Find("Panel/Offset/BtnCreate").gameObject.SetActive(true);
		transform.Find("Panel/Offset/BtnContinue").gameObject.SetActive(false);
	}
	
	private void OnConfirm()
	{
		string tempName = this.TeamNameLabel.text.Trim();
		string iconID = LogoList[logoRoot.GetCurrentIndex()].GetComponent<LogoUnitController>().GetInfo();
		// The guider receives the trimmed name and the current logo id before any check runs, so
		// it also sees names that are rejected below.
		NaGuider.get_single().set_team_info(tempName, iconID);
		
		// The checks run in order and the first match shows its message: empty, special
		// punctuation, equal to localized text 582, too long, then the keyword filter, which is
		// skipped for Local_TW. The empty case and the 582 case share message 587.
		if (string.IsNullOrEmpty(tempName))
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(587).get_info());
		}
		else if (SpecialPuncFilter.Find(tempName))
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(646).get_info());
		}
		else if (tempName == NLocalizer.get_single().get_element(582).get_info())
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(587).get_info());
		}
		else if (Utility.GetLength(tempName) > GameInfo.TEAM_NAME_LENGTH)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(585).get_info());
		}
		else if (GameCore.Config.mCurLocal != Local.Local_TW &&
			KeyWordFilter.Find(tempName))
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(1029).get_info());
	    }
		else
		{		
			// 过滤不支持的字符
			stringBuilder.Remove(0, stringBuilder.Length);
			// The shared stringBuilder was emptied just above. A character is dropped when the
			// label's bitmap font has no glyph for it: if 'X' has no glyph, "AbX" is sent as "Ab".
			foreach (char c in tempName)
			{
				if (TeamNameLabel.font.bmFont.GetGlyph(c) == null)
				{
					continue;
				}
				stringBuilder.Append(c);
			}			
			tempName = stringBuilder.ToString();
		
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("tname", tempName);
			NetworkHandler.Instance.Request(10004, arg, check_ok, error_del);
		}
	}
	#endregion 

	private void check_ok(uint msgId, object msg)
	{
		MsgTrainIntResult result = (MsgTrainIntResult)msg;
	
		// A data value of 0 means the name was accepted, so the CREATE_TEAM event fires and this
		// page object is deactivated. Any other value shows message 586. The direct cast throws if
		// msg is not a MsgTrainIntResult.
		if (result.data == 0)
		{
			ClientEventSys.get_single().send_event(ClientEventType.CREATE_TEAM);
			gameObject.SetActive(false);				
		}
		else
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				NLocalizer.get_single().get_element(9000327).get_info(),
				NLocalizer.get_single().get_element(586).get_info());	
		}
	}
	
	private void error_del(uint msgId, object err)
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 
			string.Empty, (err as ErrMessage).msg);
	}
}
