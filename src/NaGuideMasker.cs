/*
 * Drives a guide overlay that dims the screen and can leave one rectangle open for the player to
 * touch. A full-screen sprite fades its alpha over 0.3 seconds, and its collider blocks input.
 * Four clones of that sprite are laid out above, below, right and left of a target rectangle to
 * frame a hole, with a focus sprite drawn over the hole. The mask overloads choose a mode and
 * set_mask starts the fade; update must run every frame to advance the fade and the 0.2-second
 * timer that switches the full-screen collider off once a hole is opened.
 */
using meltania;
using UnityEngine;
using System.Collections.Generic;

// 图标3个状态,大裁截,小聚焦,全部
// 主入口处.2d界面提供只聚焦,不大裁截
public class NaGuideMasker
{
    const float mc_guide_time = 0.2f;
    const float mc_guide_lenght = 1f;
    const float mc_time = 0.3f;

    GameObject m_full_box;
    UISprite m_focus_spirite;
    /// <summary>
    /// Start and end alpha of the current fade of m_full_masker.
    /// </summary>
    float m_b_a;
    float m_e_a;
    UISprite m_full_masker;
    /// <summary>
    /// Seconds left before update disables the full box collider; -1 means no timer is running.
    /// </summary>
    float m_guide_tick = -1;
    List<GameObject> m_box_list = new List<GameObject>();
    /// <summary>
    /// Seconds left in the alpha fade; -1 means no fade is running.
    /// </summary>
    float m_tick = -1;

    public NaGuideMasker(GameObject _go)
    {
        m_full_box = _go.transform.FindChild("Box").gameObject;
        m_full_masker = m_full_box.GetComponent<UISprite>();
        for (int i = 0; i < 4; ++i)
        {

            // The clones copy Box before it is enlarged below, so they keep its original scale and
            // position until a hole layout resizes them.
            GameObject boxed_go = Object.Instantiate(m_full_box) as GameObject;
            boxed_go.transform.parent = m_full_box.transform.parent;
            boxed_go.transform.localScale = m_full_box.transform.localScale;
            boxed_go.transform.localPosition = m_full_box.transform.localPosition;
            m_box_list.Add(boxed_go);
        }

        // 太小了,跟3d相机gl精度有关系
        m_full_box.transform.localScale = new Vector3(Screen.width*5, Screen.height*5, 1);
        m_full_box.transform.localPosition = Vector3.zero;
        m_full_masker.alpha = 0;

        m_full_masker.enabled = true;
        m_focus_spirite = _go.transform.FindChild("Focus").GetComponent<UISprite>();

        // Leaves every sprite hidden and every collider off, so nothing blocks input until a mask
        // call.
        close();
    }

    public void release()
    {
        // FindChild looks only at direct children, so Box's parent is the root passed to the
        // constructor; destroying it also removes the four clones and the focus sprite.
        Object.Destroy(m_full_box.transform.parent.gameObject);
    }

    public void close()
    {
        m_guide_tick = -1;
        m_full_box.GetComponent<BoxCollider>().enabled = false;
        set_mask(false);
        m_focus_spirite.enabled = false;
        foreach (var _var in m_box_list)
        {
            _var.GetComponent<UISprite>().enabled = false;
            _var.GetComponent<BoxCollider>().enabled = false;

        }
    }

    // 最简单图层
    public void mask(bool _3d = false, bool _focus = false)
    {

        m_full_box.GetComponent<BoxCollider>().enabled = true;
        // Clearing the timer keeps update from switching this collider back off, so the whole
        // screen stays blocked. The clones' colliders keep whatever state they had.
        m_guide_tick = -1;
        set_mask(_focus);
        for (int i = 0; i < m_box_list.Count; ++i)
        {
            m_box_list[i].GetComponent<UISprite>().enabled = false;
        }
        m_focus_spirite.enabled = false;

    }

