/*
 * Card-draw page that flips cards and counts down the remaining draw chances. Show turns every
 * card face down and enables the colliders only while chances remain. OnSelectCard spends a chance
 * and starts Rotate, which flips the cards, swaps their sprites and then calls Show again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginDrawPageController : MonoBehaviour 
{
	public UILabel description;
	public float animationTime;
	public GameObject[] carObjs;
	public BoxCollider[] cardCols;
	public UIButton[] cardBtns;
	public UISprite[] cardSprs;
	
	private DrawCard data;
	
	private void Awake()
	{
		// A missing label or any empty array fails here at setup instead of later in Show.
		if (description == null
		   || carObjs.Length == 0
		   || cardCols.Length == 0
		   || cardBtns.Length == 0
		   || cardSprs.Length == 0)
		{
			throw new System.Exception("the LoginDrawPageController are not completed");
		}
	}

	private void OnEnable()
	{
		Show();
	}
	
	public void Show()
	{	
		foreach (GameObject obj in carObjs)
		{
			obj.transform.localScale = Vector3.one;
		}
		
		foreach (BoxCollider col in cardCols)
		{
			col.enabled = false;
		}

		foreach (UIButton btn in cardBtns)
		{
			btn.OnHover(false);
		}
		
		foreach (UISprite spr in cardSprs)
		{
			UIAtlas.Sprite atlas = spr.atlas.GetSprite("icon background");
			spr.SetAtlasSprite(atlas);
			spr.MakePixelPerfect();
		}
		
		// The default data is created only once, so chances carry over when the page is disabled
		// and enabled again. Two selections bring hasChance to 0, after which every collider stays
		// disabled.
		if (data == null)
		{
			data			= new DrawCard();
			data.items.Add(0);
			data.items.Add(1);
			data.items.Add(2);
			data.items.Add(3);
			data.items.Add(4);
			data.hasChance	= 2;
		}

		bool haveChance = data.hasChance > 0;
		foreach (BoxCollider col in cardCols)
		{
			col.enabled = haveChance;
		}

		if (haveChance)
		{
			description.text = "you have " + data.hasChance + " chances";
		}
		else
		{
			description.text = "you have no chance any more";
		}
	}
	
	public void OnSelectCard(int key)
	{
		data.hasChance--;
		StartCoroutine(Rotate());
	}
	
	private IEnumerator Rotate()
	{
		foreach (GameObject obj in carObjs)
		{
			iTween.ScaleTo(obj, new Vector3(-1, 1, 1), animationTime);
		}
		
		foreach (BoxCollider col in cardCols)
		{
			col.enabled = false;
		}
		
		foreach (UIButton btn in cardBtns)
		{
			btn.OnHover(false);
		}
		
		// With an animationTime of 1, the sprites switch to "icon empty" at 0.5 s, halfway through
		// the flip. Show then resets scale and sprites at 1.5 s, after the tween has ended.
		yield return new WaitForSeconds(animationTime / 2);
		
		foreach (UISprite spr in cardSprs)
		{
			UIAtlas.Sprite atlas = spr.atlas.GetSprite("icon empty");
			spr.SetAtlasSprite(atlas);
			spr.MakePixelPerfect();
		}

		yield return new WaitForSeconds(animationTime);
		Show();
	}
	
	public class DrawCard
	{
		public int	hasChance;
		public List<int> items = new List<int>();
	}
}
