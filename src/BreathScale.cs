using UnityEngine;

/// <summary>
/// Makes a card "breathe": while enableBreath is on, its scale swells and shrinks slowly around
/// the scale it had at ParamsInit.
/// </summary>
public class BreathScale : MonoBehaviour
{
    public bool enableBreath = false;
    /// <summary>
    /// Seconds per full swell and shrink.
    /// </summary>
    public float period = 2f;
    /// <summary>
    /// Largest growth, as a share of the base scale.
    /// </summary>
    public float amplitude = 0.04f;

    Vector3 m_base_scale = Vector3.one;
    bool m_inited = false;
    float m_time = 0f;

    /// <summary>
    /// Takes the present scale as the one to breathe around.
    /// </summary>
    public void ParamsInit()
    {
        m_base_scale = transform.localScale;
        m_inited = true;
        m_time = 0f;
    }

    /// <summary>
    /// Stops breathing and puts the base scale back.
    /// </summary>
    public void ResetObj()
    {
        enableBreath = false;
        m_time = 0f;
        if (m_inited)
        {
            transform.localScale = m_base_scale;
        }
    }

    void Update()
    {
        if (!enableBreath)
        {
            return;
        }
        if (!m_inited)
        {
            ParamsInit();
        }
        m_time += Time.deltaTime;
        float k = 1f + amplitude * (0.5f - 0.5f * Mathf.Cos(m_time * 2f * Mathf.PI / Mathf.Max(0.01f, period)));
        transform.localScale = m_base_scale * k;
    }
}
