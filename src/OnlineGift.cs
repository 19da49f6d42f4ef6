/*
 * Shows a countdown gift widget whose state is held in m_state and m_finish_time. refresh_data
 * checks config flags and then either requests the award info from the server (request 162002) or
 * uses the cached GameInfo.mOnlineInfo; refresh_all then picks WAIT, FINISH or OVER and
 * refresh_state updates the visuals. While in WAIT, the shared timer callback rewrites the label
 * every tick and switches to FINISH once the remaining time reaches zero, and in FINISH, Update
 * moves the object up and down. click_b either opens a reward viewer or sends a claim (request
 * 162003), which shows and adds the items and then requests the info again.
 */
using System;
using UnityEngine;
using NetworkFrame;
using GameCore;

public class OnlineGift : MonoBehaviour {
  /// <summary>
  /// The value -1 has two uses: as an info index it means no usable info is cached, and as the
  /// initial m_tick it keeps the Update movement switched off.
  /// </summary>
  private const int mc_dummy_ind = -1;
  /// <summary>
  /// Each leg of the up-and-down movement lasts 0.2 seconds and rises or falls by 2 units on y.
  /// </summary>
  private const float mc_next_time = 0.2f;
  private const float mc_next_shift_dis = 2f;

  /// <summary>
  /// WAIT shows a running countdown, FINISH shows the localized ready text in green with movement,
  /// and OVER hides go.
  /// </summary>
  private enum STATE : int {
    WAIT = 0,
    FINISH = 1,
    OVER = 2,
  }

  /* public members */
  public GameObject go;
  public UILabel label;

  /* privates */
  private STATE m_state = STATE.OVER;
  private DateTime m_finish_time;
  /// <summary>
  /// A negative value disables the movement in Update; refresh_state sets it to mc_next_time when
  /// entering FINISH.
  /// </summary>
  private float m_tick = mc_dummy_ind;
  /// <summary>
  /// The movement alternates between this base position and the same position raised by
  /// mc_next_shift_dis.
  /// </summary>
  private Vector3 m_next_raw_pos;
  private Vector3 m_next_bpos;
  private Vector3 m_next_epos;

  /* singleton */
  private static OnlineGift instance = null;
  /// <summary>
  /// The first OnlineGift found in the scene is cached; if none is found, a message is logged and
  /// null is returned.
  /// </summary>
  public static OnlineGift get_single() {
    if (instance == null) {
      instance = GameObject.FindObjectOfType(typeof(OnlineGift)) as OnlineGift;
      if (!instance) {
        UnityEngine.Debug.Log("There needs to be one active test script on a OnlineGift in your scene.");            
      }
    }
    return instance;
  }

  void OnDestroy() {
    // The timer event is static, so without this unsubscription it would keep calling into a
    // destroyed component.
    MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(this.time_update);
  }

  void Awake() {
    OnlineGift.get_single();
    this.label.text = string.Empty;
    // Subscribing in Awake means time_update can fire while the object is inactive, which is why
    // it checks activeInHierarchy itself.
    MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(this.time_update);
  }

  void OnEnable () {
  }

  public void refresh_data() {
    // The feature is on only when conf has at least 5 entries and conf[4] is 1; otherwise the
    // whole GameObject is hidden.
    if (GameInfo.conf.Count >= 5 && GameInfo.conf [4] == 1) {
      // When info is null or its ind is -1, it is fetched from the server and info_del later calls
      // refresh_all; otherwise the cached info is used directly.
      if (GameInfo.mOnlineInfo == null || GameInfo.mOnlineInfo.ind == mc_dummy_ind) {
        this.refresh_info();
      } else {
        this.refresh_all();
      }
    } else {
      this.gameObject.SetActive(false);
    }
  }

  private void info_del(uint msgId, object msg) {
    GameInfo.mOnlineInfo = (MsgCountDownAwardInfo)msg;
    this.refresh_all();
  }

  public void refresh_all() {
    // The gift stays OVER until the guide steps reach the main step count. When conf[2] exists and
    // is non-zero, GameInfo.mHasJudge is also required.
    if (NaGuider.get_single().get_steps() >= NaGuider.get_single().get_main_steps()) {
      if (GameInfo.conf.Count >= 3 && GameInfo.conf [2] != 0) {
        if (GameInfo.mHasJudge) {
          sub_check ();
        } else {
          m_state = STATE.OVER;
        }
      } else {
        sub_check ();
      }
    } else {
      m_state = STATE.OVER;
    }
    refresh_state();
  }

  private void sub_check() {
    // The value t is read in seconds. If t is 0 the gift is ready now, if t is negative it is
    // OVER, and if t is positive it is converted to client time and compared with the current
    // server time. For example, a finish 90 s ahead gives WAIT, while a finish already past gives
    // FINISH.
    if (GameInfo.mOnlineInfo.t == 0) {
      m_state = STATE.FINISH;
    } else if (GameInfo.mOnlineInfo.t < 0) {
      m_state = STATE.OVER;
    } else {
      m_finish_time = MonoTimer.ServerTimeToClientTimeBySecond(GameInfo.mOnlineInfo.t);
      if ((m_finish_time - MonoTimer.CurServerTime).Ticks <= 0) {
        m_state = STATE.FINISH;
      } else {
        m_state = STATE.WAIT;
      }
    }
  }

