/*
 * Immediate-mode GUI dialog for adding a named animation set to an edited avatar. After show,
 * render draws a centered 400 by 300 box with name, frame count and ball fields, and like any GUI
 * call it must run from an OnGUI callback. Confirming checks the name, loads the animation object,
 * registers its atlas and pushes a new AniSet, while Cancel only hides the box.
 */
using UnityEngine;
using System.Collections.Generic;

namespace meltania
{
    public class NewAniBox
    {
        private bool m_show;
        private string m_name = "enter_name";
        /// <summary>
        /// Raw text of the frame field, kept separately so invalid typing stays visible while
        /// m_frame_num keeps the last valid count.
        /// </summary>
        private string m_frame_num_str = "5";
        private int m_frame_num = 5;
        /// <summary>
        /// Never changed here; every created set gets hit frame 1.
        /// </summary>
        private int m_hit_frame = 1;
        private bool m_has_ball = false;
        private string m_msg = string.Empty;
        private EditAvatar m_avatar;

        public NewAniBox(EditAvatar _ea)
        {
            m_avatar = _ea;
        }

        public void render()
        {
            if (m_show)
            {
                GUI.Box(new Rect(Screen.width / 2f - 200f, Screen.height / 2f - 150f, 400f, 300f), "CreateAni");


                GUI.Label(new Rect(Screen.width / 2f - 180f, Screen.height / 2f - 130f, 80f, 20f), "Name");
                m_name = GUI.TextArea(new Rect(Screen.width / 2f - 120f, Screen.height / 2f - 130f, 100f, 20f), m_name);

                GUI.Label(new Rect(Screen.width / 2f - 180f, Screen.height / 2f - 110f, 80f, 20f), "frame");
                string temp = GUI.TextArea(new Rect(Screen.width / 2f - 120f, Screen.height / 2f - 110f, 100f, 20f), m_frame_num_str);
                if (temp != m_frame_num_str)
                {
                    m_frame_num_str = temp;
                    int n;
                    // Only positive integers are taken; e.g. "0" or "abc" leaves the count at its
                    // previous value.
                    if (int.TryParse(temp, out n))
                    {
                        if (n > 0)
                            m_frame_num = n;
                    }
                }

                GUI.Label(new Rect(Screen.width / 2f - 180f, Screen.height / 2f - 90f, 80f, 20f), "ball");

                // The button shows the current state and flips it when clicked.
                if (m_has_ball)
                {
                    if (GUI.Button(new Rect(Screen.width / 2f - 120f, Screen.height / 2f - 90f, 100f, 20f), "YES"))
                    {
                        m_has_ball = false;
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width / 2f - 120f, Screen.height / 2f - 90f, 100f, 20f), "NO"))
                    {
                        m_has_ball = true;
                    }
                }

                if (GUI.Button(new Rect(Screen.width / 2f + 60f, Screen.height / 2f + 100f, 60f, 20f), "Cancel"))
                {
                    // Hides without clearing m_msg, so an old message reappears on the next show.
                    m_show = false;
                }

                if (GUI.Button(new Rect(Screen.width / 2f + 120f, Screen.height / 2f + 100f, 60f, 20f), "Ok"))
                {
                    foreach (KeyValuePair<string, AniSet> kv in m_avatar.get_avatar().get_set_dic())
                    {
                        // An existing set name aborts, and the early return also skips drawing the
                        // message this frame, so it appears on the next repaint.
                        if (m_name == kv.Key)
                        {
                            m_msg = "the name is esixt!";
                            return;
                        }
                    }


                    GameObject aa = ResourcesLoader.get_single().load_ani_go(m_name);
                    if (aa != null)
                    {
                        // The atlas is keyed by the name with an "Ani" prefix.
                        AtlasBank.get_single().push_ani_atals("Ani" + m_name, aa);

                        AniSet set = new AniSet(m_name, m_name, m_has_ball, true, 0, m_frame_num, m_hit_frame, null, null);

                        m_avatar.push_set(m_name, set);
                        m_msg = string.Empty;
                        m_show = false;
                    }
                    else
                    {
                        m_msg = "the ani resouse can not find!!";
                    }

                }

                // Red applies only to the message; resetting to white keeps later GUI drawing
                // normal.
                GUI.color = Color.red;
                GUI.Label(new Rect(Screen.width / 2f - 150f, Screen.height / 2f + 100f, 300f, 20f), m_msg);
                GUI.color = Color.white;
            }

        }

        public void update()
        {
            if (m_show)
            {
            }
        }

        public void show()
        {
            m_show = true;
        }
    }
}
