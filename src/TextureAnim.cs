/*
 * Declares a MonoBehaviour that holds only private fields for sprite frame-animation state:
 * timing, frame indexes, looping, the sprite name prefix and the target sprite.
 */
using UnityEngine;

public class TextureAnim : MonoBehaviour 
{
	private float mTime = 0;
	private bool mActive = false;
	private float mFrameTime;
	private bool mReverse = false;

	private int mCurIndex = 0;
	private int mRenderIndex = 0;
	private int mBeginIndex = 0;
	private int mEndIndex = 0;
	private bool mLoop = false;
	private string mSpritePreName;
	private UISprite mSprite;
	private bool isLoaded = false;
}
