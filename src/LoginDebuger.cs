/*
 * Debug panel for the login screen, reached through a lazily cached singleton. Awake shows wuider
 * in the editor, and on device builds in DM_Release mode it deactivates the whole object. switch_b
 * toggles between the debug panel and the normal login panel.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;

public class LoginDebuger : MonoBehaviour 
{
	static private LoginDebuger	instance = null;
	static public LoginDebuger get_single()
	{
		// The first call searches the scene and caches what it finds. If no instance exists, the
		// call logs an error and returns null, and the next call searches again.
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(LoginDebuger)) as LoginDebuger;
			if (instance == null)
			{
				Debug.LogError("There needs to be one active test script on a LoginDebuger in your scene.");
			}
		}
		return instance;
	}
	
	public GameObject	offset;
	public GameObject	loginOffset;
	public GameObject	unit;
	public GameObject	wuider;
	
	bool	m_open = false;
	
	List<GameObject>	m_unit_list = new List<GameObject>();
	
	void Awake()
	{
		get_single();
		if (Application.isEditor)
		{
			wuider.SetActive(true);
		}
		else
		{
			switch (GameCore.Config.mCurDevelopMode)
			{
			case GameCore.DevelopMode.DM_Release:
				gameObject.SetActive(false);
				break;
			}
		}
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	void OnNew()
	{
		ServerPageController.get_single().DebugNew();
	}
	
	void switch_b()
	{
		m_open = !m_open;
		if (m_open)
		{
			offset.SetActive(true);
			loginOffset.SetActive(false);
		}
		else
		{
			offset.SetActive(false);
			loginOffset.SetActive(true);
		}
	}
	
	public void set_info(Servers _si)
	{
		if (_si == null) return;
		foreach (GameObject _go in m_unit_list)
		{
			GameObject.Destroy(_go);
		}
		m_unit_list.Clear();
	}
}
