/*
 * Drives the league bracket selector: a vertical column of group labels that the player drags by
 * touch or mouse, plus a marker that moves to show the current grade. Grades 0 to 3 hold 4, 16, 64
 * and 256 groups, laid out one after another so that a flat group number splits into a grade and a
 * position within it. Releasing a drag snaps the column to the nearest label, and `update` eases
 * it there frame by frame. Each change of position goes through `set_sub`, which rebuilds the
 * group number, asks `LeaguePageController` to refresh its data and hides the labels beyond the
 * current grade's count. `init` must run before any `set_*` call, because the label list it builds
 * is read at fixed indices up to 255.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueControlPanel
{
    public enum DragPanel
    {
        GRADE,
        SUB,

    }

    /// <summary>
    /// The marker moves down by this distance for each grade.
    /// </summary>
    const float mc_grade_y = 70.0f;
    /// <summary>
    /// Vertical spacing between labels; a position index `n` sits at `n * mc_sub_y` on the root.
    /// </summary>
    const float mc_sub_y = 45.0f;
    /// <summary>
    /// Starting easing speed after a snap; a move toward a lower index starts at twice this,
    /// negated.
    /// </summary>
    const float mc_sub_speed = 200.0f;

    GameObject m_go = null;

    GameObject m_sub_go = null;
    GameObject m_cicle_go = null;

    int m_grade = 0;
    Vector3 m_cicle_bpos = new Vector3();

    int m_sub = 0;
    float m_sub_target_y = 0.0f;
    float m_sub_b_y = 0.0f;
    float m_sub_speed = 0.0f;

    int m_group = 0;

    float m_y_value = 0.0f;

    /// <summary>
    /// Starts at 256 so `init` builds all 256 labels, and `fix_sub_render` later reads every index.
    /// </summary>
    int m_current_sub_num = 256;

    bool m_drag_begin = false;

    List<UILabel> m_sub_list = new List<UILabel>();


    public LeagueControlPanel(GameObject _go)
    {
        m_go = _go;
        m_sub_go = m_go.transform.FindChild("SubPanel").FindChild("Root").gameObject;
        m_cicle_go = m_go.transform.FindChild("Cicle").gameObject;

        m_cicle_bpos = m_cicle_go.transform.localPosition;
    }

    public void init()
    {
        // The shared prefab becomes the first label (group 1), and each clone is spaced one
        // `mc_sub_y` below the one before it.
        GameObject subi = LeaguePageController.get_single().unit_pref;
        subi.transform.parent = m_sub_go.transform;
        subi.transform.localPosition = Vector3.zero;

        subi.GetComponent<UILabel>().text = string.Format( NLocalizer.get_single().get_info(297),1);
        // Removed before cloning, so the copies made below do not carry this component either.
        GameObject.DestroyImmediate(subi.GetComponent<NLocalizeAgent>());
        m_sub_list.Add(subi.GetComponent<UILabel>());

        for (int ii = 0; ii < m_current_sub_num - 1; ++ii)
        {
            GameObject si = Object.Instantiate(subi) as GameObject;
            si.transform.parent = subi.transform.parent;
            si.transform.localScale = subi.transform.localScale;
            si.transform.localPosition = new Vector3(0, -(ii+1) * mc_sub_y, 0);
            si.GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(297), ii + 2);
            m_sub_list.Add(si.GetComponent<UILabel>());

            if (ii < 4)
            {
                m_sub_list[ii].alpha = 1.0f;
            }
            else
            {
                m_sub_list[ii].alpha = 0.0f;
            }
        }
    }

    void begin_drag(float _x, float _y)
    {
        RaycastHit hit = new RaycastHit();
        Ray r = UICamera.currentCamera.ScreenPointToRay(new Vector3(_x, _y, 0.0f));
        // A drag starts only when the ray hits the collider named "SubPanel"; the start y values
        // are kept so moves are applied as offsets.
        if (Physics.Raycast(r, out hit) && hit.collider.name == "SubPanel")
        {
            m_y_value = _y;
            m_sub_b_y = m_sub_go.transform.localPosition.y;
            m_drag_begin = true;
        }
    }

    void end_drag(float _x, float _y)
    {
        fix_grade_offset();
        m_drag_begin = false;
    }

    void update_drag(float _x, float _y)
    {
        float off = _y - m_y_value;
        m_sub_go.transform.localPosition = new Vector3(0.0f, m_sub_b_y + off, 0.0f);
        // The target follows the finger, so the easing in `update` has nothing to do until release
        // sets a new target.
        m_sub_target_y = m_sub_go.transform.localPosition.y;
    }

    public void update()
    {
        foreach (Touch t in Input.touches)
        {
            switch (t.phase)
            {
                case TouchPhase.Began:
                    begin_drag(t.position.x, t.position.y);
                    break;
                case TouchPhase.Ended:
                    if (m_drag_begin)
                    {
                        end_drag(t.position.x, t.position.y);
                    }
                    break;
                case TouchPhase.Moved:
                    if (m_drag_begin)
                    {
                        update_drag(t.position.x, t.position.y);
                    }
                    break;

            }
        }

        // Mouse input mirrors the touch phases: press begins, release ends, and holding updates;
        // end is checked before update in the same frame.
        if (Input.GetMouseButtonDown(0))
        {
            begin_drag(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (m_drag_begin && Input.GetMouseButtonUp(0))
        {
            end_drag(Input.mousePosition.x, Input.mousePosition.y);
        }
       if (m_drag_begin && Input.GetMouseButton(0))
       {
           update_drag(Input.mousePosition.x, Input.mousePosition.y);
       }
        if (!m_drag_begin)
        {
            if (m_sub_go.transform.localPosition.y != m_sub_target_y)
            {
                // The speed's sign sets the direction, and overshooting the target is clamped back
                // to it.
                m_sub_go.transform.localPosition += new Vector3(0, m_sub_speed, 0) * Time.deltaTime;
                if (m_sub_speed > 0)
                {
                    if (m_sub_go.transform.localPosition.y > m_sub_target_y)
                        m_sub_go.transform.localPosition = new Vector3(0, m_sub_target_y, 0);
                }
                else
                {
                    if (m_sub_go.transform.localPosition.y < m_sub_target_y)
                        m_sub_go.transform.localPosition = new Vector3(0, m_sub_target_y, 0);
                }
                
                // The speed grows by a factor of (1 + 2·deltaTime) each frame; at about 60 fps
                // that is roughly 3.3% per frame, so the column accelerates into place.
                m_sub_speed += Time.deltaTime * m_sub_speed * 2.0f;
            }
        }
    }

    void fix_sub_render()
    {
        // Any grade outside 0 to 3 leaves the previous count in place.
        switch (m_grade)
        {
            case 0:
                m_current_sub_num = 4;
                break;
            case 1:
                m_current_sub_num = 16;
                break;
            case 2:
                m_current_sub_num = 64;
                break;
            case 3:
                m_current_sub_num = 256;
                break;

        }

        for(int ii = 0; ii < 256; ++ii)
        {
            if (ii < m_current_sub_num)
            {
                m_sub_list[ii].alpha = 1.0f;
            }
            else
            {
                m_sub_list[ii].alpha = 0.0f;
            }
        }
    }

    /// <summary>
    /// Inverse of the offsets used in `set_sub`: grades begin at groups 0, 4, 20 and 84. For
    /// example, group 25 gives grade 2 and sub 5.
    /// </summary>
    public static void group_to_grade_sub(int _group, out int _grade, out int _sub)
    {
        if (_group < 4)
        {
            _grade = 0;
            _sub = _group;
        }
        else if(_group < 20)
        {
            _grade = 1;
            _sub = _group - 4;
        }
        else if(_group < 84)
        {
            _grade = 2;
            _sub = _group - 20;
        }
        else
        {
            _grade = 3;
            _sub = _group - 84;
        }
    }

    public void set_group(int _group)
    {
        int grade = 0;
        int sub = 0;
        group_to_grade_sub(_group, out grade, out sub);
        // `_reset` is false so the grade change does not send the position to 0 before `set_sub`
        // applies the real one.
        set_grade(grade, false);
        set_sub(sub);
    }

    public int get_grade()
    {
        return m_grade;
    }

    public void set_grade(int _grade, bool _reset = true)
    {
        if (_grade != m_grade)
        {
            m_grade = _grade;
            // Grade 3 places the marker 210 below its starting position.
            m_cicle_go.transform.localPosition = m_cicle_bpos - new Vector3(0, _grade * mc_grade_y, 0);
            if (_reset)
            {
                set_sub(0);
            }
        }
    }

    public void set_sub(int _sub)
    {
        if (_sub != m_sub)
        {
            // Moving to a higher index eases upward at 200; moving to a lower one eases downward
            // at 400.
            if (_sub > m_sub)
                m_sub_speed = mc_sub_speed;
            else
                m_sub_speed = -mc_sub_speed*2.0f;
            
            m_sub = _sub;
            m_sub_target_y = m_sub *mc_sub_y;
            
        }
        else
        {
        }
        // Grade 2 with sub 5 gives group 25. The data refresh and label visibility run even when
        // the position did not change.
        switch (m_grade)
        {
            case 0:
                m_group = m_sub;
                break;
            case 1:
                m_group = 4 + m_sub;
                break;
            case 2:
                m_group = 20 + m_sub;
                break;
            case 3:
                m_group = 84 + m_sub;
                break;

        }

        LeaguePageController.get_single().refresh_data(m_group);
        
        fix_sub_render();
    }

    public void fix_grade_offset()
    {
        // 9999 is only a starting distance larger than any real gap, so the first label always
        // wins the first comparison.
        float shortest = 9999.0f;
        int sub = 0;
        for (int ii = 0; ii < m_current_sub_num; ++ii)
        {
            float pos_ii = ii * mc_sub_y;
            float off = Mathf.Abs(pos_ii - m_sub_go.transform.localPosition.y);
            if (off < shortest)
            {
                shortest = off;
                sub = ii;
            }
        }
        // `m_sub` is set one step past the chosen index so that `set_sub` sees a change and picks
        // the direction. For example, y = 100 snaps to index 2 (at 90); 90 < 100 gives `m_sub` =
        // 3, so `set_sub(2)` eases downward at -400.
        if (sub * mc_sub_y > m_sub_go.transform.localPosition.y)
        {
            m_sub = sub - 1;
        }
        else
        {
            m_sub = sub + 1;
        }
        set_sub(sub);
    }
}
