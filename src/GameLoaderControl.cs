/*
 * Drives the loading screen. Update animates a cycling dot suffix, rotates a random tip and sets
 * the status label from the current loader state. UpdateState and UpdateStateResLoadEx push new
 * state, progress and file sizes from outside, and the next Update shows them.
 */
using System;
using GameCore;
using UnityEngine;

public class GameLoaderControl : MonoBehaviour
{
    /// <summary>
    /// Dot suffix rebuilt each 0.3 s tick and added to the status text.
    /// </summary>
    private string m_point_str = string.Empty;

    public UILabel Version;
    private MainMgr.State m_state;

    public UILabel load_tiper;

    public UILabel tiper;

    public UISprite bar_back;

    public UISprite bar;

    /// <summary>
    /// Seconds left before the tip changes, set to 0.3 s per character of the tip.
    /// </summary>
    private float m_tip_tick = 2f;

    private const float mc_font_time = 0.3f;
    private int m_point_wait_index;
    private const float mc_point_wait_time = 0.3f;
    private float m_point_wait_tick;

    private float m_progress;

    private int m_file_size_loaded;
    private int m_total_file_size;

    void Start()
    {

        // Random.Range with integers excludes the upper bound, so the tip key is one of 61
        // consecutive keys from 52000.
        tiper.text = NLocalizer.get_single().get_info(52000 + UnityEngine.Random.Range(0, 61));
        m_tip_tick = tiper.text.Length * 0.3f;
    }

    private void Update()
    {
        this.m_point_wait_tick += UnityEngine.Time.deltaTime;
        if (this.m_point_wait_tick >= 0.3f)
        {
            this.m_point_wait_tick = 0f;
            this.m_point_wait_index++;
            this.m_point_str = string.Empty;
            // The suffix grows ".", "..", "...", "...." across ticks. After the fourth dot the
            // index is reset to 0, so the next tick starts again at one dot.
            for (int i = 0; i < this.m_point_wait_index; i++)
            {
                this.m_point_str += ".";
            }
            if (this.m_point_wait_index > 3)
            {
                this.m_point_wait_index = 0;
            }
        }
        if (this.m_tip_tick > 0f)
        {
            this.m_tip_tick -= UnityEngine.Time.deltaTime;
            if (this.m_tip_tick <= 0f)
            {
                int tipIndex = UnityEngine.Random.Range(0, 61);
                // Some drawn indices are moved to the next or previous index before the lookup, so
                // those exact keys are never shown from here.
                switch (tipIndex)
                {
                    case 47:
                    case 50:
                    case 52:
                    case 14:
                    case 17:
                    case 19:
                    case 60:
                        tipIndex += 1;
                        break;
                    case 46:
                    case 16:
                    case 59:
                        tipIndex -= 1;
                        break;
                    default:
                        break;
                }
                this.tiper.text = NLocalizer.get_single().get_info(52000 + tipIndex);
                // A 20-character tip stays on screen for 20 × 0.3 = 6 seconds.
                this.m_tip_tick = ((float)this.tiper.text.Length) * 0.3f;
            }
        }
        switch (this.m_state)
        {
            case MainMgr.State.M_LOGIN:
                this.load_tiper.text = NLocalizer.get_single().get_info(51021) + this.m_point_str;
                break;
            case MainMgr.State.RES_LOADING:
                this.load_tiper.text = NLocalizer.get_single().get_info(51019) + this.m_point_str;
                break;

            case MainMgr.State.USER_DATA_LOADING:
                this.load_tiper.text = NLocalizer.get_single().get_info(51020) + this.m_point_str;
                break;

            case MainMgr.State.RES_DATA_LOADING:
                // The format string receives the loaded size, total size and dots as arguments 0,
                // 1 and 2.
                this.load_tiper.text = string.Format(NLocalizer.get_single().get_info(9010092),
                  m_file_size_loaded, m_total_file_size, m_point_str);
                break;

            default:
                // With no specific state, full progress shows the same text as user data loading;
                // anything less shows the resource loading text.
                if (this.m_progress == 1)
                {
                    this.load_tiper.text = NLocalizer.get_single().get_info(51020) + this.m_point_str;
                }
                else
                {
                    this.load_tiper.text = NLocalizer.get_single().get_info(51019) + this.m_point_str;
                }
                break;
        }
         
    }

	public void UpdateState(MainMgr.State state, float progress)
	{
		this.m_state = state;
        this.m_progress = progress;
		// progress also goes straight to the bar fill, so callers should pass a value from 0 to 1.
		this.bar.fillAmount = progress;
        this.Version.text = string.Concat(33, ".", GameCore.Config.currentResVersion, ".", GameCore.Config.currentServerResVersion);
	}
    /// <summary>
    /// Only stores the sizes; they are shown while the state is RES_DATA_LOADING.
    /// </summary>
    public void UpdateStateResLoadEx(int fileSizeLoaded, int totalFileSize)
    {
        m_file_size_loaded = fileSizeLoaded;
        m_total_file_size = totalFileSize;
    }

    /// <summary>
    /// The version label is blank until the next UpdateState writes it again.
    /// </summary>
    void OnDisable() {
        Version.text = string.Empty;
    }

}