  private void refresh_info() {
    NetworkArgument _a = new NetworkArgument ();
    _a.AddParam("uid", GameInfo.mUserID.ToString());

    // On success the reply goes to info_del, which stores it and recomputes the state; on failure
    // error_del shows the message.
    NetworkHandler.Instance.Request(162002u,
                                    _a,
                                    this.info_del,
                                    this.error_del);
  }

  private void error_del(uint msgId, object msg) {
    // The server's error text is shown in a confirm-only dialog.
    ErrMessage _em = msg as ErrMessage;
    UIManager.UIHandler.Instance.ShowDialog (UIManager.DialogStyle.DS_ConfirmOnly,
                                                      null,
                                                      _em.msg);
  }

  private void time_update(DateTime _dt) {
    // Unity's overloaded equality makes a destroyed component compare equal to null, so this
    // returns early if the static event still holds a destroyed instance.
    if (this == null) { return; }
    if (this.gameObject == null) { return; }
    if (this.gameObject.activeInHierarchy == false) { return; }

    switch (m_state) {
    case STATE.WAIT:
      TimeSpan _ts = m_finish_time - MonoTimer.CurServerTime;
      // Days are folded into the hour field, so 1 day 2 h 5 m shows 26 in the hour field rather
      // than 2.
      int _hour = _ts.Days * 24 + _ts.Hours;
      this.label.text = Utility.FormatIndex2(_hour)+":"+Utility.FormatIndex2(_ts.Minutes)+":"+Utility.FormatIndex2(_ts.Seconds);
      // The label is written before this check; when the time reaches zero, refresh_state replaces
      // it with the finish text and colour.
      if (_ts.Ticks <= 0) {
        m_state = STATE.FINISH;
        refresh_state();
      }
      break;
    }
  }

	/// <summary>
	/// Each leg lerps from m_next_bpos to m_next_epos over 0.2 s. At the end of a leg the object
	/// snaps to the end point and the next target flips: an end above the base leads back to the
	/// base, otherwise to the base plus 2 on y.
	/// </summary>
	void Update() {
    switch (m_state) {
    case STATE.FINISH:
      if (m_tick >= 0) {
        m_tick += Time.deltaTime;
        if (m_tick >= mc_next_time) {
          this.transform.localPosition = m_next_epos;
          m_next_bpos = m_next_epos;
          if (m_next_epos.y > m_next_raw_pos.y) {
            m_next_epos = m_next_raw_pos;
          } else {
            m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
          }
          m_tick = 0f;
        } else {
          this.transform.localPosition = Vector3.Lerp(m_next_bpos, m_next_epos, m_tick/mc_next_time);
        }
      }
      break;
    }
	}

  private void refresh_state() {
    switch (m_state) {
    case STATE.OVER: 
      go.SetActive(false);
      break;
    case STATE.FINISH:
      go.SetActive(true);
      label.text = NLocalizer.get_single().get_info(53210);
      label.color = Color.green;
      // Starting the tick at the leg length makes the very first Update complete a leg at once,
      // which sets the first targets.
      m_tick = mc_next_time; // effect
      break;
    // This is the WAIT case: the remaining time is shown at once instead of waiting for the next
    // timer tick.
    default:
      go.SetActive(true);
      label.color = Color.white;
      TimeSpan _ts = m_finish_time - MonoTimer.CurServerTime;
      int _hour = _ts.Days * 24 + _ts.Hours;
      this.label.text = Utility.FormatIndex2(_hour)+":"+Utility.FormatIndex2(_ts.Minutes)+":"+Utility.FormatIndex2(_ts.Seconds);
      break;
    }
  }
    
  /// <summary>
  /// In WAIT this opens the reward preview, in FINISH it claims the reward, and in OVER it does
  /// nothing.
  /// </summary>
  private void click_b() {
    switch (m_state) {
    case STATE.WAIT: view_arard(); break;
    case STATE.FINISH: claim_award(); break;
    }
  }

  private void view_arard() {
    // An index at or past the end of the countdown reward list opens nothing.
    if (GameInfo.mOnlineInfo.ind >= NewStaticData.Instance.CountDownRewardList.size) {
      return;
    }

    UIManager.UIHandler.Instance.ShowControl
      ("OnlineAwardViewer",
       delegate(UnityEngine.GameObject obj) {
        OnlineAwardViewer _ff = obj.GetComponent<OnlineAwardViewer>();
        _ff.init(GameInfo.mOnlineInfo.ind);
      });
  }

  private void claim_award() {
    NetworkArgument _a = new NetworkArgument ();
    _a.AddParam("uid", GameInfo.mUserID.ToString());

    NetworkHandler.Instance.Request(162003u,
                                    _a,
                                    this.claim_del,
                                    this.error_del);
  }

  private void claim_del(uint msgId,object msg) {
    MsgMgmAwardResult _mmar = (MsgMgmAwardResult)msg;
    // The adjusted i1 is used only for display; the raw i1 values are what get added to the
    // inventory below.
    var _i1 = GameInfo.GetAddedBankInfo(_mmar.i1);
    UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(UnityEngine.GameObject obj) {
      ItemGroupInfoController _c = obj.GetComponent<ItemGroupInfoController>();
      _c.Init().SetItems(_i1, _mmar.i2, _mmar.cards).Description = NLocalizer.get_single().get_info(53209);
      _c.Title = NLocalizer.get_single().get_info(53208);
    });

    GameInfo.AddItems(_mmar.i1, _mmar.i2, _mmar.cards);

    // The info is requested again so that info_del recomputes the state for the next gift.
    this.refresh_info();
  }
}
