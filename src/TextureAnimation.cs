/*
 * Plays a frame-by-frame animation on a UISprite by swapping its sprite name to a prefix plus a
 * zero-padded frame number. Setting Active to true loads an atlas prefab through ResourceHandler,
 * and the callback assigns the atlas and shows the first frame. Update then shares one time
 * counter across three phases: an optional start delay, an optional idle gap between loops, and
 * frame stepping forward or in reverse. A one-shot timed callback and an end-of-play callback hook
 * into the stepping phase.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour {

	//每一帧的时间
	public float frameIntervalTime = 0.05f;
	//开始播放前的延迟时间
	public float delayTime = 0;
	//空闲时间
	public float idleTime = 0;
	//UISprite的格式
	public int formatIndex = 2;
	public bool isActive = false;
	//是否反向
	public bool isReverse = false;
	//开始帧的Index
	public int beginIndex;
	//结束帧的Index
	public int endIndex;
	//是否循环播放
	public bool isLoop = false;
	
	//内部时间计数
	private float time = 0;
	//当前帧的下标
	private int curIndex = 0;
	//动画的前缀
	public string atlasPreName;
	//sprite的前缀
	public string spritePreName;
	//加载的路径名
	private string pathName;
	
	private int renderIndex = 0;
	//时间完成时候的回调函数
	public delegate void AnimEnd(string msg);
	private AnimEnd endCallback = null;
	
	private bool isIdle = false;
	private bool isDelay = false;
	//调用时间完成时候的回调函数的时间
	private float delTime = 0;
	private float delCallbackTime = 0;
	private AnimEnd delCallback = null;
	
	public UISprite sprite = null;
	public bool isStopEnd = false;
	public Vector3 fixScale = Vector3.one;
	
	void Awake()
	{
		// The path is built once here, so a later change to atlasPreName does not change what
		// Active loads.
		pathName = "Prefabs/Atlas/Effects/" + atlasPreName;
		Reset();
	}

	void Start () {
	}

	//重置动画状态
	public void Reset()
	{
		time = 0;
		delTime = 0;
		delCallbackTime = 0;
		curIndex = beginIndex;
		// Reset clears both callbacks, so SetDel and SetInternalDel must be called after any
		// Reset.
		endCallback = null;
		delCallback = null;
		isIdle = false;
		if (delayTime > 0) {
			isDelay = true;
		} else {
			isDelay = false;
		}
		// Reset dereferences sprite, so sprite must already be assigned when Awake runs.
		sprite.enabled = false;
	}

	//根据是否激活来加载对应的动画
	public bool Active
	{
		get { return isActive;}
		set {
			// In fast mode the setter returns at once: isActive keeps its old value and nothing is
			// loaded or hidden.
			if (GameCore.GameInfo.fast_mode == true) {
				return;
			}
			if(value)
			{
				ResourceLoad.ResourceHandler.Instance.LoadRes(pathName,delegate(Object prefab) {
					
					if (prefab != null) {
						if (sprite == null) {
							sprite = gameObject.GetComponent<UISprite>();
						}
						if (sprite != null) {
							sprite.atlas = (prefab as GameObject).GetComponent<UIAtlas>();
						}
						//如果采用反序的播放的话，那么就是从结尾展现开始
						if(isReverse)
						{
							curIndex = endIndex;
							RenderIndex = endIndex;
						}
						else
						{
							curIndex = beginIndex;
							RenderIndex = beginIndex;
						}
						//控制是否可见
						sprite.enabled = value;

						// isActive becomes true only inside the load callback, so Update does
						// nothing until the atlas arrives.
						isActive = value;
						//设置延迟或者等待的时候动画是不可见的
						if (isIdle||isDelay) {
							sprite.enabled = false;
						}
					}
					else
					{
						//当获取不到对应的资源的时候，说明是不合法资源，那么就只有关闭掉
						sprite.enabled = false;
					}	
				});
			}
			else
			{
				if (sprite == null) {
					sprite = gameObject.GetComponent<UISprite>();
				}
				if (sprite != null) {
					sprite.enabled = value;
				}
				isActive = value;
			}
		}
	}

	//重新开启动画
	public void Reopen()
	{
		curIndex = beginIndex;
		RenderIndex = beginIndex;
		sprite.enabled = true;
		isActive = true;
	}
	
	//当播放动画结束之后的回调函数
	public void SetDel(AnimEnd cb)
	{
		endCallback = cb;
	}
	
	//在指定时间调用的内部回调函数
	public void SetInternalDel(float delay, AnimEnd cb)
	{
		delCallbackTime = delay;
		delCallback = cb;
	}
	
	int RenderIndex
	{
		get { return renderIndex;}
		set {
			// The sprite name is rewritten only when the index changes; renderIndex starts at 0.
			if(value != renderIndex)
			{
				renderIndex = value;

				if (formatIndex > 0) {
					//更新sprite的名字
					sprite.spriteName = spritePreName + (renderIndex).ToString().PadLeft(formatIndex,'0');
				}
				sprite.MakePixelPerfect();
				
				//特殊处理,当预设制作的固定缩放大小
				if (fixScale != Vector3.one) {
					// This multiplies the current scale on every frame change, so with fixScale
					// (2,2,1) the x and y scale doubles at each new frame.
					gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * fixScale.x,
					                                              gameObject.transform.localScale.y * fixScale.y,
					                                              gameObject.transform.localScale.z * fixScale.z);
				}
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
		//当开启的时候，对应的动画才会开始
		if(isActive)
		{
			//计数器
			time += Time.deltaTime;
			// The delay counts from activation, and time is reset afterwards so the first frame
			// gets its full interval.
			if (isDelay)
			{
				//是否到达当前的延迟时间
				if (time > delayTime)
				{
					isDelay = false;
					//重置计数器
					time = 0;
					//显示该动画
					sprite.enabled = true;
				}
			}
			else if (isIdle)
			{
				//是否到达当前的循环空闲时间
				if (time > idleTime)
				{
					//空闲时间的结束
					isIdle = false;
					//重置计数器
					time = 0;
					//显示该动画
					sprite.enabled = true;
				}
			}
			else
			{
				// delTime advances only while frames are playing, not during delay or idle.
				delTime += Time.deltaTime;
				// This fires only on the update where delTime crosses delCallbackTime; with 0.3
				// and steps of 0.1 that is the step from about 0.2 to 0.3.
				if (delTime >= delCallbackTime && delTime - Time.deltaTime < delCallbackTime)
				{
					if (delCallback != null)
					{
						delCallback(string.Empty);
					}
				}

				//显示该动画
				sprite.enabled = true;
				//是否到达当前帧的时间
				if(time >= frameIntervalTime)
				{
					//重置时间
					time = 0;
					
					//反向播放
					if(isReverse)
					{
						curIndex--;
						if(curIndex < beginIndex)
						{
							if(isLoop)
							{
								// Resetting delTime lets the internal callback fire again on each
								// loop.
								delTime = 0;
								curIndex  = endIndex;
								if (idleTime > 0)
								{
									//每个一段时间播放一次
									isIdle = true;
									sprite.enabled = false;
								}
							}
							else
							{
								curIndex = beginIndex;
								//播放完成回调函数
								if (endCallback != null) {
									endCallback(string.Empty);
								}
								// With isStopEnd the sprite stays visible on its last frame;
								// otherwise the Active setter hides it.
								if (isStopEnd) {
									isActive = false;
								} else {
									Active = false;
								}
							}
						}
					}
					else
					{
						curIndex++;
						//正向播放，到达终止帧的时候
						if(curIndex > endIndex)
						{
							if(isLoop)
							{
								delTime = 0;
								curIndex = beginIndex;
								if (idleTime > 0)
								{
									//每个一段时间播放一次
									isIdle = true;
									sprite.enabled = false;
								}
							}
							else
							{
								curIndex = endIndex;
								//播放完成回调函数
								if (endCallback != null) {
									endCallback(string.Empty);
								}
								if (isStopEnd) {
									isActive = false;
								} else {
									Active = false;
								}
							}
						}
					}
					RenderIndex = curIndex;
				}
			}
		}
	}
}