    // 聚焦窗口,并且需要制定瞄点
    public void mask(Vector2 _pos, Vector2 _size, NaGuideAli _ali = NaGuideAli.CENTER, bool _3d = false, bool _focus = false)
    {
        // The full sprite fades out, but its collider (if enabled) stays on until m_guide_tick
        // expires in update, so touches are blocked for 0.2 seconds while the hole appears.
        set_mask(false);
        foreach (var _var in m_box_list)
        {
            _var.GetComponent<UISprite>().enabled = _focus;
            _var.GetComponent<BoxCollider>().enabled = true;
        }

        m_guide_tick = mc_guide_time;
        if(GameCore.Config.BaseHeght)
        {
            // Layout uses a reference height of 640 units; f_scale converts screen pixels into
            // those units.
            float f_scale = 640f/Screen.height;
            switch (_ali)
            {
            case NaGuideAli.CENTER:break;
            case NaGuideAli.RIGHT:
                // RIGHT turns pos.x into an inset from the right edge. With a height of 640 and a
                // width of 1136, f_scale is 1, so pos.x 100 becomes 480 - 100 + 88 = 468, which is
                // 100 inside the right edge at 568.
                _pos.x = 480 * f_scale - _pos.x + (Screen.width - 960) * 0.5f*f_scale;
                break;
            }
            float _fHeight = (640-_size.y) * 0.5f;
            float _fWidth = Screen.width - _size.x;
            // Box 0 spans from the hole's top edge to the top of the reference height. With size.y
            // 100 and pos.y 10, _fHeight is 270, so the height is 260 and the centre is 190,
            // covering 60 to 320.
            m_box_list[0].transform.localScale = new Vector3(Screen.width*f_scale + 1, _fHeight - _pos.y, 1);
            m_box_list[0].transform.localPosition = new Vector3(0, m_box_list[0].transform.localScale.y * 0.5f + _pos.y + _size.y * 0.5f, 0);
            m_box_list[1].transform.localScale = new Vector3(Screen.width*f_scale + 1, _fHeight + _pos.y, 1);
            // Subtracting box 0's height still lands box 1's top edge at pos.y - size.y/2. For the
            // same example, the height is 280 and the centre is -180, covering -320 to -40.
            m_box_list[1].transform.localPosition = new Vector3(0, m_box_list[1].transform.localScale.y * 0.5f - _pos.y - _size.y * 0.5f - m_box_list[0].transform.localScale.y, 0);

            float _fLocalWidth = _fWidth - _pos.x;
            _fLocalWidth += Screen.width;
            // Side strips are as tall as the hole plus one unit and are widened by a full screen
            // width, so they reach past the screen edge.
            m_box_list[2].transform.localScale = new Vector3(_fLocalWidth, _size.y + 1, 1);
            m_box_list[2].transform.localPosition = new Vector3(m_box_list[2].transform.localScale.x * 0.5f + _pos.x + _size.x * 0.5f, _pos.y, 0);

            _fLocalWidth = _fWidth + _pos.x;
            _fLocalWidth += Screen.width;
            m_box_list[3].transform.localScale = new Vector3(_fLocalWidth, _size.y + 1, 1);
            // Subtracting box 2's width places box 3's right edge at pos.x - size.x/2, the hole's
            // left edge.
            m_box_list[3].transform.localPosition = new Vector3(m_box_list[3].transform.localScale.x * 0.5f - _pos.x - _size.x * 0.5f - m_box_list[2].transform.localScale.x, _pos.y, 0);
        }
        else
        {
            // When the layout is width-based, a reference width of 960 is used instead, and the
            // horizontal margins come from it.
            float f_scale = 960f/Screen.width;
            switch (_ali)
            {
            case NaGuideAli.CENTER:break;
            case NaGuideAli.RIGHT:
                _pos.x = 480 * f_scale - _pos.x + (Screen.width - 960) * 0.5f*f_scale;
                break;
            }
            float _fWidth = (960-_size.x) * 0.5f;
            float _fHeight = Screen.height - _size.y;
            m_box_list[0].transform.localScale = new Vector3(Screen.width*f_scale + 1, _fHeight - _pos.y, 1);
            m_box_list[0].transform.localPosition = new Vector3(0, m_box_list[0].transform.localScale.y * 0.5f + _pos.y + _size.y * 0.5f, 0);
            m_box_list[1].transform.localScale = new Vector3(Screen.width*f_scale + 1, _fHeight + _pos.y, 1);
            m_box_list[1].transform.localPosition = new Vector3(0, m_box_list[1].transform.localScale.y * 0.5f - _pos.y - _size.y * 0.5f - m_box_list[0].transform.localScale.y, 0);

            float _fLocalWidth = _fWidth - _pos.x;
            _fLocalWidth += Screen.width;
            m_box_list[2].transform.localScale = new Vector3(_fLocalWidth, _size.y + 1, 1);
            m_box_list[2].transform.localPosition = new Vector3(m_box_list[2].transform.localScale.x * 0.5f + _pos.x + _size.x * 0.5f, _pos.y, 0);

            _fLocalWidth = _fWidth + _pos.x;
            _fLocalWidth += Screen.width;
            m_box_list[3].transform.localScale = new Vector3(_fLocalWidth, _size.y + 1, 1);
            m_box_list[3].transform.localPosition = new Vector3(m_box_list[3].transform.localScale.x * 0.5f - _pos.x - _size.x * 0.5f - m_box_list[2].transform.localScale.x, _pos.y, 0);

        }
        m_focus_spirite.transform.localPosition = _pos;

        // The extra unit overlaps the neighbouring strips so that no gap shows along the hole's
        // border.
        m_focus_spirite.transform.localScale = new Vector3(_size.x + 1, _size.y + 1, 1);
        m_focus_spirite.enabled = _focus;
        AdjustPixel();
    }

