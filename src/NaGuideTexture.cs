/*
 * Shows a queue of tutorial images one at a time on a panel, each waiting for a tap. Push queues
 * names, and Play, after a 0.5-second wait, stores a completion callback and starts the queue. For
 * each name, a main texture and an "_A" mask are loaded, and the fade-in begins only once both
 * have arrived. The panel fades in, enables its collider for OnTap, fades out on tap, then moves
 * to the next name; an empty queue hides the panel and runs the callback.
 */
using GameCore;
using ResourceLoad;
using System.Collections.Generic;
using UnityEngine;

public class NaGuideTexture : IgnoreTimeScale
{
    public UIPanel m_panel = null;
    public UISprite m_bg = null;
    public UITexture m_front = null;
    public Collider m_collider=null;

    /// <summary>
    /// IN and OUT are timed fades, TEXTURE waits for a tap, NEXT is set while the next image is
    /// chosen, and IDLE means nothing is showing.
    /// </summary>
    private enum GuideTextureState
    {
        IN,
        TEXTURE,
        NEXT,
        OUT,
        IDLE,
    }

    private const float c_fade_in_time = 0.5f;
    private const float c_fade_out_time = 0.5f;

    private float m_time_elapsed = 0.0f;
    /// <summary>
    /// When true, fades use the real-time delta from the base class instead of Time.deltaTime.
    /// </summary>
    private bool ignoreTimeScale;

    private GuideTextureState m_state = GuideTextureState.IDLE;
    private Queue<string> m_texture_que = new Queue<string>();
    private string m_texture_name = string.Empty;
    private GuideTabFinishDel m_finish_del = null;

    private static NaGuideTexture instance = null;
    /// <summary>
    /// Caches the first NaGuideTexture found in the scene and logs an error if none exists.
    /// </summary>
    public static NaGuideTexture get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(NaGuideTexture)) as NaGuideTexture;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a NaGuider in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {

    }

    //call from out
    public void InitRes()
    {
        // Resets the queue and state and leaves the panel active but fully transparent with no
        // textures, with taps disabled.
        m_texture_que.Clear();
        m_state = GuideTextureState.IDLE;
        m_time_elapsed = 0.0f;

        m_texture_name = string.Empty;
        m_panel.gameObject.SetActive(true);
        m_panel.alpha = 0.0f;
        m_front.mainTexture = null;
        m_front.maskTexture = null;

        DisableCollider();
    }
    //call from out
    public void ReleaseRes()
    {

    }

    /// <summary>
    /// Advances only the IN and OUT fades; other states wait for a tap or a texture load.
    /// </summary>
    void Update()
    {
        if (m_state == GuideTextureState.IN)
        {
            float dt = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
            m_time_elapsed += dt;

            m_panel.alpha = Mathf.Lerp(0.0f, 1.0f, m_time_elapsed / c_fade_in_time);
            if (m_time_elapsed >= c_fade_in_time)
            {
                m_state = GuideTextureState.TEXTURE;
                EnableCollider();
            }
        }
        else if (m_state == GuideTextureState.OUT)
        {
            float dt = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
            m_time_elapsed += dt;

            m_panel.alpha = Mathf.Lerp(1.0f, 0.0f, m_time_elapsed / c_fade_out_time);
            if (m_time_elapsed >= c_fade_out_time)
            {
                DisableCollider();
                m_state = GuideTextureState.NEXT;
                Continue();
            }
        }
    }

    /// <summary>
    /// Taps count only while an image is fully shown; the collider is disabled at once so a second
    /// tap is not registered.
    /// </summary>
    public void OnTap()
    {
        if (m_state != GuideTextureState.TEXTURE)
            return;

        DisableCollider();
        m_time_elapsed = 0.0f;
        m_state = GuideTextureState.OUT;
    }

    public void Push(string texture)
    {
        m_texture_que.Enqueue(texture);
    }

    /// <summary>
    /// The callback is stored only when the wait ends, replacing any earlier one.
    /// </summary>
    public void Play(GuideTabFinishDel del=null)
    {
       Single<TimerMgr>.Instance.Wait(0.5f, () =>
        {
            m_finish_del = del;
            m_panel.gameObject.SetActive(true);
            Continue();
        });
    }

    /// <summary>
    /// Each call shows the next queued image; when the queue is empty, it finishes the sequence.
    /// </summary>
    private void Continue()
    {
        if (m_texture_que.Count > 0)
        {
            m_texture_name = m_texture_que.Dequeue();
            LoadTexture(m_texture_name);
        }
        else
        {
            m_state = GuideTextureState.IDLE;
            m_time_elapsed = 0.0f;
            Finish();
        }
    }

    /// <summary>
    /// Hides the panel before invoking the callback.
    /// </summary>
    private void Finish()
    {
        ReleaseRes();
        m_panel.gameObject.SetActive(false);

        if (m_finish_del != null)
        {
            m_finish_del();
        }
    }

    private void EnableCollider()
    {
        m_collider.enabled = true;
    }

    private void DisableCollider()
    {
        m_collider.enabled = false;
    }

    private void FadeIn()
    {
        m_state = GuideTextureState.IN;
        m_time_elapsed = 0.0f;
    }

    private void LoadTexture(string texture)
    {
        // Shared by both load callbacks, so FadeIn runs only on whichever load completes second;
        // if either never calls back, the image never fades in.
        int count = 0;
        TextureHandler.Instance.LoadNewTutorialTexture(texture, tex =>
            {
                m_front.mainTexture = tex;
                count++;

                if (count >= 2)
                {
                    FadeIn();
                }
            });

        TextureHandler.Instance.LoadNewTutorialTexture(texture + "_A", tex =>
        {
            m_front.maskTexture = tex;
            count++;

            if (count >= 2)
            {
                FadeIn();
            }
        });
    }
}
