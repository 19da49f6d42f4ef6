/*
 * Holds the editing state for one animated avatar and the helper avatars drawn with it. A
 * translucent green shadow shows the previous frame, and a black base avatar holds the first frame
 * of "Pass". Eight mirrors stand in a ring around the centre, one per facing. Keys in update and
 * IMGUI buttons in render move three indices (animation, facing, frame), then call refresh_index,
 * refresh_face or refresh_frame to push the choice to the avatars. Save writes the edit avatar's
 * sets out as XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using meltania;

namespace meltania
{
    public class EditAvatar       
    {
        NaAvatar m_avatar;
        NaAvatar m_shadow_avatar;
        NaAvatar m_base_avatar;
        /// <summary>
        /// Name of the animation on screen. refresh_index sets it from m_ani_list, which replaces
        /// the value the constructor writes.
        /// </summary>
        string m_current_ani = string.Empty;
        /// <summary>
        /// Animation names in AniBank dictionary order; m_current_index is a position in this list.
        /// </summary>
        List<string> m_ani_list = new List<string>();
        AvatarFace m_current_face = AvatarFace.DOWN;
        /// <summary>
        /// Holds the AvatarFace values cast from 0 to 7. m_face_index is a position in this list,
        /// and update finds it with IndexOf.
        /// </summary>
        List<AvatarFace> m_face_list = new List<AvatarFace>();

        public EditAvatar()
        {
            // Every avatar hangs under AvatarMaker.global_fx_root, so an AvatarMaker must already
            // be active in the scene.
            m_avatar = new NaAvatar("edit", AvatarMaker.get_single().global_fx_root.transform, 1);
            m_shadow_avatar = new NaAvatar("shodow", AvatarMaker.get_single().global_fx_root.transform, 1);
            m_base_avatar = new NaAvatar("base", AvatarMaker.get_single().global_fx_root.transform, 1);
            foreach (KeyValuePair<string, AniSet> pair in AniBank.get_single().get_ani_dic())
            {
                m_avatar.push_set(pair.Key, pair.Value.clone(true));
                m_shadow_avatar.push_set(pair.Key, pair.Value.clone(true));
                m_ani_list.Add(pair.Key);
                m_current_ani = "Idle";
            }
            // The base avatar gets only the "Pass" clip. It is played, stepped to offset 0 and
            // hidden, so show_col(true) reveals a still black pose.
            m_base_avatar.push_set("Pass", AniBank.get_single().get_ani_clip("Pass", true));
            m_avatar.set_pos(new Vector3(47, 0, 25));
            m_shadow_avatar.set_pos(new Vector3(47, 0, 25));
            m_shadow_avatar.set_color(AvatarComType.BODY, new Color(0, 1, 0, 0.3f), false);
            m_shadow_avatar.set_color(AvatarComType.CLOTH, new Color(0, 1, 0, 0.3f), false);
            m_shadow_avatar.set_color(AvatarComType.SHOE, new Color(0, 1, 0, 0.3f), false);
            m_shadow_avatar.set_color(AvatarComType.HEAD, new Color(0, 1, 0, 0.3f), false);
            m_base_avatar.set_pos(new Vector3(47, 0, 25));
            m_base_avatar.set_color(AvatarComType.BODY, new Color(0, 0, 0, 1), false);
            m_base_avatar.set_color(AvatarComType.CLOTH, new Color(0, 0, 0, 1), false);
            m_base_avatar.set_color(AvatarComType.SHOE, new Color(0, 0, 0, 1), false);
            m_base_avatar.set_color(AvatarComType.BALL, new Color(0, 0, 0, 1), false);
            m_base_avatar.set_color(AvatarComType.HEAD, new Color(0, 0, 0, 1), false);
            m_base_avatar.play("Pass", true, false, -1);
            m_base_avatar.frame_step(0);
            m_base_avatar.set_render(false);

            for (int i = 0; i < 8; ++i)
            {
                m_face_list.Add((AvatarFace)i);
            }

            m_shadow_avatar.set_depth(0, 2);      
            m_base_avatar.set_depth(10, 3);
            m_avatar.set_depth(100, 1);
            Vector3 _center = new Vector3(47, 0, 25);
            float _offset = 20;
            // Mirrors sit on a square ring 20 units from the centre (47, 0, 25), and mirror i
            // faces (AvatarFace)i. For example, case 0 lands at (27, 0, 5) and case 4 at (67, 0,
            // 45).
            for (int i = 0; i < 8; ++i )
            {
                NaAvatar _item = new NaAvatar("mirror" + i, AvatarMaker.get_single().global_fx_root.transform, 1);
                foreach (KeyValuePair<string, AniSet> pair in AniBank.get_single().get_ani_dic())
                {
                    _item.push_set(pair.Key, pair.Value.clone(true));
                }
                switch (i)
                {
                    case 0:
                        _item.set_pos(_center + new Vector3(-_offset, 0, -_offset));
                        break;
                    case 1: 
                        _item.set_pos(_center + new Vector3(-_offset, 0, 0));
                        break;
                    case 2:
                        _item.set_pos(_center + new Vector3(-_offset, 0, _offset));
                        break;
                    case 3:
                        _item.set_pos(_center + new Vector3(0, 0, _offset));
                        break;
                    case 4: 
                        _item.set_pos(_center + new Vector3(+_offset, 0, _offset));
                        break;
                    case 5: 
                        _item.set_pos(_center + new Vector3(+_offset, 0, 0));
                        break;
                    case 6: 
                        _item.set_pos(_center + new Vector3(+_offset, 0, -_offset));
                        break;
                    case 7:
                        _item.set_pos(_center + new Vector3(0, 0, -_offset));
                        break;                     
                }
                _item.play("Idle", true, false, -1);
                _item.change_face((AvatarFace)i);
                // Needs AvatarMaker.m_ball_list to hold at least eight balls, which Start creates
                // before building this object.
                _item.bound_edit_ball(AvatarMaker.get_single().m_ball_list[i]);
                // m_mirror_list is declared further down, but its field initializer runs before
                // this constructor body, so the list already exists.
                m_mirror_list.Add(_item);
            }
            m_avatar.bound_edit_ball(AvatarMaker.get_single().m_ball);
            // Selects m_ani_list[0], so at least one animation must be loaded or the indexer
            // throws. It also sets the frame range and applies the mirror visibility.
            refresh_index();
        }
        /// <summary>
        /// Only the edit and shadow avatars and the name list receive the new set. Position and
        /// ball binding are then reapplied to the edit avatar.
        /// </summary>
        public void push_set(string _name, AniSet _set)
        {
            m_avatar.push_set(_name, _set.clone(true));  
            m_shadow_avatar.push_set(_name, _set.clone(true));

            m_ani_list.Add(_name);
            m_avatar.set_pos(new Vector3(47, 0, 25));
            m_shadow_avatar.set_pos(new Vector3(47, 0, 25));
            m_avatar.bound_edit_ball(AvatarMaker.get_single().m_ball);
        }
        
        public NaAvatar get_avatar()
        {
            return m_avatar;
        }
        /// <summary>
        /// Positions in m_ani_list and m_face_list.
        /// </summary>
        int m_current_index = 0;
        int m_face_index = 0;

        /// <summary>
        /// Absolute frame numbers. The offset passed to frame_step is m_frame_index minus
        /// m_begin_frame.
        /// </summary>
        int m_frame_index = 0;
        int m_begin_frame =0;
        int m_end_frame = 0;

        bool m_shodow = false;
        bool m_col = false;

        bool m_mirror_show = false;
        List<NaAvatar> m_mirror_list = new List<NaAvatar>();      
        bool m_ani_active = true;
        /// <summary>
        /// Advances every avatar except the base one by the frame time, then handles this frame's
        /// keys. Only the edit avatar gets edit_update(true).
        /// </summary>
        public void update()
        {
            m_avatar.update(Time.deltaTime);
            m_avatar.edit_update(true);
            m_shadow_avatar.update(Time.deltaTime);
            foreach (NaAvatar _item in m_mirror_list)
            {
                _item.update(Time.deltaTime);
                _item.edit_update(false);
            }
            // Space pauses or resumes playback on the edit, shadow and mirror avatars together.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                    m_ani_active = !m_ani_active;
                    m_avatar.swith_active(m_ani_active);
                    m_shadow_avatar.swith_active(m_ani_active);
                    foreach (NaAvatar _item in m_mirror_list)
                    {
                        _item.swith_active(m_ani_active);
                    }
            }
            // Up and Down cycle through animations with wrap-around: from index 0, Up goes to
            // Count - 1.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                m_current_index--;
                if (m_current_index < 0)
                {
                    m_current_index = m_ani_list.Count-1;
                }                
                refresh_index();
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                m_current_index++;
                if (m_current_index > m_ani_list.Count - 1)
                {
                    m_current_index = 0;
                }
                refresh_index();
            }

            // Key stepping clamps at the range ends, while the < and > buttons in render wrap
            // around.
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.E))
            {
                m_frame_index--;
                if (m_frame_index < m_begin_frame)
                {
                    m_frame_index = m_begin_frame;
                }                
                refresh_frame();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow)|| Input.GetKeyDown(KeyCode.R))
            {
                m_frame_index++;
                if (m_frame_index > m_end_frame)
                {
                    m_frame_index = m_end_frame;
                }
                refresh_frame();
            }

            // Digits follow the numeric keypad layout, 8 for UP, 2 for DOWN, 7 for LEFT_UP and so
            // on. Only the first matching key in this else-if chain counts.
            if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.DOWN);
                refresh_face();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad6))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.RIGHT);
                refresh_face();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad8))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.UP);
                refresh_face();
            }

            else if (Input.GetKeyDown(KeyCode.Keypad3))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.RIGHT_DOWN);
                refresh_face();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.RIGHT_UP);
                refresh_face();
            }

            else if (Input.GetKeyDown(KeyCode.Keypad4))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.LEFT);
                refresh_face();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad7))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.LEFT_UP);
                refresh_face();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                m_face_index = m_face_list.IndexOf(AvatarFace.LEFT_DOWN);
                refresh_face();
            }

            // Re-read at the end so the index follows playback even when no key was pressed.
            m_frame_index = m_avatar.get_frame_index();
        }

        /// <summary>
        /// Draws three rows, for animation, facing and frame, each a label with &lt; and &gt;
        /// buttons. The edit avatar's own GUI goes 60 pixels below them.
        /// </summary>
        public void render(Vector2 _pos)
        {
            GUI.Label(new Rect(_pos.x, _pos.y, 100, 20), m_current_ani);
            if (GUI.Button(new Rect(_pos.x + 100, _pos.y, 20, 20), "<"))
            {
                if (m_current_index > 0)
                {
                    m_current_index--;
                }
                else
                {
                    m_current_index = m_ani_list.Count - 1;
                }
                refresh_index();
            }
            if (GUI.Button(new Rect(_pos.x + 120, _pos.y, 20, 20), ">"))
            {
                if (m_current_index < m_ani_list.Count - 1)
                {
                    m_current_index++;
                }
                else
                {
                    m_current_index = 0;
                }
                refresh_index();
            }

            GUI.Label(new Rect(_pos.x, _pos.y + 20, 100, 20), m_current_face.ToString());
            if (GUI.Button(new Rect(_pos.x + 100, _pos.y + 20, 20, 20), "<"))
            {
                if (m_face_index > 0)
                {
                    m_face_index--;
                }
                else
                {
                    m_face_index = m_face_list.Count - 1;
                }
                refresh_face();
            }
            if (GUI.Button(new Rect(_pos.x + 120, _pos.y + 20, 20, 20), ">"))
            {
                if (m_face_index < m_face_list.Count - 1)
                {
                    m_face_index++;
                }
                else
                {
                    m_face_index = 0;
                }
                refresh_face();
            }

            // The frame label is relative: with begin 10, end 15 and current 12 it reads 2/5.
            GUI.Label(new Rect(_pos.x, _pos.y + 40, 100, 20), (m_frame_index - m_begin_frame) + "/" + (m_end_frame - m_begin_frame));
            if (GUI.Button(new Rect(_pos.x + 100, _pos.y + 40, 20, 20), "<"))
            {
                if (m_frame_index > m_begin_frame)
                {
                    m_frame_index--;
                }
                else
                {
                    m_frame_index = m_end_frame;
                }
                refresh_frame();

            }
            if (GUI.Button(new Rect(_pos.x + 120, _pos.y + 40, 20, 20), ">"))
            {
                if (m_frame_index < m_end_frame)
                {
                    m_frame_index++;
                }
                else
                {
                    m_frame_index = m_begin_frame;
                }
                refresh_frame();
            }
            m_avatar.edit_render(_pos + new Vector2(0, 60));

            // Save writes the same XML twice. The first copy overwrites ani.xml in
            // Assets/Resources/xml, the file Start loads as "xml/ani". The second is a timestamped
            // copy in a Record folder beside Assets, so earlier saves are kept.
            if (GUI.Button(new Rect(Screen.width - 100, 0, 100, 40), "Save"))
            {                
                StreamWriter _writer = new StreamWriter(GameConfigBaseURLForTool + "ani.xml",
                    false, System.Text.Encoding.UTF8);
                _writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                _writer.WriteLine("<!--ani配置文件 -->");
                _writer.WriteLine("<data>");
                // The avatar writes its own sets between the opening and closing data tags.
                m_avatar.save(_writer);
                _writer.WriteLine("</data>");
                _writer.Close();

                _writer = new StreamWriter(GameConfigRecordURLForTool + "ani" + System.DateTime.Now.ToString("yyyy.MM.dd.hh.mm.ss") + ".xml",
                    false, System.Text.Encoding.UTF8);
                _writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                _writer.WriteLine("<!--ani配置文件 -->");
                _writer.WriteLine("<data>");
                m_avatar.save(_writer);
                _writer.WriteLine("</data>");
                _writer.Close();
            }

            // m_shodow is the shadow toggle; refresh_index, refresh_face and refresh_frame reapply
            // it.
            if (m_shodow)
            {
                if (GUI.Button(new Rect(Screen.width - 200, 0, 100, 40), "CloseShadow"))
                {
                    m_shodow = false;
                    m_shadow_avatar.set_render(m_shodow);
                }
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width - 200, 0, 100, 40), "OpenShadow"))
                {
                    m_shodow = true;
                    m_shadow_avatar.set_render(m_shodow);
                }
            }
        }

        /// <summary>
        /// The flag is stored in m_col because refresh_face reapplies it to the base avatar after
        /// each facing change.
        /// </summary>
        public void show_col(bool _show)
        {
            m_base_avatar.set_render(_show);
            m_col = _show;
        }
        public static string GameConfigBaseURLForTool
        {
            get
            {
                // Application.dataPath is the Assets folder in the editor, so this points at the
                // Resources/xml folder that load_xml reads.
                return Application.dataPath + "/Resources/xml/";
            }
        }
        public static string GameConfigRecordURLForTool
        {
            get
            {
                return Application.dataPath + "/../Record/";
            }
        }
        /// <summary>
        /// Plays the chosen animation looping on the edit, shadow and mirror avatars, then reloads
        /// the frame range. Visibility is set again from m_shodow and m_mirror_show.
        /// </summary>
        void refresh_index()
        {
            m_current_ani = m_ani_list[m_current_index];
            m_avatar.play(m_current_ani, true, false, -1);
            m_shadow_avatar.play(m_current_ani, true, false, -1);
            m_begin_frame = m_avatar.get_frame_begin();
            m_end_frame = m_avatar.get_frame_end();
            m_shadow_avatar.set_render(m_shodow);
            foreach (NaAvatar _item in m_mirror_list)
            {
                _item.play(m_current_ani, true, false, -1);
                _item.set_render(m_mirror_show);
            }
        }

        /// <summary>
        /// The frame range is read again after change_face. The base avatar follows the facing and
        /// keeps the m_col setting.
        /// </summary>
        void refresh_face()
        {
            m_current_face = m_face_list[m_face_index];
            m_avatar.change_face(m_current_face);
            m_shadow_avatar.change_face(m_current_face);
            m_begin_frame = m_avatar.get_frame_begin();
            m_end_frame = m_avatar.get_frame_end();
            m_shadow_avatar.set_render(m_shodow);
            m_base_avatar.change_face(m_current_face);
            m_base_avatar.set_render(m_col);
        }

        /// <summary>
        /// Steps each mirror to the edit avatar's current frame offset and copies its relative
        /// positions, without stepping the edit avatar itself.
        /// </summary>
        public void fix_ball_pos()
        {
            foreach (NaAvatar _item in m_mirror_list)
            {
                _item.frame_step(m_frame_index - m_begin_frame);
                _item.copy_rel_pos(m_avatar);
            }
        }
        void refresh_frame()
        {
            // The edit avatar is stepped before the mirrors, because copy_rel_pos copies from it.
            m_avatar.frame_step(m_frame_index - m_begin_frame);
            foreach (NaAvatar _item in m_mirror_list)
            {
                _item.frame_step(m_frame_index - m_begin_frame);
                _item.copy_rel_pos(m_avatar);
            }

            // The shadow shows the frame before the current one. With begin 10 and frame 12 it
            // steps to offset 1; on the first frame the offset is -1 and the shadow is hidden.
            int _shadow_frame = m_frame_index - m_begin_frame - 1;
            if (_shadow_frame >= 0)
            {
                m_shadow_avatar.set_render(m_shodow);
                m_shadow_avatar.frame_step(_shadow_frame);
                m_shadow_avatar.copy_rel_pos(m_avatar);
            }
            else
            {
                m_shadow_avatar.set_render(false);
            }
        }

        public void show_5side(bool _show)
        {
            // The flag is stored so refresh_index keeps the mirrors shown or hidden after an
            // animation change.
            m_mirror_show = _show;
            foreach (NaAvatar _item in m_mirror_list)
            {
                _item.set_render(_show);
            }
        }
    
    }
}
