/*
 * Plays a timed sequence of UI animations for a fragment fusion effect, then notifies the caller.
 * Play stores the callback and starts the PlayEffect coroutine. The coroutine holds the WaitFlower
 * lock for the whole sequence and starts the animations one after another with fixed delays.
 * Midway it shakes the card sprite and shows the card object, and at the end it hides the card
 * again, releases the lock and invokes the callback.
 */
using UnityEngine;
using System.Collections;

public class FlagmentFxController1 : MonoBehaviour 
{
	public delegate void FlagmentDelegate();

	public	GameObject card;
	public	UIAnimation fx_mask;
	public	UIAnimation fx_inner;
	public	UIAnimation fx_outer;
	public	UIAnimation fx_card;
	public	UIAnimation fx_conner;
	public	UIAnimation fx_front;
	public	UIAnimation fx_outer_1;
	public	UIAnimation fx_conner_1;
	
	private FlagmentDelegate del;
	
	public bool Completed 
	{
		get
		{
			// Besides checking that every reference is assigned, a passing check hides the card,
			// so it stays off until the effect reveals it.
			bool completed = (card&&fx_mask&&fx_inner&&fx_outer&&fx_card&&fx_conner&&fx_front&&fx_outer_1&&fx_conner_1);
			if(completed)
			{
				card.SetActive(false);
			}			
			return completed;
		}
	}
	
	public void Play(FlagmentDelegate d)
	{
		del = d;
		StartCoroutine(PlayEffect());
	}
	
	private IEnumerator PlayEffect()
	{
		WaitFlower.get_single().begin_lock();
		fx_mask.Play();
		yield return new WaitForSeconds(0.5f);
		fx_inner.Play();
		yield return new WaitForSeconds(1.0f/3);
		fx_outer.Play();
		yield return new WaitForSeconds(0.41666666f);
		Hashtable args = new Hashtable();
		args.Add("amount",4 * Vector3.one);
		args.Add("time",1.8f);
		args.Add("islocal",true);
		iTween.ShakePosition(fx_card.sprite.gameObject,args);
		fx_card.Play();
		yield return new WaitForSeconds(1.25f);
		// The shake moved the sprite in local space, so its position is reset to the origin before
		// the card is shown on top.
		fx_card.sprite.transform.localPosition = Vector3.zero;
		card.SetActive(true);
		fx_outer_1.Play();
		yield return new WaitForSeconds(0.41666666f);
		fx_conner.Play();
		fx_front.Play();
		yield return new WaitForSeconds(0.41666666f);
		fx_conner_1.Play();
		yield return new WaitForSeconds(1.25f);
		card.SetActive(false);
		WaitFlower.get_single().end_lock();
		if(del != null)
		{
			del();
		}
	}
}
