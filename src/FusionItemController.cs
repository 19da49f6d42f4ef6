/*
 * Fills one card row from static player data looked up by id. It sets the optional event text,
 * name, quality frame, score, visible stars and a "/"-joined position list. The portrait and team
 * logo load asynchronously through two callbacks. The card data is kept so that OnDetail can open
 * the card info control with it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using ResourceLoad;
using NetworkFrame;

public class FusionItemController : MonoBehaviour
{
	public UISprite QualitySprite;
	public UILabel NameLabel;
	public UILabel ScoreLabel;
	public GameObject StarRootGo;
	public UILabel PositionLabel;
	public UISprite PortraitSprite;
	public UISprite TeamLogoSprite;
	public GameObject EventGo;
	public UILabel EventLabel;

	private CommonCardData data;
	private List<UISprite> m_star_list;
	public void SetInfo (int id, string des)
	{
		// The event panel is hidden when the description is null or empty.
		if (string.IsNullOrEmpty(des))
		{
			EventGo.SetActive(false);
		}else
		{
			EventGo.SetActive(true);
			EventLabel.text = des;
		}
		data = NewStaticData.Instance.PlayerDataList.GetElement (id);
		NameLabel.text = data.n;
		QualitySprite.spriteName = GameInfo.GetPlayerListQuality (data.q);
		
		ScoreLabel.text = data.sc.ToString();

		// Looks up children "Star1" to "Star10" once, then reuses them on later calls.
		if (m_star_list == null){
			m_star_list = new List<UISprite>();
			for (int i = 1; i <= 10; i ++){
				
				m_star_list.Add(StarRootGo.transform.FindChild("Star" + i).GetComponent<UISprite>());				
			}
		}
		
		// The first `star_num` stars are shown and the rest hidden; for 3, indices 0–2 are on and
		// 3–9 are off. This relies on `star_num` being at most 10.
		int star_num = GameInfo.get_card_max_star(data, 0);

		for (int i = 0; i < star_num; i ++){
			m_star_list[i].enabled = true;			
		}
		
		for (int i = star_num; i < 10; i ++){
			
			m_star_list[i].enabled = false;			
		}

		// The first position is always used, and later ones are appended only when positive.
		// Example: c = [2, 0, 5] gives "name(2)/name(5)". An empty list leaves the label's
		// previous text in place.
		if (data.c.Count > 0)
		{
			PositionLabel.text = GameInfo.GetLayoutName(data.c[0]);
		}
		for (int i=1;i<data.c.Count;i++)
		{
			if (data.c[i]>0)
			{
				PositionLabel.text+="/"+GameInfo.GetLayoutName(data.c[i]);
			}
		}
		SpriteHandler.Instance.LoadIcon (data._id.ToString(), spirit_load_del);

		SpriteHandler.Instance.LoadIcon (data.t.ToString(), logo_load);
	}
	private void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
	{
		TeamLogoSprite.enabled = true;
		TeamLogoSprite.atlas = _atals;
		TeamLogoSprite.spriteName = _logo.name;
		TeamLogoSprite.MakePixelPerfect();
	}
	
	private void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
	{
		PortraitSprite.enabled = true;
		PortraitSprite.atlas = _atlas;
		PortraitSprite.spriteName = _us.name;
		PortraitSprite.MakePixelPerfect();

	}

	/// <summary>
	/// The key is ignored. SetInfo must have run first, because the stored card data is what gets
	/// shown.
	/// </summary>
	private void OnDetail(int key)
	{
		UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control) {control.GetComponent<CardInfoController>().SetInfo(data,UIManager.ControlStyle.CS_SCAN);});
	}
}
