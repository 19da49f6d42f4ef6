/*
 * Fills one legend row from a LegendInfo. When locked, it shows the second background and
 * deactivates the collider object; when unlocked, it shows the first background and activates it.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class PlayerResourceUnitController : MonoBehaviour {
  public UILabel leftLabel;
  public UILabel rightLabel;
  public UISprite BG;

  private bool lockState = false;

  public GameObject collider;

	// Use this for initialization
	void Start () {
	
	}
  
	// Update is called once per frame
	void Update () {
	
	}

  public void SetInfo(LegendInfo info, bool isLock)
  {
    lockState = isLock;

    // Only the last four digits of the id are shown; for example, _id 30042 displays 42 after the
    // localized prefix.
    leftLabel.text = NLocalizer.get_single().get_info(9030031) + " " + info._id%10000;
    
    rightLabel.text = info.n;
    if (false == lockState) {
      BG.spriteName = "COMMON_Chapater_01";
      collider.SetActive(true);
    } else {
      BG.spriteName = "COMMON_Chapater_02";
      collider.SetActive(false);
    }
  }
}
