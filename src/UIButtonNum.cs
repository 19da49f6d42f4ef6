/*
 * Shows a number on the label, white when _can is true and red otherwise; m_num_label must be
 * assigned.
 */
using UIManager;
using UnityEngine;

public class UIButtonNum : MonoBehaviour
{
    public UILabel m_num_label = null;

    public void set_cost(int _num, bool _can = true)
    {
        m_num_label.text = _num.ToString();
        if (_can)
        {
            m_num_label.color = Color.white;
        }
        else
        {
            m_num_label.color = Color.red;
        }
    }
}
