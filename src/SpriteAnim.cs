using UnityEngine;

/// <summary>
/// Frame animation on this object's UISprite: sprites named prefix + frame number (padded to
/// formatIndex digits) from an effect atlas, played from the begin to the end frame. Setting Active
/// loads the atlas and starts from the first frame. A play that does not loop calls the finish
/// callback with the sprite prefix and deactivates itself.
/// </summary>
public class SpriteAnim : MonoBehaviour
{
    public delegate void AnimFinish(string _name);

    public string mAtlasName;
    public string mSpritePreName;
    public int mBeginIndex = 1;
    public int mEndIndex = 1;
    public bool mLoop = true;
    public int mFrameRate = 20;
    public int mFormatIndex = 2;

    private bool mActive = false;
    private float mTime = 0f;
    private int mCurIndex = 0;
    private UISprite mSprite;
    private AnimFinish mFinish;
    private int mLoadToken = 0;

    public void SetInfo(string _atlas, string _pre_name, int _begin, int _end)
    {
        SetInfo(_atlas, _pre_name, _begin, _end, true, 20, 2, null);
    }

    public void SetInfo(string _atlas, string _pre_name, int _begin, int _end, bool _loop)
    {
        SetInfo(_atlas, _pre_name, _begin, _end, _loop, 20, 2, null);
    }

    public void SetInfo(string _atlas, string _pre_name, int _begin, int _end, bool _loop, int _frame_rate)
    {
        SetInfo(_atlas, _pre_name, _begin, _end, _loop, _frame_rate, 2, null);
    }

    public void SetInfo(string _atlas, string _pre_name, int _begin, int _end, bool _loop, int _frame_rate, int _format_index)
    {
        SetInfo(_atlas, _pre_name, _begin, _end, _loop, _frame_rate, _format_index, null);
    }

    /// <summary>
    /// _frame_rate is in frames a second (0 or less: 20). A _format_index of 0 keeps the sprite's
    /// own name and only shows it.
    /// </summary>
    public void SetInfo(string _atlas, string _pre_name, int _begin, int _end, bool _loop, int _frame_rate, int _format_index, AnimFinish _finish)
    {
        mAtlasName = _atlas;
        mSpritePreName = _pre_name;
        mBeginIndex = _begin;
        mEndIndex = _end;
        mLoop = _loop;
        mFrameRate = _frame_rate > 0 ? _frame_rate : 20;
        mFormatIndex = _format_index;
        mFinish = _finish;
    }

    public bool Active
    {
        get { return mActive; }
        set
        {
            mActive = value;
            mLoadToken++;
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            if (!value)
            {
                if (mSprite != null)
                {
                    mSprite.enabled = false;
                }
                return;
            }

            mTime = 0f;
            mCurIndex = mBeginIndex;
            if (string.IsNullOrEmpty(mAtlasName))
            {
                show_frame();
                return;
            }
            int token = mLoadToken;
            ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/Atlas/Effects/" + mAtlasName, delegate(Object prefab)
            {
                // A later Active set replaces this load.
                if (token != mLoadToken || !mActive || this == null)
                {
                    return;
                }
                if (mSprite != null && prefab != null)
                {
                    UIAtlas atlas = (prefab as GameObject).GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        mSprite.atlas = atlas;
                    }
                }
                show_frame();
            });
        }
    }

    void Update()
    {
        if (!mActive)
        {
            return;
        }
        mTime += Time.deltaTime;
        float frameTime = 1f / mFrameRate;
        while (mActive && mTime >= frameTime)
        {
            mTime -= frameTime;
            if (mCurIndex < mEndIndex)
            {
                mCurIndex++;
                show_frame();
            }
            else if (mLoop)
            {
                mCurIndex = mBeginIndex;
                show_frame();
            }
            else
            {
                Active = false;
                if (mFinish != null)
                {
                    mFinish(mSpritePreName);
                }
            }
        }
    }

    void show_frame()
    {
        if (mSprite == null)
        {
            return;
        }
        mSprite.enabled = true;
        if (mFormatIndex > 0)
        {
            mSprite.spriteName = mSpritePreName + mCurIndex.ToString().PadLeft(mFormatIndex, '0');
        }
    }
}
