/*
 * Runs the friends page. The first PageStart creates two sub-views under `offset`: FriendSys on
 * the "Root" child and FriendApplySys on the "Apply" child. SwitchView then shows one of them, and
 * this class passes list and search button messages on to them. A friend detail popup is built the
 * first time a friend is shown and is kept for reuse. FriendSys sets `m_lock` while its requests
 * are in flight, and SwitchView does nothing while it is set. `m_max_num` is read from the
 * team-level table and caps `can_add` and the count label. PageStart must run before any click
 * handler, because `init` is what creates the sub-views.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using meltania;

public class FriendPageController:Page
{
	private bool m_init=false;
	
	public GameObject UnitPref;

	/// <summary>
	/// Index of the tab now shown. -1 means none, so the next SwitchView call always takes effect.
	/// </summary>
	private int m_index = -1;

	private meltania.FriendApplySys m_apply_sys;

	private meltania.FriendSys m_root_sys;

	/// <summary>
	/// Created lazily by `show_friend`. The popup button handlers below return early while it is
	/// still null.
	/// </summary>
	private FriendDetailBox m_detail_box;
	
	/// <summary>
	/// Tab background sprites. Awake leaves only `m_a0` and `m_n1` on, and switching to the ROOT or
	/// APPLY tab turns all four off.
	/// </summary>
	public UISlicedSprite m_n0;
	public UISlicedSprite m_n1;
	public UISlicedSprite m_a0;
	public UISlicedSprite m_a1;
	
	/// <summary>
	/// Plain and bold label pairs for the two tabs. For each tab, exactly one label of its pair is
	/// enabled by SwitchView.
	/// </summary>
	public UILabel tag1;
	public UILabel tag2;
	public UILabel tag1_Bold;
	public UILabel tag2_Bold;

	public UILabel m_num_label;
	public Transform offset;
	public UIScrollBar scrollBar;
	public GameObject tiper;

	//弃
	public Color TagColor;


	/// <summary>
	/// Friend cap, set in PageStart from the team-level table.
	/// </summary>
	private int m_max_num;


	/// <summary>
	/// True while FriendSys waits for its requests. It is cleared when they finish or fail.
	/// </summary>
	private bool m_lock = false;

	private static FriendPageController instance=null;
	/// <summary>
	/// Finds and caches the first active instance. If none exists, it logs a warning and returns
	/// null.
	/// </summary>
	static public FriendPageController get_single()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof (FriendPageController)) as FriendPageController;
			if (!instance)
				Debug.LogWarning("There needs to be one active test script on a FriendPageController in your scene.");
		}
		return instance;
	}
	
	void Awake()
	{
		FriendPageController.get_single();
		m_a0.enabled = true;
		m_n0.enabled = false;
		m_a1.enabled = false;
		m_n1.enabled = true;

	}

	void error_del(uint msgId, object err)
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}

	void OnEnable()
	{
		// Hidden on enable. FriendSys shows it again through `set_active(true)` once both of its
		// requests have answered.
		offset.gameObject.SetActive (false);

		UIManager.UIHandler.Instance.SwitchBG("BG21",isAnim);
		
		UIManager.UIHandler.Instance.ShowControl("TopTitleControl",true);
	}


	private void init()
	{
		// Runs once, because the sub-views keep references to the "Apply" and "Root" children of
		// `offset`.
		if (m_init == false) {
			m_apply_sys=new meltania.FriendApplySys(offset.FindChild("Apply").gameObject);
			m_root_sys=new meltania.FriendSys(offset.FindChild("Root").gameObject);


			m_init=true;
		}

	}
	
	public override void PageStart()
	{
		init ();

		// Levels are 1-based and the table is 0-based, so level 5 reads element 4; its `limit[2]`
		// becomes the cap.
		m_max_num=NewStaticData.Instance.TeamExpList.GetElement(GameInfo.Bank.lv-1).limit[2];

		scrollBar.scrollValue = 0;
		m_lock = false;
		// Resetting `m_index` makes SwitchView act even when the requested tab equals the one from
		// the last visit. Clearing `m_lock` stops a lock left from an earlier visit from blocking
		// the switch.
		m_index = -1;
		SwitchView(UIManager.UIHandler.Instance.SwitchViewIndex);
		// Consumed here, so later opens use tab 0 unless a caller sets it again.
		UIManager.UIHandler.Instance.SwitchViewIndex = 0;
		if (m_detail_box != null)
		{
			m_detail_box.switch_active(false);
		}
	}

	private void apply_friend()
	{
		m_root_sys.switch_active(false);
		m_apply_sys.switch_active(true);

	}

	private void apply_msg_box()
	{
		m_root_sys.switch_active(false);

	}

	private void OnSubmit(string inputString)
	{
		m_apply_sys.search_friend(inputString);

	}

	private void mclick(int _id)
	{
		// Sent to both sub-views. FriendSys acts on it only while it is the active view.
		m_root_sys.mclick(_id);
		m_apply_sys.mclick(_id);
	}

	private void sclick(int _id)
	{

		m_root_sys.sclick(_id);
	}
	
	private void hclick(int _id)
	{
		m_root_sys.hclick(_id);
	}

	public void enter_root()
	{
		// Assumes `show_friend` has already created the popup.
		m_detail_box.switch_active(false);
	}

	private void cclick(int _id)
	{
		m_root_sys.cclick(_id);
	}
	

	private void SwitchView(int _index)
	{
		if (m_lock)
			return;

		// Choosing the tab that is already shown does nothing, not even the click sound.
		if (m_index != _index)
		{
			if(SoundMgr.get_single()!=null)
				SoundMgr.get_single().play_se(SeType.UI_CLICK);

			m_index = _index;


			if (_index == (int)meltania.INDEX_TAG.ROOT)
			{

				m_a0.enabled = false;
				m_n1.enabled = false;
				m_n0.enabled = false;
				m_a1.enabled = false;

				tag1.enabled=false;
				tag1_Bold.enabled=true;
				tag2.enabled=true;
				tag2_Bold.enabled=false;

				m_root_sys.switch_active(true);
				m_apply_sys.switch_active(false);
				// This uses whatever list is already loaded, because `switch_active(true)` only
				// starts a request. `refresh_num` updates the tip when the answer arrives.
				if(FriendDatar.get_single().friend_list.Count==0)
				{
					tiper.SetActive(true);
				}else
				{
					tiper.SetActive(false);
				}
			}
			else if (_index == (int)meltania.INDEX_TAG.APPLY)
			{

				m_n0.enabled = false;
				m_a1.enabled = false;
				
				m_n1.enabled = false;
				m_a0.enabled = false;
				
				tag1.enabled=true;
				tag1_Bold.enabled=false;
				tag2.enabled=false;
				tag2_Bold.enabled=true;


				m_apply_sys.switch_active(true);
				m_root_sys.switch_active(false);
				tiper.SetActive(false);
			}else if (_index == (int)meltania.INDEX_TAG.INVENTION)
			{
				TimerMgr.Instance.Wait(0.5f,delegate() {
					UIManager.UIHandler.Instance.ShowPage("InventionPage",false);
				});
			}
		}
	}
	
	void search_b()
	{
		scrollBar.scrollValue = 0;
		m_apply_sys.search_friend();
	}
	
	void fight_b()
	{
		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.fight();
	}

	void delete_b()
	{

		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.delete();
	}

	void gift_b()
	{
		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.show_gift(true);

	}

	public void gift_close_b()
	{
		
		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.show_gift(false);
	}

	void gift_ok_b()
	{
		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.send_gift();
	}

	/// <summary>
	/// On first use, loads the popup prefab and points every UIButtonMessage inside it at this
	/// object, so its buttons reach `fight_b`, `delete_b` and the gift handlers here. If the prefab
	/// does not load, nothing is shown.
	/// </summary>
	public void show_friend(MsgFriendInfo _info)
	{
		if (m_detail_box == null)
		{
			GameObject pref=Resources.Load("Prefabs/Others/FriendDetailBox") as GameObject;
			if (pref != null)
			{
				GameObject go = Instantiate(pref) as GameObject;
				UIButtonMessage[] um_list = go.GetComponentsInChildren<UIButtonMessage>();
				foreach (UIButtonMessage um in um_list)
				{
					um.target = gameObject;
				}
				go.transform.parent = offset;
				go.transform.localPosition = new Vector3(-30, 23 , -150);
				go.transform.localScale = Vector3.one;
				m_detail_box = new FriendDetailBox(go);
			}
		}
		if (m_detail_box == null)
		{
			return;
		}
		m_detail_box.set_info(_info, false);
		m_detail_box.switch_active(true);
	}

	public void refresh_data()
	{
		m_root_sys.refresh_data();
	}

	public void OnSliderChange(float _v)
	{

		if (m_detail_box==null)
			return;
		m_detail_box.set_value(_v);
	}

	/// <summary>
	/// Drives the popup once per frame after it exists.
	/// </summary>
	void Update()
	{
		if (m_detail_box != null)
		{
			m_detail_box.update();
		}
	}

	public int get_max_num()
	{
		return m_max_num;
	}

	public bool can_add()
	{
		// Example: 20 members with a cap of 20 gives false, which blocks new requests from the
		// apply list.
		return m_root_sys.get_num()<m_max_num;
	}

	public meltania.FriendSys get_sys()
	{
		return m_root_sys;
	}

	public meltania.FriendApplySys get_apply_sys()
	{
		return m_apply_sys;
	}

	public void refresh_num()
	{
		// Shows count over cap, for example "3/20". The tip appears only when the list is empty.
		m_num_label.text=FriendDatar.get_single().friend_list.Count+"/"+m_max_num.ToString();
		if (FriendDatar.get_single().friend_list.Count == 0)
		{
			tiper.SetActive(true);
		}else
		{
			tiper.SetActive(false);
		}
	}

	public void set_lock(bool _lock)
	{
		m_lock = _lock;
	}

	public void set_active(bool _a)
	{
		offset.gameObject.SetActive (_a);
	}

	public void go_add_b()
	{
		if (!m_lock)
		{
			SwitchView(1);
		}
	}

	void OnGiftCode()
	{
		UIManager.UIHandler.Instance.ShowControl("BenefitsPage");
	}

}
