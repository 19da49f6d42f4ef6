/*
 * Shows a tip and a price, optionally playing a scale pulse when the price changes.
 */
using UnityEngine;
using GameCore;

public class PriceUnitController : MonoBehaviour {
  public UILabel Tip;

  public UILabel PriceValue;

  public TweenScale tween;

  /// <summary>
  /// Starting at -1 makes the first non-negative price count as a change.
  /// </summary>
  private int mPrice = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void SetInfo(string tip, int price, bool _effect = true)
  {
    // A null tip leaves the current tip text unchanged, which the price-only overload relies on.
    if (tip != null) {
      this.Tip.text = tip;
    }

    // An unchanged price does nothing. With the effect on, the tween plays forward and 0.2 s later
    // plays back and writes mPrice, which has already been set to the newest price by then.
    if (mPrice != price) {
      if (_effect) {
        tween.Play(true);
        Single<TimerMgr>.Instance.Wait(0.2f, delegate() {
          tween.Play(false);
          PriceValue.text = mPrice.ToString();
        });
      } else {
        PriceValue.text = price.ToString();
      }
      mPrice = price;
    }
  }

  public void SetInfo(int price, bool _effect = true)
  {
    SetInfo(null, price, _effect);
  }
}
