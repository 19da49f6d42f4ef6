/*
 * Shows an optional checkbox that spends baohu_stone from the player's bank. choose refuses a
 * selection the bank cannot cover and shows a dialog instead. set_cost stores a new price and
 * clears the choice. get_cost and take_cost report or deduct the price only while both the active
 * and chosen flags are set.
 */
using UnityEngine;

public class StarUpGuider : MonoBehaviour {
	private bool		m_active;
	private bool		m_choose;
	public UISprite		m_select_sprite;
	public UILabel		m_cost_label;
	public UILabel		m_info;
	private int 		m_cost;

	public void choose(bool _choose)
	{
		m_choose	= _choose;
		if (m_choose) {
			if (GameCore.GameInfo.Bank.baohu_stone >= m_cost) {
				m_select_sprite.spriteName = "Check 02";
			} else {
				// The choice is rolled back before the dialog opens, so the sprite keeps whatever
				// name it had.
				m_choose = false;
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000062));
			}
		}else{
			m_select_sprite.spriteName = "Check 01";
		}
		m_select_sprite.MakePixelPerfect ();
	}
	
	public void switch_choose()
	{
		choose (!m_choose);
	}

	public void switch_active(bool _active)
	{
		_active				= false;
		m_active			= _active;
		gameObject.SetActive (_active);
	}

	public void set_cost(int _cost, int _level)
	{
		m_cost				= _cost;
		m_cost_label.text	= _cost.ToString();
		// A new price always clears the selection, so an earlier choice is never carried over to a
		// different cost.
		choose (false);
	}

	public int get_cost()
	{
		if (m_active && m_choose) {
			return m_cost;
		} else {
			return 0;
		}
	}

	public void take_cost()
	{
		if (m_active && m_choose) {
			GameCore.GameInfo.Bank.baohu_stone -= m_cost;
		}
	}
}
