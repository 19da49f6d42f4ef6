using UnityEngine;

public class CgTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // CancelOnInput lets a touch end the movie early.
        Handheld.PlayFullScreenMovie("CG.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
