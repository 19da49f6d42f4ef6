/*
 * Match test harness. Start sets up localisation, replay info, static data and the animation
 * banks, and ani_finish sets m_loaded when the atlases are ready; OnGUI shows nothing until then.
 * The Net button stores the typed server address, saves it to PlayerPrefs and starts a WWW request
 * that Update polls. The Local button takes a replay report from the bundled replay XML. Both
 * paths end in begin_game, which instantiates pref beside this object.
 */
using UnityEngine;
using NetworkFrame;
using meltania;
using Extentions;

public class TestMatch : MonoBehaviour
{
	bool m_loaded = false;
	public GameObject pref;
	GameObject m_pref;
	bool m_in_playing = false;
	WWW m_www = null;
	string m_ip = "http://192.168.59.118:1337/";
	public TextAsset msg_list;

    // Use this for initialization
    void Start()
    {
        NLocalizer.get_single().init(GameCore.Local.Local_CN, msg_list);
        GameCore.GameInfo.mReplayInfo = new MsgReplay(true);

        StaticDataObject obj = Resources.Load("StaticData/StaticData") as StaticDataObject;
        GameCore.NewStaticData.Instance.Load(obj);

        AniBank.get_single().read_xml(ResourcesLoader.get_single().load_xml("ani"));
        FxBank.get_single().read_xml(ResourcesLoader.get_single().load_xml("fx"));
        AtlasBank.get_single().load_ani(null, ani_finish);

        // The last address entered is restored from PlayerPrefs, where the Net button saves it.
        m_ip = PlayerPrefs.GetString("TestMatchIp","http://192.168.59.118:1337/");
        GameCore.GameInfo.mDebug = true;
    }

	void ani_finish()
	{
        Debug.Log("==========");
		m_loaded = true;
		
	}

    void OnGUI()
    {
		if(!m_loaded)
			return;

		// The address field and buttons show only while no match is playing; Escape in Update
		// clears m_in_playing to bring them back.
		if(!m_in_playing)
		{
            float left = Screen.width/2f - 100f;
            m_ip = GUI.TextArea(new Rect(left, Screen.height / 2f - 30f, 200f, 30f), m_ip);
            if (GUI.Button(new Rect(left + 200f, Screen.height / 2f - 30f, 100f, 30f), "Net"))
            {
                if (m_pref == null)
                {
                    GameCore.GameInfo.mServerIp = m_ip;
                }
                else
				{
                    GameCore.GameInfo.mServerIp = m_ip;
				}
                
				GameCore.GameInfo.mNet = true;
                m_in_playing = true;
                PlayerPrefs.SetString("TestMatchIp", m_ip);
                begin_load();
            }
            if (GUI.Button(new Rect(left + 200f, Screen.height / 2f, 100f, 30f), "Local"))
            {
                m_in_playing = true;
                // The Local path uses the first msg node under data, while begin_load's
                // non-network branch uses the third.
                GameCore.GameInfo.mReplayInfo.fighting.report = ResourcesLoader.get_single().load_xml("replay").SelectSingleNodeEx("data").SelectNodesEx("msg").ElementAtEx(0).InnerText();
                begin_game();
            }
        }

		GUI.contentColor = Color.green;
		string str = "W:"+Screen.width+"  H:"+Screen.height;
		GUI.Label(new Rect(0,Screen.height-20,500,20),str);
    }

	void Update()
	{
        AtlasBank.get_single().update();
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			m_in_playing = false;
		}

		if(m_www != null)
		{
			// An error still starts the game, with whatever report is already set; on success the
			// response text becomes the report.
			if(m_www.error != null)
			{
				Debug.Log(m_www.error);
                begin_game();
			}
			else
			{
				if(m_www.isDone)
				{
					GameCore.GameInfo.mReplayInfo.fighting.report = m_www.text;
					Debug.Log(GameCore.GameInfo.mReplayInfo.fighting.report);
					begin_game();

				}
			}
		}

	}

	void begin_load()
	{
        if (GameCore.GameInfo.mNet)
        {
            m_www = new WWW(GameCore.GameInfo.mServerIp);
        }
        else
        {

            GameCore.GameInfo.mReplayInfo.fighting.report = ResourcesLoader.get_single().load_xml("replay").SelectSingleNodeEx("data").SelectNodesEx("msg").ElementAtEx(2).InnerText();
        }
	}

	void begin_game()
	{
		// Disposing and clearing m_www here stops Update from polling the finished request and
		// starting the game again.
		if(m_www != null)
		{
			m_www.Dispose();
			m_www = null;
		}
		m_pref = Instantiate(pref,Vector3.zero,Quaternion.identity) as GameObject;
		// Parented to this object's parent and reset to local origin and unit scale.
		m_pref.transform.parent = this.transform.parent;
		m_pref.transform.localPosition = Vector3.zero;
		m_pref.transform.localScale = Vector3.one;
		
		
	}
}
