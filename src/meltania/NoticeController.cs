/*
 * Shows a horizontal list of notices from the server. On Awake the controller finds its grid under
 * a fixed child path and sends a NOTICEMESSAGE request. ok_del fills one NoticeUnit per returned
 * notice, creating units only when the pool is too small and hiding the surplus, and error_del
 * reports failures. Each NoticeUnit owns one clone of the prefab and routes its button to the
 * controller's OnClick, keyed by row index.
 */
using UnityEngine;

using System.Collections.Generic;

using UIManager;
using NetworkFrame;

using LuaInterface;

namespace meltania
{
    public class NoticeUnit
    {
        private Transform m_parent;
        private GameObject m_go;

        private UILabel m_title;
        private UILabel m_info;
        private UILabel m_time;
        private GameObject m_button;

        string m_att1;

        public NoticeUnit(GameObject _pef,Transform _root)
        {
            m_go = GameObject.Instantiate(_pef) as GameObject;
            m_go.transform.parent = _root;
            // Placeholder position; update_info sets the real one.
            m_go.transform.localPosition = Vector3.one;
            m_go.transform.localScale = Vector3.one;

            m_title = m_go.transform.FindChild("Title").GetComponent<UILabel>();
            m_info = m_go.transform.FindChild("Info").GetComponent<UILabel>();
            m_time = m_go.transform.FindChild("Time").GetComponent<UILabel>();
            m_button = m_go.transform.FindChild("Button").gameObject;
        }

        public void update_info(int _index,NoticeMsgInfo _info)
        {
            // Rows sit 250 apart; for example, index 2 is at x = 500.
            m_go.transform.localPosition = new Vector3(_index * 250, 0, 0);

            m_title.text = _info.l;
            m_info.text = _info.m;
            // t is a Unix timestamp and is shown as a yyyy-MM-dd date.
            m_time.text = Utility.ConvertFromUnixTimestamp(_info.t).ToString("yyyy-MM-dd");

            m_button.GetComponent<UIButtonKeyMessage>().target = NoticeController.get_single().gameObject;
            m_button.GetComponent<UIButtonKeyMessage>().functionName = "OnClick";
            // The key is the row index, which matches the notice's position in the reply.
            m_button.GetComponent<UIButtonKeyMessage>().key = _index;
        }
        
        public void set_enable(bool _enable)
        {
            m_go.SetActive(_enable);
        }
    }
}

public class NoticeController : MonoBehaviour
{
    public GameObject pref;

    private Transform m_member_root;

    private List<meltania.NoticeUnit> m_notice_list = new List<meltania.NoticeUnit>();

    private static NoticeController instance = null;
    /// <summary>
    /// Finds the scene's controller on first use and caches it. Unity's overloaded null test also
    /// starts a new search once the cached one is destroyed. Logs an error and returns null when
    /// none exists.
    /// </summary>
    public static NoticeController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(NoticeController)) as NoticeController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a NoticeController in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {
        // Requires this exact child path under the controller.
        m_member_root = transform.FindChild("Offset").FindChild("Window Root").FindChild("UIPanel (Clipped View)").FindChild("UIGrid");
              
        refresh_data();
    }

    void close_b()
    {
        UIHandler.Instance.HideControl("NoticeControl");
    }


    void refresh_data()
    {
        NetworkArgument arguemnt = new NetworkArgument();
        arguemnt.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arguemnt.AddParam("thetype", "0");
        arguemnt.AddParam("ind", "0");

        NetworkHandler.Instance.Request((uint)NetworkCommand.NOTICEMESSAGE, arguemnt, this.ok_del, this.error_del);
    }

    void ok_del(uint msgId, object msg)
    {
        NoticeMsgRoot root = (NoticeMsgRoot)msg;

        int index = 0;
        foreach (var item in root.data)
        {
            // Units are reused across replies; a new one is made only when the reply has more
            // notices than the pool holds.
            if (m_notice_list.Count <= index)
            {
                m_notice_list.Add(new meltania.NoticeUnit(pref, m_member_root));
            }
            m_notice_list[index].update_info(index, item);
            m_notice_list[index].set_enable(true);
            ++index;
        }

        for (int i = index; i < m_notice_list.Count; ++i)
        {
            m_notice_list[i].set_enable(false);
        }
    }

    void error_del(uint msgId, object err)
    {
        ErrMessage level = (ErrMessage)err;
        // Errors with code 201 are dropped without a dialog; any other code shows the server's
        // message.
        if (level.code != 201)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
        }
    }
}
