using UnityEngine;

/// <summary>
/// Background music and sound effects. There is no sound device, so it only keeps the state the
/// game asks for: which music plays on which channel, and whether music and effects are on.
/// </summary>
public class SoundMgr
{
    private static SoundMgr mSingle;

    public static SoundMgr get_single()
    {
        if (mSingle == null)
        {
            mSingle = new SoundMgr();
        }
        return mSingle;
    }

    private const int ChannelCount = 3;

    private bool mBgmOn;
    private bool mSeOn;
    private BgmType[] mBgm = new BgmType[ChannelCount];
    private bool[] mBgmPlaying = new bool[ChannelCount];
    private SeType mLastSe;
    private bool mSePlaying;

    private SoundMgr()
    {
        // The settings page saves one switch, "music", for both music and effects.
        mBgmOn = PlayerPrefs.GetInt("music", 1) == 1;
        mSeOn = mBgmOn;
    }

    public bool bgm_on
    {
        get { return mBgmOn; }
    }

    public bool se_on
    {
        get { return mSeOn; }
    }

    /// <summary>
    /// Plays the music on a channel (1 = main, 2 = second layer), replacing what played there.
    /// </summary>
    public void play_bgm(BgmType type, float channel)
    {
        int ch = Channel(channel);
        mBgm[ch] = type;
        mBgmPlaying[ch] = true;
    }

    public void stop_bgm(float channel)
    {
        mBgmPlaying[Channel(channel)] = false;
    }

    public bool is_bgm_playing(float channel)
    {
        int ch = Channel(channel);
        return mBgmOn && mBgmPlaying[ch];
    }

    public void play_se(SeType type)
    {
        play_se(type, 0f);
    }

    /// <summary>
    /// Plays an effect after delay seconds.
    /// </summary>
    public void play_se(SeType type, float delay)
    {
        if (!mSeOn)
        {
            return;
        }
        mLastSe = type;
        mSePlaying = true;
    }

    public void stop_se()
    {
        mSePlaying = false;
    }

    public void switch_bgm(bool on)
    {
        mBgmOn = on;
    }

    public void switch_se(bool on)
    {
        mSeOn = on;
        if (!on)
        {
            mSePlaying = false;
        }
    }

    private static int Channel(float channel)
    {
        int ch = Mathf.RoundToInt(channel);
        if (ch < 0 || ch >= ChannelCount)
        {
            ch = 0;
        }
        return ch;
    }
}
