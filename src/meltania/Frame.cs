/*
 * Animates an NGUI UISprite through the atlas sprite indices from m_begin_index to m_end_index
 * inclusive. Each index has one 2D offset in m_rel_2d_pos_list, looked up as the current index
 * minus the begin index. build_sprite must run before any call that touches m_spirie, including
 * play, update, set_render, set_depth and flip. update accumulates time and steps the index
 * forward or backward, then flip_check shows the matching sprite, mirrors it when flipped and
 * repositions it through set_pos. Hiding zeroes alpha at once, but force_update disables the
 * sprite only after a countdown, and read_2d_pos and save read and write the offsets as rel_pos
 * XML lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Extentions;

namespace meltania
{
    public class Frame
    {
        private UISprite m_spirie;

        private int m_current_index;

        private float m_time;

        private bool m_active;

        private bool m_render;

        private const float mc_disable_time = 10f;

        /// <summary>
        /// A value of -1 means no countdown is running; set_render(false) starts it at 10 and
        /// force_update counts it down.
        /// </summary>
        private float m_disable_tick = -1f;

        private int m_begin_index;

        private int m_end_index;

        private string m_atlas_name;

        private Vector2 m_pos;

        private bool m_loop = false;

        private float m_speed = 0.0832f;

        private bool m_reverse = false;

        private bool m_flip;

        private int m_zdepth;

        private List<Vector2> m_rel_2d_pos_list = new List<Vector2>();

        /// <summary>
        /// Frame advances left before playback stops itself; -1 or 0 means no limit.
        /// </summary>
        private int m_pause_life = -1;

        private string m_layer_name = "GameUI";

        protected Frame()
        {
        }

        /// <summary>
        /// Without _rel_list, one zero offset is created per index, so _b 2 and _e 5 give four
        /// entries. A supplied list is kept by reference, not copied.
        /// </summary>
        public Frame(string _altas_name, int _b, int _e, float _speed, List<Vector2> _rel_list = null)
        {
            this.m_atlas_name = _altas_name;
            this.m_begin_index = _b;
            this.m_end_index = _e;
            this.m_current_index = this.m_begin_index;
            if (_rel_list == null)
            {
                this.m_rel_2d_pos_list = new List<UnityEngine.Vector2>();
                for (int i = _b; i <= _e; i++)
                {
                    this.m_rel_2d_pos_list.Add(UnityEngine.Vector2.zero);
                }
            }
            else
                this.m_rel_2d_pos_list = _rel_list;
            this.m_speed = _speed;
        }

        public void flip()
        {
            this.m_flip = !this.m_flip;
            if (this.m_spirie != null)
                this.flip_check();
        }

        /// <summary>
        /// An index beyond the atlas sprite list falls back to the last sprite. The local scale set
        /// by MakePixelPerfect is captured and restored around reparenting, because assigning
        /// transform.parent keeps the world scale and would change the local one. m_render starts
        /// false, so the sprite is built hidden until set_render(true).
        /// </summary>
        public void build_sprite(UnityEngine.Transform _root)
        {
            UIAtlas atlas = meltania.AtlasBank.get_single().get_atlas(this.m_atlas_name);
            GameObject gameObject = new GameObject();
            gameObject.layer = UnityEngine.LayerMask.NameToLayer(this.m_layer_name);
            this.m_spirie = gameObject.AddComponent<UISprite>();
            this.m_spirie.atlas = atlas;
            if (this.m_current_index < this.m_spirie.atlas.spriteList.Count)
                this.m_spirie.spriteName = this.m_spirie.atlas.spriteList[this.m_current_index].name;
            else
                this.m_spirie.spriteName = this.m_spirie.atlas.spriteList[this.m_spirie.atlas.spriteList.Count - 1].name;
            this.m_spirie.MakePixelPerfect();
            UnityEngine.Vector3 localScale = this.m_spirie.transform.localScale;
            this.m_spirie.transform.parent = _root;
            this.m_spirie.transform.localScale = localScale;
            this.m_spirie.enabled = this.m_render;
            this.m_spirie.pivot = UIWidget.Pivot.Center;
        }

        public GameObject get_shadow()
        {
            // Duplicates the built sprite's GameObject as a separate object, so build_sprite must
            // have run first.
            return GameObject.Instantiate(m_spirie.gameObject) as GameObject;
        }

        public void set_go_name(string _name)
        {
            this.m_spirie.name = _name;
        }

        public meltania.Frame clone()
        {
            // Copies only the atlas, range, loop flag and offsets. Speed stays at its default
            // 0.0832, flip, depth and layer are not carried over, and no sprite exists until the
            // clone gets its own build_sprite.
            meltania.Frame frame = new meltania.Frame();
            this.base_copy(frame);
            return frame;
        }

        public void base_copy(meltania.Frame _clone)
        {
            _clone.m_atlas_name = this.m_atlas_name;
            _clone.m_begin_index = this.m_begin_index;
            _clone.m_end_index = this.m_end_index;
            // The clone always starts on its first frame, whatever index this one is on.
            _clone.m_current_index = this.m_begin_index;
            _clone.m_loop = this.m_loop;
            // Offsets overwrite the clone's existing entries by position and append the rest.
            for (int i = 0; i < this.m_rel_2d_pos_list.Count; i++)
            {
                if (i < _clone.m_rel_2d_pos_list.Count)
                    _clone.m_rel_2d_pos_list[i] = this.m_rel_2d_pos_list[i];
                else
                    _clone.m_rel_2d_pos_list.Add(this.m_rel_2d_pos_list[i]);
            }
        }

        public void set_pos(UnityEngine.Vector2 _pos)
        {
            this.m_pos = _pos;
            if (this.m_spirie != null)
            {
                UnityEngine.Vector3 position = this.m_spirie.transform.position;
                // When flipped, the x offset is subtracted to mirror it: _pos.x 100 with offset 5
                // places the sprite at 95 instead of 105.
                if (this.m_flip)
                    position.x = _pos.x - this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index].x;
                else
                    position.x = _pos.x + this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index].x;
                position.y = _pos.y + this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index].y;
                // z comes from set_depth, so the depth survives every reposition.
                position.z = (float)this.m_zdepth;
                this.m_spirie.transform.localPosition = position;
            }
        }

        public void set_rotate(float _angle)
        {
            m_spirie.transform.localRotation = Quaternion.Euler(0f, 0f, _angle);
        }

        public void release()
        {
            if (this.m_spirie != null)
            {
                UnityEngine.MonoBehaviour.DestroyImmediate(this.m_spirie.gameObject);
            }
        }

        /// <summary>
        /// Time accumulates until it reaches m_speed, then exactly one frame advances and the
        /// leftover time is dropped. Past the end, the index wraps when looping; otherwise it stays
        /// on the last frame shown and playback stops. With begin 3 and end 6 playing forward, 6
        /// steps to 7, which is set back to 6 and made inactive.
        /// </summary>
        public void update(float _time)
        {
            if (this.m_active)
            {
                this.m_time += _time;
                if (this.m_time >= this.m_speed)
                {
                    this.m_time = 0f;
                    if (this.m_reverse)
                    {
                        this.m_current_index--;
                        if (this.m_current_index < this.m_begin_index)
                        {
                            if (this.m_loop)
                            {
                                this.m_current_index = this.m_end_index;
                            }
                            else
                            {
                                this.m_current_index = this.m_begin_index;
                                this.m_active = false;
                            }
                        }
                    }
                    else
                    {
                        this.m_current_index++;
                        if (this.m_current_index > this.m_end_index)
                        {
                            if (this.m_loop)
                            {
                                this.m_current_index = this.m_begin_index;
                            }
                            else
                            {
                                this.m_current_index = this.m_end_index;
                                this.m_active = false;
                            }
                        }
                    }
                    this.flip_check();
                    // Each advance spends one unit of pause life, so with a pause life of 2
                    // playback stops after the second advance.
                    if (this.m_pause_life > 0)
                    {
                        this.m_pause_life--;
                        if (this.m_pause_life <= 0)
                        {
                            this.m_pause_life = -1;
                            this.m_active = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the end frame when reversed and from the begin frame otherwise, and shows
        /// that frame at once. A _pause_life of -1 plays with no frame limit.
        /// </summary>
        public void play(bool _loop = true, bool _reverse = false, int _pause_life = -1)
        {
            this.m_active = true;
            this.m_loop = _loop;
            this.m_reverse = _reverse;
            this.m_pause_life = _pause_life;
            if (this.m_reverse)
                this.m_current_index = this.m_end_index;
            else
                this.m_current_index = this.m_begin_index;
            this.m_time = 0f;
            this.flip_check();
        }

        public void switch_active(bool _active)
        {
            this.m_active = _active;
            if (this.m_active)
            {
                // Resuming through this overload clears any pending pause life; the toggling
                // overload below leaves it alone.
                this.m_pause_life = -1;
            }
        }

        public void switch_active()
        {
            this.m_active = !this.m_active;
        }

        /// <summary>
        /// Hiding only zeroes alpha and arms the 10 second countdown. Showing enables the sprite
        /// immediately and cancels the countdown.
        /// </summary>
        public void set_render(bool _r)
        {
            this.m_render = _r;
            if (_r)
            {
                this.m_spirie.enabled = true;
                this.m_spirie.alpha = 1f;
                this.m_disable_tick = -1f;
            }
            else
            {
                this.m_spirie.alpha = 0f;
                this.m_disable_tick = 10f;
            }
        }

        /// <summary>
        /// Counts the hide countdown down by Time.deltaTime rather than a passed-in time. It then
        /// disables the sprite only if alpha is still zero.
        /// </summary>
        public void force_update()
        {
            if (this.m_disable_tick > 0f)
            {
                this.m_disable_tick -= UnityEngine.Time.deltaTime;
                if (this.m_disable_tick <= 0f)
                {
                    this.m_disable_tick = -1f;
                    if (this.m_spirie.alpha == 0f)
                        this.m_spirie.enabled = false;
                }
            }
        }

        public void switch_render()
        {
            this.set_render(!this.m_render);
        }

        public void set_loop(bool _loop)
        {
            this.m_loop = _loop;
        }

        public void set_rel_2d_pos(UnityEngine.Vector2 _pos)
        {
            // Offsets can be edited only while playback is stopped, and the change is applied at
            // once through set_pos.
            if (!this.m_active)
            {
                this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index] = _pos;
                this.set_pos(this.m_pos);
            }
        }

        /// <summary>
        /// Replaces all offsets with one per rel_pos child, parsing each "x,y" text with
        /// float.Parse. It returns the internal list itself, not a copy.
        /// </summary>
        public List<UnityEngine.Vector2> read_2d_pos(System.Xml.XmlNode _node)
        {
            System.Xml.XmlNodeList childNodeList = _node.SelectNodesEx ("rel_pos");
            this.m_rel_2d_pos_list.Clear();
            foreach (System.Xml.XmlNode node in childNodeList)
            {
                string[] array = node.InnerText.Split(new char[]
				{
					','
				});
                UnityEngine.Vector2 vector = new UnityEngine.Vector2();
                vector.x = float.Parse(array[0]);
                vector.y = float.Parse(array[1]);
                this.m_rel_2d_pos_list.Add(vector);
            }
            return this.m_rel_2d_pos_list;
        }

        public void save(System.IO.StreamWriter _sw)
        {
            // Writes at most end minus begin plus one entries: begin 0 and end 2 give num 2, so
            // the loop stops after the third line. Flipped frames write x negated, so reloading
            // them unflipped gives the same on-screen offset.
            int num = this.m_end_index - this.m_begin_index;
            int num2 = 0;
            using (List<UnityEngine.Vector2>.Enumerator enumerator = this.m_rel_2d_pos_list.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UnityEngine.Vector2 current = enumerator.Current;
                    if (this.m_flip)
                        _sw.WriteLine("      <rel_pos>" + -current.x + "," + current.y + "</rel_pos>");
                    else
                        _sw.WriteLine("      <rel_pos>" + current.x + "," + current.y + "</rel_pos>");
                    num2++;
                    if (num2 > num)
                        break;
                }
            }
        }

        public UnityEngine.Vector2 get_rel_2d_pos()
        {
            return this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index];
        }

        /// <summary>
        /// _depth is the widget draw depth; _zdepth becomes the local z here and is reapplied by
        /// every set_pos.
        /// </summary>
        public void set_depth(int _depth, int _zdepth)
        {
            this.m_spirie.depth = _depth;
            this.m_zdepth = _zdepth;
            this.m_spirie.transform.localPosition = new UnityEngine.Vector3(this.m_spirie.transform.localPosition.x, this.m_spirie.transform.localPosition.y, (float)_zdepth);
        }

        public void set_color(UnityEngine.Color _c)
        {
            // The current alpha is kept, so a colour change does not undo a hide done through
            // set_render.
            _c.a = this.m_spirie.color.a;
            this.m_spirie.color = _c;
        }

        public int get_frame_index()
        {
            return this.m_current_index;
        }

        public int get_frame_begin()
        {
            return this.m_begin_index;
        }

        public int get_frame_end()
        {
            return this.m_end_index;
        }

        /// <summary>
        /// _index counts from the first frame, with negative values treated as 0, and the new frame
        /// is shown at once.
        /// </summary>
        public void frame_step(int _index)
        {
            if (_index < 0)
                _index = 0;
            this.m_current_index = this.m_begin_index + _index;
            this.flip_check();
        }

        /// <summary>
        /// Multiplies the frames remaining in the play direction by the fixed 0.0832 rather than
        /// m_speed. Playing forward on frame 4 of 2..6 gives 2 × 0.0832 ≈ 0.166.
        /// </summary>
        public float get_surplus_time()
        {
            if (this.m_reverse)
                return (float)(this.m_current_index - this.m_begin_index) * 0.0832f;
            return (float)(this.m_end_index - this.m_current_index) * 0.0832f;
        }

        /// <summary>
        /// Copies the previous frame's offset onto the current frame. On the first frame there is
        /// no previous one, so only the reposition happens.
        /// </summary>
        public void clone_pos()
        {
            if (this.m_current_index > this.m_begin_index)
            {
                this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index] = this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index - 1];
            }
            this.set_pos(this.m_pos);
        }

        /// <summary>
        /// Refreshes everything visible for the current index. It sets the sprite name with the
        /// same last-sprite fallback as build_sprite, applies pixel-perfect size, sets the sign of
        /// scale x to match m_flip after MakePixelPerfect, and repositions.
        /// </summary>
        private void flip_check()
        {
            if (this.m_current_index < this.m_spirie.atlas.spriteList.Count)
                this.m_spirie.spriteName = this.m_spirie.atlas.spriteList[this.m_current_index].name;
            else
                this.m_spirie.spriteName = this.m_spirie.atlas.spriteList[this.m_spirie.atlas.spriteList.Count - 1].name;
            this.m_spirie.MakePixelPerfect();
            UnityEngine.Vector3 localScale = this.m_spirie.transform.localScale;
            if (this.m_flip)
            {
                if (localScale.x > 0f)
                    localScale.x = -localScale.x;
            }
            else
            {
                if (localScale.x < 0f)
                    localScale.x = -localScale.x;
            }
            this.m_spirie.transform.localScale = localScale;
            this.set_pos(this.m_pos);
        }

        /// <summary>
        /// With _all, every offset in the range moves by _pos; otherwise only the current frame's
        /// offset moves.
        /// </summary>
        public void shift_pos(UnityEngine.Vector2 _pos, bool _all)
        {
            if (_all)
            {
                for (int i = this.m_begin_index; i <= this.m_end_index; i++)
                {
                    this.m_rel_2d_pos_list[i - this.m_begin_index] = this.m_rel_2d_pos_list[i - this.m_begin_index] + _pos;
                }
            }
            else
            {
                this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index] = this.m_rel_2d_pos_list[this.m_current_index - this.m_begin_index] + _pos;
            }
            this.set_pos(this.m_pos);
        }

        /// <summary>
        /// Copies offsets index by index from _frame, so this list must be at least as long as the
        /// other one.
        /// </summary>
        public void copy_rel_pos(meltania.Frame _frame)
        {
            for (int i = 0; i < _frame.m_rel_2d_pos_list.Count; i++)
            {
                this.m_rel_2d_pos_list[i] = _frame.m_rel_2d_pos_list[i];
            }
            this.set_pos(this.m_pos);
        }

        public bool get_active()
        {
            return this.m_active;
        }

        public float get_speed()
        {
            return this.m_speed;
        }

        public void set_layer_name(string _layer_name)
        {
            this.m_layer_name = _layer_name;
        }
    }
}
