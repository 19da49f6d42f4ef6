using UnityEngine;

/// <summary>
/// Position indicator of a swipe carousel: the slider shows the current index within 0..max.
/// </summary>
public class SliderBar : MonoBehaviour
{
    public UISlider slider;

    int m_max = 0;

    public void SetInfo(int _max, int _cur)
    {
        m_max = _max;
        UpdateValue(_cur);
    }

    /// <summary>
    /// With a single place (max 0) the slider stays at the start.
    /// </summary>
    public void UpdateValue(int _cur)
    {
        if (slider == null)
        {
            return;
        }
        slider.sliderValue = m_max > 0 ? Mathf.Clamp01((float)_cur / m_max) : 0f;
    }
}
