/*
 * Activates the panel and shows a quantity with its total cost; Completed checks the three labels
 * are assigned.
 */
using UnityEngine;

public class MarketViewBuyController : MonoBehaviour {
	
	 public bool Completed{
		get{return num && input && total;}
	}
	public UILabel num;
	public UILabel total;
	public UILabel input;
	public void Show(int number, int price){
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		// num's text comes from the localizer element keyed by num.ID, filled with number.
		NLocalizeElement x = NLocalizer.get_single().get_element(num.ID);
		x.SetText(num, number);
		input.text = "x "+number;
		// Computed in int: 3 at price 50 gives "150".
		total.text = (number*price)+"";
	}
	
}
