/*
 * Shows or hides a button and a top collider. A click flips the collider; Show restores the last
 * flipped state, and Hide switches both off.
 */
using UnityEngine;

public class PlatformBarCollider : MonoBehaviour {
    public GameObject topCollider;
	public GameObject Btn;
    bool tag = false;

    public void Show()
    {
        topCollider.SetActive(tag);
        Btn.SetActive(true);
    }

    public void Hide()
    {
        topCollider.SetActive(false);
        Btn.SetActive(false);
    }

	void OnClick ()
	{
		tag = !tag;
		topCollider.SetActive(tag);
	}
}
