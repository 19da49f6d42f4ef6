using UnityEngine;

/// <summary>
/// A full-screen black mask that fades the match view out (to a given darkness) and back in. While
/// blocking, its collider keeps taps from the view below. The fade runs on real time so that a
/// paused match does not stop it.
/// </summary>
public class ScreenMasker : MonoBehaviour
{
    public UISprite MaskSprite;
    public BoxCollider MaskCollider;

    static ScreenMasker instance = null;

    private float m_alpha = 0f;
    private float m_from = 0f;
    private float m_to = 0f;
    private float m_time = 0f;
    private float m_duration = 0f;
    private bool m_fading = false;

    public static ScreenMasker get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(ScreenMasker)) as ScreenMasker;
            if (!instance)
            {
                GameObject go = new GameObject("ScreenMasker");
                instance = go.AddComponent<ScreenMasker>();
            }
        }
        return instance;
    }

    public float alpha
    {
        get { return m_alpha; }
    }

    /// <summary>
    /// Darkens the screen to _alpha (0 clear .. 1 black) over _time seconds.
    /// </summary>
    public void fade_out(float _alpha, float _time, bool _block)
    {
        begin(_alpha, _time, _block);
    }

    /// <summary>
    /// Clears the mask over _time seconds.
    /// </summary>
    public void fade_in(float _time, bool _block)
    {
        begin(0f, _time, _block);
    }

    void begin(float _to, float _time, bool _block)
    {
        m_from = m_alpha;
        m_to = Mathf.Clamp01(_to);
        m_time = 0f;
        m_duration = Mathf.Max(0f, _time);
        m_fading = true;
        if (MaskCollider != null)
        {
            MaskCollider.enabled = _block && m_to > 0f;
        }
        if (m_duration <= 0f)
        {
            apply_alpha(m_to);
            m_fading = false;
        }
    }

    void Update()
    {
        if (!m_fading)
        {
            return;
        }
        m_time += Time.unscaledDeltaTime;
        if (m_time >= m_duration)
        {
            apply_alpha(m_to);
            m_fading = false;
        }
        else
        {
            apply_alpha(Mathf.Lerp(m_from, m_to, m_time / m_duration));
        }
    }

    void apply_alpha(float _alpha)
    {
        m_alpha = _alpha;
        if (MaskSprite != null)
        {
            MaskSprite.enabled = m_alpha > 0f;
            MaskSprite.alpha = m_alpha;
        }
    }
}
