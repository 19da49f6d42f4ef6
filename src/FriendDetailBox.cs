/*
 * Drives a friend detail panel. The constructor caches labels, buttons and sub-roots under the
 * given root and clones one portrait template into five card slots. A panel is filled from a local
 * model through the first set_info overload, from a friend record through the second, or from
 * server replies requested by refresh_box_info and refresh_League_Box_info. The friend-record path
 * then asks for the card layout with refresh_card_info, and its reply, get_layout_del, fills the
 * slots and skill rows. m_wuid is set only when a friend record is shown, and the gift, fight,
 * delete and compare requests target it, so those calls should follow that set_info. Gifting
 * shares m_num and m_max_ticket between the slider, the confirm dialog and the reply, and update
 * has to run every frame for speak messages to hide again.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

public class FriendDetailBox
{
	UnityEngine.GameObject m_root = null;
	UILabel m_name_label = null;
	UILabel m_level_label = null;
	UILabel m_time_label = null;
	UITexture m_head = null;
	/// <summary>
	/// The friend record currently shown. The second set_info compares against it to skip refilling
	/// the same record, and compare_ok_del reads its name.
	/// </summary>
	NetworkFrame.MsgFriendInfo m_raw_card = null;
	/// <summary>
	/// Sent as twuid by the gift, fight, delete, compare and card requests. Only the friend-record
	/// set_info overload assigns it.
	/// </summary>
	long m_wuid = 0;
	/// <summary>
	/// Five portrait slots: index 0 is the template found in the hierarchy, and 1 to 4 are clones
	/// placed to its right.
	/// </summary>
	List<PortraitUnitUSController> m_card_list = new List<PortraitUnitUSController>();
	/// <summary>
	/// Seconds a speak message stays visible. m_msg_tick counts it down in update, and -1 means no
	/// message is pending.
	/// </summary>
	private const float mc_msg_time = 2.0f;
	private float m_msg_tick = -1.0f;
	
	UnityEngine.GameObject m_team_root = null;
	private UnityEngine.GameObject analy_go = null;
	UnityEngine.GameObject m_gift_root = null;
	/// <summary>
	/// Tickets chosen on the slider. set_value derives it, and send_check_del sends it as count.
	/// </summary>
	int m_num = 0;
	UILabel m_num_label = null;
	UISlider m_slider = null;
	/// <summary>
	/// Slider maximum, copied from GameInfo.Bank.QiuPiao when the box opens and after each
	/// successful gift.
	/// </summary>
	int m_max_ticket = 0;
	
	UnityEngine.GameObject m_msg_root = null;
	UILabel m_msg_label = null;
	
	UnityEngine.GameObject m_left_btn = null;
	UnityEngine.GameObject m_center_btn = null;
	UnityEngine.GameObject m_right_btn = null;
	
	UILabel m_left_label = null;
	UILabel m_center_label = null;
	UILabel m_right_label = null;
	
	//team value
	UnityEngine.GameObject m_team_value_object = null;
	UILabel m_team_value_label = null;
	
	//skill type
	UnityEngine.GameObject m_skill_type = null;
	UISprite m_skill_sprite = null;
	UILabel m_skill_label = null;

	public FriendDetailBox(UnityEngine.GameObject _root)
	{
		m_root = _root;
		// Each lookup assumes this exact child hierarchy. A missing child leaves FindChild with
		// nothing to return, and the access on it fails during construction.
		m_name_label =((UnityEngine.GameObject)m_root.transform.FindChild( "Name" ).gameObject).GetComponent<UILabel>();
		m_level_label =((UnityEngine.GameObject)m_root.transform.FindChild( "Level" ).gameObject).GetComponent<UILabel>();
		m_time_label =((UnityEngine.GameObject)m_root.transform.FindChild( "Time" ).gameObject).GetComponent<UILabel>();
		m_head = ((UnityEngine.GameObject)m_root.transform.FindChild( "Head" ).gameObject).GetComponent<UITexture>();
		
		m_msg_root = m_root.transform.FindChild( "Msg" ).gameObject;
		m_msg_label = m_msg_root.transform.FindChild( "Label" ).gameObject.GetComponent<UILabel>();
		
		m_team_root = m_root.transform.FindChild( "TeamRoot" ).gameObject;
		m_gift_root = m_root.transform.FindChild( "GiftRoot" ).gameObject;
		m_num_label = m_gift_root.transform.FindChild( "Num" ).gameObject.GetComponent<UILabel>();
		m_num_label.text = "0";
		m_slider = m_gift_root.transform.FindChild( "Slider" ).gameObject.GetComponent<UISlider>();
		
		m_left_btn = m_team_root.transform.FindChild( "DeleteButton" ).gameObject;	//帮手 删除
		m_center_btn = m_team_root.transform.FindChild( "GiftButton" ).gameObject;	//送礼
		m_right_btn = m_team_root.transform.FindChild( "FightButton" ).gameObject;	//挑战
        analy_go = m_team_root.transform.FindChild("AnalyButton").gameObject;
		
		m_skill_type = m_root.transform.FindChild( "SkillType" ).gameObject;
		m_team_value_object = m_root.transform.FindChild( "PriceUnit" ).gameObject;
		m_team_value_label = m_team_value_object.transform.Find ( "Panel/tween/LabelValue" ).GetComponent<UILabel>();
		m_skill_label = m_skill_type.transform.FindChild( "LabelTalentType" ).GetComponent<UILabel>();
		m_skill_sprite = m_skill_type.transform.FindChild( "TalentIcon" ).GetComponent<UISprite>();
		
		m_left_label = m_left_btn.transform.FindChild( "Label" ).gameObject.GetComponent<UILabel>();
		m_center_label = m_center_btn.transform.FindChild( "Label" ).gameObject.GetComponent<UILabel>();
		m_right_label = m_right_btn.transform.FindChild( "Label" ).gameObject.GetComponent<UILabel>();
		
		// The gift and message areas start hidden. switch_active, show_gift and speak bring them
		// up later.
		m_gift_root.SetActive( false );
		m_msg_root.SetActive( false );
		
		// The template slot becomes list entry 0 and stays hidden until a card reply fills it.
		UnityEngine.GameObject pob = ((UnityEngine.GameObject)m_team_root.transform.FindChild( "PortraitUnit_US" ).gameObject);
		m_card_list.Add(((UnityEngine.GameObject)pob).transform.GetComponent<PortraitUnitUSController>());
		pob.SetActive(false);
		
		// Four clones at half scale, each 125 units further right: i=0 sits at +125 and i=3 at
		// +500, giving five slots in all.
		for (int i=0; i<4; i++)
        {
            UnityEngine.GameObject unit =UnityEngine.Object.Instantiate(pob) as UnityEngine.GameObject;
            // Reparenting to the template's parent puts the offsets below in the same local space
            // as the template.
            unit.transform.parent= pob.transform.parent;
            unit.transform.localScale = new UnityEngine.Vector3(0.5f, 0.5f, 0.5f);
            unit.transform.localPosition = pob.transform.localPosition + new UnityEngine.Vector3((i + 1) * 125, 0, 0);

            m_card_list.Add(unit.transform.GetComponent<PortraitUnitUSController>());
            unit.SetActive(false);
		}
	}
	
	/// <summary>
	/// Dialog callback for the gift confirm. Only the "confirm" answer sends the request, with the
	/// fixed iid value and m_num as count, and the reply goes to ok_del.
	/// </summary>
	private void send_check_del( string _info )
	{
		if (_info == "confirm" )
		{
			NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
			nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
			nArg.AddParam ( "twuid", m_wuid.ToString() );
			nArg.AddParam ( "iid", ( 30014).ToString() );
			nArg.AddParam ( "count", m_num.ToString() );
			NetworkHandler.Instance.Request( (uint)MsgId.MsgCommonBoxReq, nArg, ok_del, error_del );
		}
	}
	
	public void send_gift()
	{
		// With zero tickets chosen, no dialog appears at all.
		if ( m_num > 0 )
		{
            // The localized format receives the ticket count and the friend's displayed name as
            // its two arguments.
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, null, string.Format(NLocalizer.get_single().get_info(280001), new object[]
			{
				this.m_num,
				this.m_name_label.text
			}), send_check_del);
		}
	}
	
	/// <summary>
	/// Gift success: shows a message, subtracts the sent count from the local bank, and resets the
	/// slider to zero against the new maximum. For example, with 10 in the bank and 4 sent, the
	/// label becomes 0/6.
	/// </summary>
	private void ok_del( UInt32 msgId, object er )
	{
		speak( string.Format ( NLocalizer.get_single().get_element( 280 ).get_info(), m_num ) );
		//update ticket
		GameInfo.Bank.QiuPiao -= m_num;
		m_max_ticket = GameInfo.Bank.QiuPiao;
		m_num = 0;
		m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();
		m_slider.sliderValue = 0.0f;
		
		// When no tickets remain, the whole box closes and the page controller is told to close
		// the gift flow. Otherwise the team view comes back.
		if ( GameInfo.Bank.QiuPiao <= 0 )
		{
			switch_active( false );
			FriendPageController.get_single().gift_close_b();
		}
		m_gift_root.SetActive( false );
		m_team_root.SetActive( true );
	}
	
	/// <summary>
	/// Opening resets to the team view with zero tickets chosen and the maximum re-read from the
	/// bank. Closing only hides the root.
	/// </summary>
	public void switch_active( bool _active )
	{
		m_root.SetActive( _active );
		if ( _active == true )
		{
			m_team_root.SetActive( true );
			m_gift_root.SetActive( false );
			m_msg_root.SetActive( false );
			
			m_max_ticket = GameInfo.Bank.QiuPiao;
			m_num = 0;
			m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();
			m_slider.sliderValue = 0.0f;
		}
	}
	
	/// <summary>
	/// Fills the box from a prepared model. The buttons and their captions come straight from it,
	/// the team value shows only when above zero, and the skill row shows only when SkillType is
	/// non-empty. m_wuid and m_raw_card are left unchanged here.
	/// </summary>
	public void set_info ( FriendDetialModel friendInfo )
	{
		m_name_label.text = friendInfo.TeamName;
		m_level_label.text = friendInfo.TeamLevel;
		m_time_label.text = friendInfo.LastLoginTimeMsg;
		
		m_left_btn.SetActive( friendInfo.LeftBtnEnable );
		m_center_btn.SetActive( friendInfo.CenterBtnEnable );
		m_right_btn.SetActive( friendInfo.RightBtnEnable );
		
        analy_go.SetActive(false);

		
		m_left_label.text = friendInfo.LeftBtnMsg;
		m_center_label.text = friendInfo.CenterBtnMsg;
		m_right_label.text = friendInfo.RightBtnMsg;
		
		m_team_value_object.SetActive ( ( friendInfo.TeamValue > 0 ) );
		m_team_value_label.text = friendInfo.TeamValue.ToString ();
		
		m_skill_type.SetActive ( !String.IsNullOrEmpty ( friendInfo.SkillType ) );
		m_skill_sprite.spriteName = friendInfo.SkillSpriteName ;
		m_skill_label.text = friendInfo.SkillType;
		
		TextureHandler.Instance.LoadLogo ( friendInfo.LogoID.ToString(), logo_load_del );
		// The model's Cards go through the same handler as a network card reply, with 0 as the
		// message id.
		get_layout_del ( 0,friendInfo.Cards );
	}

	public void set_info( NetworkFrame.MsgFriendInfo _card, bool ananly )
	{
        // Runs only for a different record. Passing the same object again keeps the current
        // display and sends no request.
        if (_card != m_raw_card)
        {
            analy_go.SetActive(ananly);

            m_raw_card = _card;
            m_name_label.text = _card.n;
            m_wuid = _card._id;
            // The level is derived from the a value of the first entry in ii.
            m_level_label.text = "Lv. " + GameInfo.get_level_frome_exp(_card.ii[0].a).ToString();
            // The time elapsed since the record's t timestamp, measured in server time, picks one
            // of four captions.
            TimeSpan tmTimeSpan = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(_card.t);
            // For example: 3 days shows the day caption with 3; 150 days shows a fixed caption
            // with no number; 5 hours shows the hour caption with 5; anything smaller, including a
            // negative span, shows the hour caption with 1.
            if (tmTimeSpan.Days > 0
                && tmTimeSpan.Days <= 99)
            {
                this.m_time_label.text = string.Format(NLocalizer.get_single().get_element(268).get_info(), tmTimeSpan.Days);
            }
            else if (tmTimeSpan.Days > 99)
            {
                this.m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030047).get_info(), new object[0]);
            }
            else if (tmTimeSpan.Hours > 0)
            {
                this.m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), tmTimeSpan.Hours);
            }
            else
            {
                this.m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), 1);
            }
            // Team value and skill type are hidden here. get_layout_del may show the skill type
            // again when the card reply arrives.
            m_team_value_object.SetActive(false);
            m_skill_type.SetActive(false);
            TextureHandler.Instance.LoadLogo(_card.i.ToString(), logo_load_del);
            // Card slots and skill rows are filled later, by the reply to this request.
            refresh_card_info(m_wuid);
        }
    }
	
	/// <summary>
	/// Views another team by tid. It hides the three action buttons, points the close button at
	/// close_friend_detail_box, and lets refresh_league_info_del fill the box from the reply.
	/// m_wuid is not touched.
	/// </summary>
	public void refresh_League_Box_info( int _index )
	{
        m_left_btn.SetActive(false);
        m_center_btn.SetActive(false);
        m_right_btn.SetActive(false);
		
		UIButtonMessage close_msg = m_root.transform.FindChild("CloseButton").GetComponent<UIButtonMessage>();
		close_msg.functionName = "close_friend_detail_box";

		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "tid", _index.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgViewOtherTeamReq, nArg, refresh_league_info_del, error_del );
	}
	
	/// <summary>
	/// Same setup as the league view, but the reply goes through refresh_box_info_del, which shows
	/// the record with the compare button.
	/// </summary>
	public void refresh_box_info( long _wuid )
	{
        m_left_btn.SetActive(false);
        m_center_btn.SetActive(false);
        m_right_btn.SetActive(false);
		
		UIButtonMessage close_msg = m_root.transform.FindChild("CloseButton").GetComponent<UIButtonMessage>();
		close_msg.functionName = "close_friend_detail_box";
		
		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "twuid", _wuid.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgFriendLibDetailInfoReq, nArg, refresh_box_info_del, error_del );
	}
	
	private void refresh_league_info_del( UInt32 msgId, object msg )
	{
		// The reply fills the name, level and logo. The last-login time is cleared and the compare
		// button is hidden.
		NetworkFrame.NewLeagueTeamInfo new_msg = msg as NetworkFrame.NewLeagueTeamInfo;

		analy_go.SetActive ( false );
		m_name_label.text = new_msg.data.n;
		m_level_label.text = "Lv. " + new_msg.data.lv.ToString();
		m_time_label.text = String.Empty;
		
		//team value
		m_team_value_object.SetActive( false );
		
		//skill type
		m_skill_type.SetActive( false );
		TextureHandler.Instance.LoadLogo ( new_msg.data.i.ToString(), logo_load_del );
		
		// Cards fill the slots in reverse, so card 0 goes to the last used slot. For three cards,
		// slots 2, 1, 0 get cards 0, 1, 2. Slots past the card count are hidden.
		for( int i=new_msg.data.card.Count; i<m_card_list.Count; i++ )
		{
			m_card_list[i].gameObject.SetActive( false );
		}
		for (int i=0; i<new_msg.data.card.Count; i++)
		{
            m_card_list[new_msg.data.card.Count - 1 - i].SetUnit(new_msg.data.card[i]);
			m_card_list[new_msg.data.card.Count - 1 - i].gameObject.SetActive( true );
		}
		
		// Only strT values 1 to 3 show the talent row. The sprite name is built from the value and
		// the caption key is offset from 11113, so strT 2 reads key 11115.
		if ( new_msg.data.strT > 0
		    && new_msg.data.strT < 4 )
		{
			m_root.transform.FindChild( "SkillType" ).gameObject.SetActive( true );
			m_root.transform.FindChild( "SkillType/TalentIcon" ).GetComponent<UISprite>().spriteName = "Temp_icon 0" + new_msg.data.strT.ToString();
			m_root.transform.FindChild( "SkillType/LabelTalentType" ).GetComponent<UILabel>().text = NLocalizer.get_single().get_info( 11113 + new_msg.data.strT );
		}
		else
		{
			m_root.transform.FindChild( "SkillType" ).gameObject.SetActive( false );
		}
		
		// Each skill entry i drives the child TeamRoot/Skill{i}. An id of zero or below hides that
		// row; otherwise the icon comes from the first entry of the static skill data for that id.
		// Rows beyond the list length keep their previous state.
		for ( int i=0; i<new_msg.data.skill.Count; i++ )
		{
			string _root = "TeamRoot/Skill" + i.ToString();
			if ( new_msg.data.skill[i].i > 0 )
			{
                m_root.transform.FindChild(_root).gameObject.SetActive(true);
                m_root.transform.FindChild(_root + "/Level").GetComponent<UILabel>().text = new_msg.data.skill[i].lv.ToString();
                m_root.transform.FindChild(_root + "/Icon").GetComponent<UISprite>().spriteName =
                    GameCore.MyExtensions.GetElement<int, List<CommonSkillData>>(NewStaticData.Instance.SkillDataList, new_msg.data.skill[i].i)[0].i[0].ToString();
			}
			else
			{
				m_root.transform.FindChild( _root ).gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// When the record differs from the shown one, set_info has already sent this same card request
	/// before the call below.
	/// </summary>
	private void refresh_box_info_del( UInt32 msgId, object msg )
	{
		NetworkFrame.MsgFriendInfo _card = msg as NetworkFrame.MsgFriendInfo;
		set_info( _card, true );
		refresh_card_info( m_wuid );
	}

	/// <summary>
	/// Asks for the given team's card list. get_layout_del handles the reply.
	/// </summary>
	public void refresh_card_info( long _wuid )
	{
		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "twuid", _wuid.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgGetFriCardsReq, nArg, get_layout_del, error_del );
	}

	/// <summary>
	/// Cards fill the slots in order here (card 0 goes to slot 0), unlike the reversed league
	/// layout. Slots from data.Count onward are hidden first.
	/// </summary>
	private void get_layout_del ( UInt32 msgId, object msg )
	{
		NetworkFrame.CardsList cardsList = ( NetworkFrame.CardsList )msg;
		for( int i=cardsList.data.Count; i<m_card_list.Count; i++ )
		{
			m_card_list[i].gameObject.SetActive( false );
		}
		for( int i=0; i<cardsList.data.Count; i++ )
		{
            m_card_list[i].SetUnit(cardsList.data[i]);
			m_card_list[i].gameObject.SetActive( true );
		}
        // Same 1-to-3 talent rule and skill-row handling as the league reply, keyed on type
        // instead of strT.
        if (cardsList.type > 0
            && cardsList.type < 4)
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(true);
            m_root.transform.FindChild("SkillType/TalentIcon").GetComponent<UISprite>().spriteName = "Temp_icon 0" + cardsList.type.ToString();
            m_root.transform.FindChild("SkillType/LabelTalentType").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(11113 + cardsList.type);
        }
        else
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(false);
        }
        
        for (int i = 0; i < cardsList.skill.Count; i++)
        {
            string _root = "TeamRoot/Skill" + i.ToString();
            if (cardsList.skill[i].i > 0)
            {
                m_root.transform.FindChild(_root).gameObject.SetActive(true);
                m_root.transform.FindChild(_root + "/Level").GetComponent<UILabel>().text = cardsList.skill[i].lv.ToString();
                m_root.transform.FindChild(_root + "/Icon").GetComponent<UISprite>().spriteName =
                    GameCore.MyExtensions.GetElement<int, List<CommonSkillData>>(NewStaticData.Instance.SkillDataList, cardsList.skill[i].i)[0].i[0].ToString();
            }
            else
            {
                m_root.transform.FindChild(_root).gameObject.SetActive(false);
            }
        }
	}

	private void logo_load_del( UnityEngine.Texture2D _tex )
	{
		// A null texture hides the head by disabling its widget rather than clearing the texture.
		if ( _tex == null )
		{
			m_head.enabled = false;
		}
		else
		{
			m_head.mainTexture = _tex;
		}
	}
	
	/// <summary>
	/// Challenges the shown friend. On success, fight_ok_del stores the replay, marks it as a
	/// friend replay on the training field and opens MatchReadyPage.
	/// </summary>
	public void fight()
	{
		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "twuid", m_wuid.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgFightFirReq, nArg, fight_ok_del, error_del );
	}
	
	private void fight_ok_del( UInt32 msgId, object msg )
	{
		NetworkFrame.MsgReplayInfo _ifm = (NetworkFrame.MsgReplayInfo)msg;
		GameCore.GameInfo.mReplayInfo = _ifm.replay;
		GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.FRIEND;
		GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.TRAIN;
		UIManager.UIHandler.Instance.ShowPage( "MatchReadyPage", null, true );
	}
	
	private void error_del( UInt32 msgId, object err )
	{
		UnityEngine.Debug.Log ( "xxxxxx" );
		// Shows the server's error text in a confirm-only dialog. err is read as an ErrMessage.
		UIManager.UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmOnly, null, ( err as ErrMessage ).msg );
	}
	
	/// <summary>
	/// Unfollows the shown friend. On success, the friend page reloads its data and returns to its
	/// root view.
	/// </summary>
	public void delete()
	{
		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "twuid", m_wuid.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgUnFollowReq, nArg, del_ok_del, error_del );
	}
	
	private void del_ok_del( UInt32 msgId, object msg )
	{
		FriendPageController.get_single().refresh_data();
		FriendPageController.get_single().enter_root();
	}

	public void set_value( float _g )
	{
		// _g is the slider fraction, and the product is truncated toward zero. For example, 0.37
		// of 10 tickets gives 3, shown as 3/10.
		m_num = (int)( _g * m_max_ticket );
		
		m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();
	}
	
	//show_gift
	public void show_gift( bool _show )
	{
		// The gift and team areas are never shown together.
		if ( _show == true )
		{
			m_gift_root.SetActive( true );
			m_team_root.SetActive( false );
		}
		else
		{
			m_gift_root.SetActive( false );
			m_team_root.SetActive( true );
		}
	}
	
	//msg
	public void speak( string _msg )
	{
		// Restarts the countdown, so a new message replaces the old one and gets the full two
		// seconds.
		m_msg_root.SetActive( true );
		m_msg_label.text = _msg;
		m_msg_tick = mc_msg_time;
	}
	
	//update
	public void update()
	{
		// Must be called every frame. The -1 sentinel keeps an idle box from counting.
		if ( m_msg_tick > 0.0f )
		{
			m_msg_tick -= UnityEngine.Time.deltaTime;
			if ( m_msg_tick <= 0.0f )
			{
				m_msg_tick = -1.0f;
				m_msg_root.SetActive( false );
			}
		}
	}
	
	public void analyse_b()
	{
		// Requests a comparison with the shown friend. compare_ok_del closes this box and opens
		// MatchAnalysePage with the data.
		NetworkFrame.NetworkArgument nArg = new NetworkFrame.NetworkArgument();
		nArg.AddParam ( "uid", GameInfo.mUserID.ToString() );
		nArg.AddParam ( "twuid", m_wuid.ToString() );
		NetworkHandler.Instance.Request( (uint)MsgId.MsgFriComparisonReq, nArg, compare_ok_del, error_del );

        
	}

	void compare_ok_del(uint msgId, object msg)
    {
        NetworkFrame.MsgFriendCompareInfo _data = msg as NetworkFrame.MsgFriendCompareInfo;
        switch_active(false);
        UIManager.UIHandler.Instance.ShowControl("MatchAnalysePage", (UnityEngine.GameObject control) =>
        {
            // m_raw_card is read only when the page control is ready, so it must still hold a
            // record then. The league and model paths never set it.
            control.GetComponent<MatchAnalyse>().setinfo(_data.data, m_raw_card.n );
        });
	}
}
