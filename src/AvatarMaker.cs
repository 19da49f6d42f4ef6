/*
 * Scene driver for the avatar editor. Start loads the animation XML and atlases, creates one edit
 * ball and eight mirror balls, then builds an EditAvatar and a NewAniBox around it. Update
 * forwards to both and pans or zooms the panel from the keyboard, and OnGUI draws them with the
 * toggle buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;

public class AvatarMaker : MonoBehaviour
{
	static AvatarMaker instance = null;
	/// <summary>
	/// Finds the scene's AvatarMaker on first use. Unity's bool conversion treats a destroyed
	/// object as false, so a stale reference is looked up again. It logs an error and returns null
	/// when none is active.
	/// </summary>
	public static AvatarMaker get_single()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(AvatarMaker)) as AvatarMaker;
			if (!instance)
			{
				Debug.LogError("There needs to be one active AvatarMaker script on a GameObject in your scene.");
			}
		}

		return instance;
	}

    private EditAvatar m_avatar;
    public GameObject global_fx_root;    
    private NewAniBox m_new_box = null;
    public NBall m_ball;
    const float mc_scale_speed = 1;
    const float mc_move_speed = 800;
    /// <summary>
    /// Panel zoom factor, which Update keeps between 0.1 and 4.
    /// </summary>
    float m_scale = 2;
    bool m_show_col = false;
    public Transform m_panel_trans;
    bool m_show_5side = false;
    public GameObject col_go;
    public GameObject[] AtalsList;
    public List<NBall> m_ball_list = new List<NBall>();
    
	// Use this for initialization
	void Start () 
	{
        // Animation data must be in AniBank first, because the EditAvatar constructor clones every
        // set from it.
        AniBank.get_single().read_xml(ResourcesLoader.get_single().load_xml("ani"));
        AtlasBank.get_single().load_ani(null, null);

        m_ball = new NBall(true);
        m_ball.set_pos(new Vector3(47, 0, 25));
        // Eight balls, one per mirror. EditAvatar indexes this list by mirror number 0 to 7.
        for (int i = 0; i < 8;++i )
        {
            NBall ball = new NBall(true);
            ball.set_pos(new Vector3(47, 0, 25));
            m_ball_list.Add(ball);
        }
        // Created last, because the EditAvatar constructor reads m_ball, m_ball_list and
        // global_fx_root through get_single.
        m_avatar = new EditAvatar();
        m_new_box = new NewAniBox(m_avatar);
	}
	
	// Update is called once per frame
	void Update () 
	{
        m_avatar.update();
        m_new_box.update();

        if (Input.GetKey(KeyCode.KeypadPlus))
        {
            // Zoom changes by mc_scale_speed per second. At 60 fps each frame adds about 0.017, so
            // going from 2 to the cap of 4 takes about two seconds.
            m_scale += mc_scale_speed * Time.deltaTime;
            if (m_scale > 4)
                m_scale = 4;
            m_panel_trans.localScale = new Vector3(m_scale, m_scale, 1);
        }
        if (Input.GetKey(KeyCode.KeypadMinus))
        {
            m_scale -= mc_scale_speed * Time.deltaTime;
            if (m_scale < 0.1f)
                m_scale = 0.1f;
            m_panel_trans.localScale = new Vector3(m_scale, m_scale, 1);
        }
        if (Input.GetKey(KeyCode.W))
        {
            // Each key shifts the panel by mc_move_speed units per second: W lowers y, S raises
            // it, A raises x and D lowers it.
            m_panel_trans.localPosition += new Vector3(0, -mc_move_speed * Time.deltaTime, 0);
        }
        if (Input.GetKey(KeyCode.S))
        {
            m_panel_trans.localPosition += new Vector3(0, mc_move_speed * Time.deltaTime, 0);
        }
        if (Input.GetKey(KeyCode.A))
        {
            m_panel_trans.localPosition += new Vector3(mc_move_speed * Time.deltaTime, 0, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            m_panel_trans.localPosition += new Vector3(-mc_move_speed * Time.deltaTime, 0, 0);
        }
	}
    void OnGUI()
    {
        m_avatar.render(Vector2.zero);
        m_new_box.render();

        // These buttons share the top-right strip with EditAvatar's Save at width-100 and its
        // shadow toggle at width-200.
        if (GUI.Button(new Rect(Screen.width - 400, 0, 100, 40), "New"))
        {
            m_new_box.show();
        }

        if (m_show_col)
        {
            if (GUI.Button(new Rect(Screen.width - 300, 0, 100, 40), "CloseCol"))
            {
                m_show_col = false;
                m_avatar.show_col(false);
            }
        }
        else
        {
            if (GUI.Button(new Rect(Screen.width - 300, 0, 100, 40), "ShowCol"))
            {
                m_show_col = true;
                m_avatar.show_col(true);
            }
        }

        // The toggle shows or hides the mirror avatars and their balls together, keeping
        // m_show_5side in step.
        if (m_show_5side)
        {
            if (GUI.Button(new Rect(Screen.width - 100, 40, 100, 40), "Close5Side"))
            {
                m_show_5side = false;
                m_avatar.show_5side(false);
                foreach (NBall _ball in m_ball_list)
                {
                    _ball.set_render(false);
                }
            }
        }
        else
        {
            if (GUI.Button(new Rect(Screen.width - 100, 40, 100, 40), "Show5Side"))
            {
                m_show_5side = true;
                m_avatar.show_5side(true);
                foreach (NBall _ball in m_ball_list)
                {
                    _ball.set_render(true);
                }
            }
        }
    }
    public void fix_ball_pos()
    {
        m_avatar.fix_ball_pos();
    }
}
