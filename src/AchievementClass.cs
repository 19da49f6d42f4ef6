/*
 * Builds one achievement category tab from the page control's ClassPref prefab. The constructor
 * places the tab in a horizontal row by index, writes the category text into both the normal and
 * bold labels, and sends the tab's button message to the page control with the index as key, so a
 * click identifies the tab. focus then shows the bold label when focused and the normal one
 * otherwise.
 */
using UnityEngine;

using GameCore;
using NetworkFrame;

public class AchievementClass
{
    private int mc_indev_width = 216;
    private GameObject m_go;
    private bool m_focus;
    AchCateData m_data;
    UILabel m_name_label;
    UILabel m_name_label_Bold;
    UISprite m_back;

    public AchievementClass(Transform _root, int _index, AchCateData _data)
    {
        m_data = _data;

        m_go = GameObject.Instantiate(AchievementPageControl.get_single().ClassPref) as GameObject;
        m_go.transform.parent = _root;
        // Tabs are spaced by mc_indev_width, so index 3 sits at x = 3 * 216 = 648.
        m_go.transform.localPosition = new Vector3(_index * mc_indev_width, 0, 0);
        m_go.transform.localScale = Vector3.one;

        m_name_label = m_go.transform.Find("Info").GetComponent<UILabel>();
        m_name_label_Bold = m_go.transform.Find("Info_Bold").GetComponent<UILabel>();
        m_name_label.text = _data.d;
        m_name_label_Bold.text = _data.d;
        m_back = m_go.transform.Find("Back").GetComponent<UISprite>();

        UIButtonKeyMessage tbk = m_go.GetComponentInChildren<UIButtonKeyMessage>();
        tbk.key = _index;
        tbk.target = AchievementPageControl.get_single().gameObject;

        focus(false);
    }
    
    public GameObject getObj()
    {
        return m_go;
    }

    //设置获取焦点
    public void focus(bool _focus)
    {
        m_focus = _focus;
        if (m_focus)
        {
            m_back.enabled = false;
            m_name_label.enabled = false;
            m_name_label_Bold.enabled = true;
        }
        else
        {
            m_back.enabled = false;
            m_name_label.enabled = true;
            m_name_label_Bold.enabled = false;
        }
    }

    //获取成就大类ID
    public int get_mid()
    {
        return m_data.mid;
    }
}
