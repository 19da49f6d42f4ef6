/*
 * Runs a paid toggle that, once bought over the network, slides a thumb and an info panel to the
 * right, fades in a backing sprite and turns an arrow over 0.3 seconds. switch_active only opens a
 * confirm dialog. Its callback check_del sends request 159006, and on success buy_del deducts the
 * cost and calls set_active(true). set_active records the current poses as start values and picks
 * end values. update must then be called each frame to interpolate between them.
 */
using System;
using UnityEngine;

public class PlayButtoner
{
    /// <summary>
    /// Transition length in seconds; update divides elapsed time by it to get the 0–1 blend factor.
    /// </summary>
    const float mc_time = 0.3f;

    bool m_active = false;
    /// <summary>
    /// A negative value means no transition is running. set_active sets it to 0 to start one, and
    /// update sets it back to -1 when done.
    /// </summary>
    float m_tick = -1.0f;

    /// <summary>
    /// End positions while active; while inactive the end position is the origin.
    /// </summary>
    Vector3 mc_thumb_right_pos = new Vector3(160, 0, 0);
    Vector3 mc_info_right_pos = new Vector3(160, 0, -1);

    GameObject m_go;
    GameObject m_thumb;
    GameObject m_info_root;
    GameObject m_arrow;

    UISprite m_back;

    Vector3 m_thumb_bpos;
    Vector3 m_thumb_epos;
    Vector3 m_info_bpos;
    Vector3 m_info_epos;

    float m_b_a;
    float m_e_a;

    Quaternion m_b_r;
    Quaternion m_e_r;

    /// <summary>
    /// Compared with the bank jb balance before a purchase is offered; it stays 0 until
    /// set_double_cost is called.
    /// </summary>
    int m_cost;

    public PlayButtoner(GameObject _go)
    {
        m_go = _go;
        // Each named child must exist, or the chained .gameObject or GetComponent call throws a
        // NullReferenceException.
        m_thumb = m_go.transform.FindChild("Thumb").gameObject;
        m_info_root = m_go.transform.FindChild("Mask").FindChild("Root").gameObject;
        m_back = m_go.transform.FindChild("SubBack").GetComponent<UISprite>();
        m_arrow = m_thumb.transform.FindChild("Arrow").gameObject;
    }

    public void set_double_cost(int _cost)
    {
        m_cost = _cost;
    }

    void check_del(string _info)
    {
        if( _info == "confirm" )
        {
            NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
            argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(159006, argument, buy_del, error_del);
        }
        else
        {
            set_active(false);
        }
    }

    public bool get_active()
    {
        return m_active;
    }

    void buy_del(uint msgId, object msg)
    {
        NetworkFrame.MsgPataBuyDoubleResult resault = (NetworkFrame.MsgPataBuyDoubleResult)msg;

        set_active(true);

        // Deducts the amount the server returns in data, not m_cost.
        GameCore.GameInfo.Bank.jb -= resault.data;
        GameCore.GameInfo.InvokeBankInfoUpdate();

        PataPageControl.get_single().set_double(true);
    }

    void error_del(uint msgId, object err)
    {
        NetworkFrame.ErrMessage resault = (NetworkFrame.ErrMessage)err;

        // Shows the server's error text; m_active is left unchanged.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, resault.msg);
    }

    public void switch_active()
    {
        // Does nothing while active, so this method never deactivates.
        if( m_active == false )
        {
            if( GameCore.GameInfo.Bank.jb >= m_cost )
            {
                UIManager.UIHandler.Instance.ShowDialog
                (
                    UIManager.DialogStyle.DS_ConfirmCancel,
                    NLocalizer.get_single().get_element(9000314).get_info(),
                    String.Format(NLocalizer.get_single().get_info(539001), m_cost),
                    check_del
                );
            }
            else
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_element(9000314).get_info(), NLocalizer.get_single().get_element(615).get_info());
            }
        }
    }

    public void set_active(bool _active)
    {
        m_active = _active;
        m_tick = 0.0f;

        // Start values come from the live state, not fixed poses, so a call made mid-transition
        // carries on from where the objects are.
        m_thumb_bpos = m_thumb.transform.localPosition;
        m_info_bpos = m_info_root.transform.localPosition;

        m_b_a = m_back.alpha;

        m_b_r = m_arrow.transform.localRotation;

        if( m_active )
        {
            m_thumb_epos = mc_thumb_right_pos;
            m_info_epos = mc_info_right_pos;

            m_e_a = 1.0f;

            m_e_r = Quaternion.identity;
        }
        else
        {
            m_thumb_epos = new Vector3(0, 0, 0);
            m_info_epos = new Vector3(0, 0, 0);

            m_e_a = 0.0f;

            // While inactive the arrow is turned 180 degrees about Z; while active it is turned
            // back to identity.
            m_e_r = Quaternion.Euler(0, 0, 180);
        }
    }

    public void update()
    {
        if( m_tick >= 0.0f )
        {
            m_tick += UnityEngine.Time.deltaTime;
            // With deltaTime 0.2, the first frame blends at 0.2/0.3 ≈ 0.67. The next frame reaches
            // 0.4, which is at least 0.3, so everything snaps exactly to its end value.
            if( m_tick >= mc_time )
            {
                m_tick = -1.0f;

                m_thumb.transform.localPosition = m_thumb_epos;
                m_info_root.transform.localPosition = m_info_epos;

                m_back.alpha = m_e_a;

                m_arrow.transform.localRotation = m_e_r;
            }
            else
            {
                m_thumb.transform.localPosition = Vector3.Lerp(m_thumb_bpos, m_thumb_epos, m_tick / mc_time);
                m_info_root.transform.localPosition = Vector3.Lerp(m_info_bpos, m_info_epos, m_tick / mc_time);

                m_back.alpha = Mathf.Lerp(m_b_a, m_e_a, m_tick / mc_time);

                m_arrow.transform.localRotation = Quaternion.Lerp(m_b_r, m_e_r, m_tick / mc_time);
            }
        }
    }
}
