/*
 * Builds one avatar component's animation from five directional Frames, whose sprite indices are
 * consecutive blocks of m_indev frames, and mirrors three of them to cover LEFT, UP and LEFT_UP.
 * Either constructor fills the frames, and build then creates the scene objects and picks the
 * current frame. Most calls after that, such as update, set_pos, set_depth and the edit accessors,
 * act only on m_current_frame. update advances that frame and mirrors its relative offset into the
 * text fields that edit_render draws, while Alt plus a held mouse button over those fields nudges
 * the offset. save writes the per-direction elements that the XML constructor reads back by name.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using Extentions;

namespace meltania
{
    public class AniClip
    {
        /// <summary>
        /// Offset nudge rate per second, scaled by Time.deltaTime in update; at 60 fps each held
        /// frame moves the offset by about 0.167.
        /// </summary>
        private const float mc_offset_add_speed = 10f;

        /// <summary>
        /// Set at the end of build; before that, set_color and set_render only store their value,
        /// and build applies it.
        /// </summary>
        private bool m_init;

        /// <summary>
        /// Last requested visibility, kept so build can apply it once the frames exist.
        /// </summary>
        private bool m_render;

        private Color m_color;

        private string m_name;
        private string m_atlas;
        
        /// <summary>
        /// First sprite index of the RIGHT_UP block, kept so clone can rebuild the same index
        /// layout.
        /// </summary>
        private int m_begin_index;
        /// <summary>
        /// Frames per direction; both constructors overwrite this default.
        /// </summary>
        private int m_indev = 6;

        private AvatarComType m_com_type;
        /// <summary>
        /// Face used by build to choose the first current frame.
        /// </summary>
        private AvatarFace m_current_face = AvatarFace.DOWN;
        /// <summary>
        /// Holds only five faces; LEFT, UP and LEFT_UP reuse a flipped frame from this table.
        /// </summary>
        private Dictionary<AvatarFace, Frame> m_frame_dic = new Dictionary<AvatarFace, Frame>();

        private Frame m_current_frame;
        /// <summary>
        /// Per-face list of relative 2D offsets; the first constructor stores the caller's
        /// dictionary reference, which clone passes on unchanged.
        /// </summary>
        private Dictionary<AvatarFace, List<Vector2>> m_rel_pos_dic;

        #region 编辑模式相关
        private GameObject m_ani_root;

        /// <summary>
        /// Text shown in the edit fields, refreshed when the face, the frame index or the offset
        /// changes.
        /// </summary>
        private string m_x_value = "0";
        private string m_y_value = "0";

        /// <summary>
        /// Screen rects of the X and Y labels, used as hit areas by update's Alt+mouse nudging;
        /// edit_render positions them.
        /// </summary>
        private Rect m_x_rect;
        private Rect m_y_rect;
        #endregion

        private float m_speed;

        private Vector3 m_pos;

        /// <summary>
        /// Remembered so set_face can apply depth and z to a newly chosen frame.
        /// </summary>
        private int m_depth;
        private int m_z;

        /// <summary>
        /// Last frame index seen by update; starting at -1 makes the first update refresh the text
        /// fields.
        /// </summary>
        private int m_current_index = -1;

        /// <summary>
        /// With _bindex 0 and _indev 6, the frames cover RIGHT_UP 0–5, RIGHT 6–11, RIGHT_DOWN
        /// 12–17, DOWN 18–23 and LEFT_DOWN 24–29. _pos_dic needs all five keys, otherwise the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public AniClip(AvatarComType _com, string _name, string _atlas, int _indev, int _bindex, float _speed, Dictionary<AvatarFace, List<Vector2>> _pos_dic)
        {
            m_com_type = _com;
            m_name = _name;
            m_atlas = _atlas;
            m_begin_index = _bindex;
            m_indev = _indev;
            m_rel_pos_dic = _pos_dic;
            m_speed = _speed;

            // Every frame draws from the atlas name prefixed with "Ani".
            m_frame_dic.Add(AvatarFace.RIGHT_UP, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, m_rel_pos_dic[AvatarFace.RIGHT_UP]));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.RIGHT, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, m_rel_pos_dic[AvatarFace.RIGHT]));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.RIGHT_DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, m_rel_pos_dic[AvatarFace.RIGHT_DOWN]));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, m_rel_pos_dic[AvatarFace.DOWN]));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.LEFT_DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, m_rel_pos_dic[AvatarFace.LEFT_DOWN]));

            // Hit-rect size is fixed at 10 by 20; edit_render sets only x and y.
            m_y_rect.height = m_x_rect.height = 20f;
            m_y_rect.width = m_x_rect.width = 10f;
        }
		
        /// <summary>
        /// 从动作信息打造动作片段
        /// </summary>
        public AniClip(AvatarComType _com, string _name, string _atlas, int _indev, int _bindex, XmlNode _node, float _speed)
        {
            // Uses the same index layout as the other constructor, but creates the frames without
            // offsets and then fills them from the XML children named after each face.
            m_com_type = _com;
            m_name = _name;
            m_atlas = _atlas;
            m_begin_index = _bindex;
            m_indev = _indev;
            m_speed = _speed;

            m_frame_dic.Add(AvatarFace.RIGHT_UP, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, null));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.RIGHT, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, null));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.RIGHT_DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, null));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, null));
            _bindex += m_indev;
            m_frame_dic.Add(AvatarFace.LEFT_DOWN, new Frame("Ani" + m_atlas, _bindex, _bindex + m_indev - 1, _speed, null));

            // A new dictionary that holds the lists returned by each frame's read_2d_pos.
            m_rel_pos_dic = new Dictionary<AvatarFace, List<Vector2>>();

            // The element names match those that save writes, so a saved clip can be reloaded
            // through this constructor.
            m_rel_pos_dic.Add(AvatarFace.LEFT_DOWN, m_frame_dic[AvatarFace.LEFT_DOWN].read_2d_pos(_node.SelectSingleNodeEx("left_down")));
            m_rel_pos_dic.Add(AvatarFace.DOWN, m_frame_dic[AvatarFace.DOWN].read_2d_pos(_node.SelectSingleNodeEx("down")));
            m_rel_pos_dic.Add(AvatarFace.RIGHT_DOWN, m_frame_dic[AvatarFace.RIGHT_DOWN].read_2d_pos(_node.SelectSingleNodeEx("right_down")));
            m_rel_pos_dic.Add(AvatarFace.RIGHT, m_frame_dic[AvatarFace.RIGHT].read_2d_pos(_node.SelectSingleNodeEx("right")));
            m_rel_pos_dic.Add(AvatarFace.RIGHT_UP, m_frame_dic[AvatarFace.RIGHT_UP].read_2d_pos(_node.SelectSingleNodeEx("right_up")));

            m_y_rect.height = m_x_rect.height = 20f;
            m_y_rect.width = m_x_rect.width = 10f;
        }

        /// <summary>
        /// Only the current frame gets the new depth now; set_face applies the stored values to
        /// whichever frame it selects later.
        /// </summary>
        public void set_depth(int _depth, int _z)
        {
            m_depth = _depth;
            m_z = _z;

            m_current_frame.set_depth(_depth, _z);
        }

        /// <summary>
        /// After build, every frame is tinted, not just the current one, so switching faces keeps
        /// the colour.
        /// </summary>
        public void set_color(Color _c)
        {
            m_color = _c;
            if (m_init)
            {
                foreach (KeyValuePair<AvatarFace, Frame> pair in m_frame_dic)
                {
                    pair.Value.set_color(_c);
                }
            }
        }

        /// <summary>
        /// The copy is unbuilt and shares the offset dictionary reference; colour, face, depth and
        /// render state are not carried over, so build must be called on it.
        /// </summary>
        public AniClip clone()
        {
            AniClip ac = new AniClip(m_com_type, m_name, m_atlas, m_indev, m_begin_index, m_speed, m_rel_pos_dic);

            return ac;
        }

        /// <summary>
        /// 构建动画体系，为播放做好准备。
        /// </summary>
        public void build(Transform _root)
        {
            // Creates a child object named after the component type, placed at the root's position
            // with unit scale; each frame builds its sprite under it, named after its face.
            m_ani_root = new GameObject();
            m_ani_root.name = m_com_type.ToString();
            m_ani_root.transform.position = _root.transform.position;
            m_ani_root.transform.parent = _root.transform;
            m_ani_root.transform.localScale = new Vector3(1f, 1f, 1f);

            foreach (KeyValuePair<AvatarFace, Frame> pair in m_frame_dic)
            {
                pair.Value.build_sprite(m_ani_root.transform);
                pair.Value.set_go_name(pair.Key.ToString());
            }

            // Picks the frame for m_current_face, which is DOWN unless set_face ran before build.
            m_current_frame = m_frame_dic[m_current_face];

            m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
            m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();

            foreach (KeyValuePair<AvatarFace, Frame> kv in m_frame_dic)
            {
                kv.Value.set_color(m_color);
            }

            // m_init must be true before set_render so that the stored visibility actually reaches
            // the frames.
            m_init = true;

            set_render(m_render);
        }

        /// <summary>
        /// 获取影子,给其他动作片段使用。
        /// </summary>
        public GameObject get_shadow()
        {
            // Returns the current frame's shadow.
            return m_current_frame.get_shadow();
        }

        public void set_face(AvatarFace _face)
        {
            // Changing to the same face does nothing, so the frame is not restarted.
            if (m_current_face != _face)
            {
                if (m_current_frame != null)
                {
                    m_current_frame.set_render(false);
                }
                // Undoes the flip of a mirrored face, so the shared frame faces its normal way
                // again. For example, going from LEFT to DOWN flips the DOWN frame back before
                // showing it.
                switch (m_current_face)
                {
                    case AvatarFace.LEFT:
                    case AvatarFace.UP:
                    case AvatarFace.LEFT_UP:
                        m_current_frame.flip();
                        break;
                }
                // Maps mirrored faces onto stored ones: LEFT uses DOWN, UP uses RIGHT, and LEFT_UP
                // uses RIGHT_DOWN, each flipped.
                switch (_face)
                {
                    case AvatarFace.LEFT:
                        m_current_frame = m_frame_dic[AvatarFace.DOWN];
                        m_current_frame.flip();
                        break;
                    case AvatarFace.UP:
                        m_current_frame = m_frame_dic[AvatarFace.RIGHT];
                        m_current_frame.flip();
                        break;
                    case AvatarFace.LEFT_UP:
                        m_current_frame = m_frame_dic[AvatarFace.RIGHT_DOWN];
                        m_current_frame.flip();
                        break;
                    default:
                        m_current_frame = m_frame_dic[_face];
                        break;
                }
                m_current_face = _face;

                // The new frame gets the remembered position and depth, becomes visible and
                // restarts looping.
                m_current_frame.set_pos(m_pos);
                m_current_frame.set_depth(m_depth, m_z);
                m_current_frame.set_render(true);
                m_current_frame.play(true);

                m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
                m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
            }
        }

        /// <summary>
        /// Forwarded to all five frames, not only the current one.
        /// </summary>
        public void force_update()
        {
            foreach (KeyValuePair<AvatarFace, Frame> pair in m_frame_dic)
            {
                pair.Value.force_update();
            }
        }

        public void update(float _time)
        {
            if (m_current_frame != null)
            {
                m_current_frame.update(_time);

                // Refreshes the text only when the frame index changes, so text being typed is not
                // overwritten every tick.
                if (m_current_index != m_current_frame.get_frame_index())
                {
                    m_current_index = m_current_frame.get_frame_index();

                    m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
                    m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
                }
            }
            // LeftAlt plus the left button raises the coordinate under the cursor. y is flipped
            // because Input.mousePosition counts from the bottom, while GUI rects count from the
            // top.
            if (Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftAlt))
            {
                Vector3 pos = Input.mousePosition;
                pos.y = Screen.height - pos.y;
                if (m_x_rect.Contains(pos))
                {
                    Vector2 npos = m_current_frame.get_rel_2d_pos();
                    npos.x += mc_offset_add_speed * Time.deltaTime;
                    m_current_frame.set_rel_2d_pos(npos);
                    m_x_value = npos.x.ToString();
                }
                if (m_y_rect.Contains(pos))
                {
                    Vector2 npos = m_current_frame.get_rel_2d_pos();
                    npos.y += mc_offset_add_speed * Time.deltaTime;
                    m_current_frame.set_rel_2d_pos(npos);
                    m_y_value = npos.y.ToString();
                }
            }
            // LeftAlt plus the right button lowers the coordinate, using the same hit test.
            if (Input.GetMouseButton(1) && Input.GetKey(KeyCode.LeftAlt))
            {
                Vector3 pos = Input.mousePosition;
                pos.y = Screen.height - pos.y;
                if (m_x_rect.Contains(pos))
                {
                    Vector2 npos = m_current_frame.get_rel_2d_pos();
                    npos.x -= mc_offset_add_speed * Time.deltaTime;
                    m_current_frame.set_rel_2d_pos(npos);
                    m_x_value = npos.x.ToString();
                }
                if (m_y_rect.Contains(pos))
                {
                    Vector2 npos = m_current_frame.get_rel_2d_pos();
                    npos.y -= mc_offset_add_speed * Time.deltaTime;
                    m_current_frame.set_rel_2d_pos(npos);
                    m_y_value = npos.y.ToString();
                }
            }
        }

        /// <summary>
        /// The Vector2 widens to a Vector3 with z = 0; the stored position is reapplied by
        /// set_face.
        /// </summary>
        public void set_pos(Vector2 _pos)
        {
            m_pos = _pos;
            m_current_frame.set_pos(_pos);
        }

        /// <summary>
        /// Also makes the current frame visible; _reverse and _pi are passed through unchanged.
        /// </summary>
        public void play(bool _loop, bool _reverse = false, int _pi = -1)
        {
            if (m_current_frame != null)
            {
                m_current_frame.play(_loop, _reverse, _pi);
                m_current_frame.set_render(true);
            }
        }
        public void switch_active()
        {
            if (m_current_frame != null)
            {
                m_current_frame.switch_active();
            }
        }

        public void switch_active(bool _p)
        {
            if (m_current_frame != null)
            {
                m_current_frame.switch_active(_p);
            }
        }

        /// <summary>
        /// Returns 0 when no frame has been chosen yet.
        /// </summary>
        public float get_surplus_time()
        {
            if (m_current_frame != null)
            {
                return m_current_frame.get_surplus_time();
            }
            return 0f;
        }

        /// <summary>
        /// Applied to all five frames, so a later face change keeps the loop setting.
        /// </summary>
        public void set_loop(bool _loop)
        {
            foreach (KeyValuePair<AvatarFace, Frame> pair in m_frame_dic)
            {
                pair.Value.set_loop(_loop);
            }
        }

        /// <summary>
        /// Hides every frame, then shows only the current one, so at most one face is visible at a
        /// time.
        /// </summary>
        public void set_render(bool _render)
        {
            m_render = _render;
            if (m_init)
            {
                foreach (KeyValuePair<AvatarFace, Frame> pari in m_frame_dic)
                {
                    pari.Value.set_render(false);
                }
                if (m_current_frame != null)
                {
                    m_current_frame.set_render(_render);
                }
            }
        }

        public AvatarFace get_face()
        {
            return m_current_face;
        }

        public void edit_render(Vector2 _pos, bool _can_motify)
        {
            // Editable only when _can_motify is set and the current frame is not active.
            if (_can_motify && !m_current_frame.get_active())
            {
                // Hit rects start at each label, so Alt+mouse nudging reacts over the first 10 px
                // of the "X:" and "Y:" labels.
                m_x_rect.x = _pos.x;
                m_x_rect.y = _pos.y;
                m_y_rect.x = _pos.x + 80f;
                m_y_rect.y = _pos.y;

                GUI.Label(new Rect(_pos.x, _pos.y, 20f, 20f), "X:");
                string v = GUI.TextArea(new Rect(_pos.x + 20f, _pos.y, 50f, 20f), m_x_value);
                m_x_value = v;
                float f;
                // Unparsable text, such as an empty field or "-", sets the coordinate to 0 while
                // the typed text stays. Typing "1.5" sets x to 1.5.
                if (float.TryParse(v, out f))
                {
                    // Writes only when the value differs from the current one.
                    if (f != m_current_frame.get_rel_2d_pos().x)
                    {
                        m_current_frame.set_rel_2d_pos(new Vector2(f, m_current_frame.get_rel_2d_pos().y));
                    }
                }
                else
                {
                    m_current_frame.set_rel_2d_pos(new Vector2(0f, m_current_frame.get_rel_2d_pos().y));
                }

                GUI.Label(new Rect(_pos.x + 80f, _pos.y, 20f, 20f), "Y:");
                v = GUI.TextArea(new Rect(_pos.x + 100f, _pos.y, 50f, 20f), m_y_value);
                m_y_value = v;
                if (float.TryParse(v, out f))
                {
                    if (f != m_current_frame.get_rel_2d_pos().y)
                    {
                        m_current_frame.set_rel_2d_pos(new Vector2(m_current_frame.get_rel_2d_pos().x, f));
                    }
                }
                else
                {
                    m_current_frame.set_rel_2d_pos(new Vector2(m_current_frame.get_rel_2d_pos().x, 0f));
                }
            }
            else
            {
                // Moves the hit rects off-screen so update's nudging cannot fire, and shows the
                // values as read-only labels.
                m_x_rect.x = m_y_rect.x = -10000f;
                GUI.Label(new Rect(_pos.x, _pos.y, 200f, 20f), "X:" + m_current_frame.get_rel_2d_pos().x);
                GUI.Label(new Rect(_pos.x + 80f, _pos.y, 200f, 20f), "Y:" + m_current_frame.get_rel_2d_pos().y);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void save(StreamWriter _sw)
        {
            // Writes the five faces in the order left_down, down, right_down, right, right_up,
            // with two-space indentation around each frame's own output.
            _sw.WriteLine("  <left_down>");
            m_frame_dic[AvatarFace.LEFT_DOWN].save(_sw);
            _sw.WriteLine("  </left_down>");

            _sw.WriteLine("  <down>");
            m_frame_dic[AvatarFace.DOWN].save(_sw);
            _sw.WriteLine("  </down>");

            _sw.WriteLine("  <right_down>");
            m_frame_dic[AvatarFace.RIGHT_DOWN].save(_sw);
            _sw.WriteLine("  </right_down>");

            _sw.WriteLine("  <right>");
            m_frame_dic[AvatarFace.RIGHT].save(_sw);
            _sw.WriteLine("  </right>");

            _sw.WriteLine("  <right_up>");
            m_frame_dic[AvatarFace.RIGHT_UP].save(_sw);
            _sw.WriteLine("  </right_up>");

        }

        #region 编辑
        /// <summary>
        /// These editing accessors all read the current frame.
        /// </summary>
        public int get_frame_index()
        {
            return m_current_frame.get_frame_index();
        }

        public int get_frame_begin()
        {
            return m_current_frame.get_frame_begin();
        }

        public int get_frame_end()
        {
            return m_current_frame.get_frame_end();
        }

        /// <summary>
        /// Syncing m_current_index here keeps update from repeating the text refresh.
        /// </summary>
        public void frame_step(int _index)
        {
            m_current_frame.frame_step(_index);

            m_current_index = m_current_frame.get_frame_index();

            m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
            m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
        }

        /// <summary>
        /// After the frame changes its offset, the edit text is re-read from it.
        /// </summary>
        public void clone_pos()
        {
            m_current_frame.clone_pos();

            m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
            m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
        }

        /// <summary>
        /// _all is passed through to the frame's shift_pos.
        /// </summary>
        public void shif_pos(Vector2 _pos, bool _all = false)
        {
            m_current_frame.shift_pos(_pos, _all);

            m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
            m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
        }

        /// <summary>
        /// The text is re-read from the frame, so it shows what the frame actually stored.
        /// </summary>
        public void set_rel_pos(Vector2 _pos)
        {
            m_current_frame.set_rel_2d_pos(_pos);

            m_x_value = m_current_frame.get_rel_2d_pos().x.ToString();
            m_y_value = m_current_frame.get_rel_2d_pos().y.ToString();
        }

        public Vector2 get_rel_pos()
        {
            return m_current_frame.get_rel_2d_pos();
        }
        /// <summary>
        /// Releases all five frames; the root object made by build is not touched here.
        /// </summary>
        public void release()
        {
            foreach (KeyValuePair<AvatarFace, Frame> pair in m_frame_dic)
            {
                pair.Value.release();
            }
        }

        /// <summary>
        /// Copies face by face from the other clip; every AniClip stores the same five faces, so
        /// each lookup finds a match.
        /// </summary>
        public void copy_rel_pos(AniClip _ac)
        {
            foreach (KeyValuePair<AvatarFace, Frame> kv in _ac.m_frame_dic)
            {
                m_frame_dic[kv.Key].copy_rel_pos(kv.Value);
            }
        }

        /// <summary>
        /// Returns the stored reference: either the caller's dictionary or the lists read from XML.
        /// </summary>
        public Dictionary<AvatarFace, List<Vector2>> get_rel_pos_dic()
        {
            return m_rel_pos_dic;
        }

        #endregion
    }
}
