/*
 * Shows a logo texture loaded by name and remembers that name for GetInfo.
 */
using UnityEngine;

public class LogoUnitController : MonoBehaviour {

	public UITexture logo;
	
	private string mLogoName;
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void SetInfo(string logoName)
	{
		mLogoName = logoName;
		// The name is stored at once, so GetInfo returns it even before the texture callback runs;
		// MakePixelPerfect then sizes the widget to the loaded texture.
		ResourceLoad.TextureHandler.Instance.LoadLogo(logoName, delegate(Texture2D tex)
		{
			logo.mainTexture = tex;
			logo.MakePixelPerfect();
		}
		);
	}
	
	public string GetInfo()
	{
		return mLogoName;
	}
	
}