    // 把聚焦的窗口设置到特定位置,此方法不会拉伸
    public void mask(Vector2 _pos, NaGuideAli _ali = NaGuideAli.CENTER, bool _3d = false, bool _focus = false)
    {
        Vector2 _focus_size = new Vector2();
        // Reuses the hole size stored by the previous call, which already includes that call's +1.
        _focus_size.x = m_focus_spirite.transform.localScale.x;
        _focus_size.y = m_focus_spirite.transform.localScale.y;
        mask(_pos, _focus_size, _ali, _3d, _focus);
    }

    public void mask(NaGuideSnippet.MaskerShow _maskerShow)
    {
        // Types other than these three leave the overlay unchanged.
        if(_maskerShow.type == NaGuideSnippet.MaskerShow.MaskerType.Full_Screen)
        {
            mask(_maskerShow.is3D, _maskerShow.focus);
        }
        else if(_maskerShow.type == NaGuideSnippet.MaskerShow.MaskerType.FocusSprite_Size)
        {
            mask(_maskerShow.pos, _maskerShow.align, _maskerShow.is3D, _maskerShow.focus);
        }
        else if(_maskerShow.type == NaGuideSnippet.MaskerShow.MaskerType.Dynamic_Size)
        {
            mask(_maskerShow.pos, _maskerShow.size, _maskerShow.align, _maskerShow.is3D, _maskerShow.focus);
        }
    }

    public void mask_all()
    {
        // A zero-size hole at the top-left reference corner lets the four strips cover everything.
        // With _focus false their sprites stay hidden, so input is blocked with no visible
        // dimming.
        mask(new Vector2(-480, 320), new Vector2(0, 0), NaGuideAli.CENTER, false, false);
    }

    void set_mask(bool _mask)
    {
        // Starting from the current alpha lets a new fade take over mid-fade without a jump.
        m_b_a = m_full_masker.alpha;
        if (_mask)
        {
            m_e_a = 1;
        }
        else
        {
            m_e_a = 0;
        }
        m_tick = mc_time;
    }

    public void update()
    {
        if (m_tick > 0)
        {
            m_tick -= Time.deltaTime;
            if (m_tick <= 0)
            {
                m_tick = -1;
                m_full_masker.alpha = m_e_a;
            }
            else
            {
                // Eases linearly. For example, 0.15 seconds into a fade from 0 to 1, m_tick is
                // 0.15 and the alpha is 0.5.
                m_full_masker.alpha = Mathf.Lerp(m_b_a, m_e_a, 1 - m_tick / mc_time);
            }
        }

        if (m_guide_tick > 0)
        {
            m_guide_tick -= Time.deltaTime;
            if (m_guide_tick <= 0)
            {
                m_guide_tick = -1;
                m_full_box.GetComponent<BoxCollider>().enabled = false;
            }
        }

    }

    void AdjustPixel()
    {
        // 放大2倍,向外侧延伸
        float _f_scale = 2f;
        // Doubles each strip and shifts it outward by half the added length, so its edge at the
        // hole stays put. For a top strip 270 tall centred at 185, it becomes 540 tall centred at
        // 320, and its bottom edge remains at 50.
        float _f_s = m_box_list[0].transform.localScale.y;
        m_box_list[0].transform.localScale *= _f_scale;
        m_box_list[0].transform.localPosition += new Vector3(0, _f_s * (_f_scale - 1) * 0.5f, 0);

        _f_s = m_box_list[1].transform.localScale.y;
        m_box_list[1].transform.localScale *= _f_scale;
        m_box_list[1].transform.localPosition -= new Vector3(0, _f_s * (_f_scale - 1) * 0.5f, 0);

        float _f_x = m_box_list[2].transform.localScale.x;
        // Doubling also scales the side strips vertically around pos.y; they still sit beside the
        // hole, so the opening stays clear.
        m_box_list[2].transform.localScale *= _f_scale;
        m_box_list[2].transform.localPosition += new Vector3(_f_x * (_f_scale - 1) * 0.5f, 0, 0);


        _f_x = m_box_list[3].transform.localScale.x;
        m_box_list[3].transform.localScale *= _f_scale;
        m_box_list[3].transform.localPosition -= new Vector3(_f_x * (_f_scale - 1) * 0.5f, 0, 0);

    }
}
