/*
 * Drives a loading progress value that climbs toward a target. Load asks PreLoadHandler for a
 * resource, records each successful version in the ResourceChecker check list, counts each
 * completion and calls CheckFinish to move the target. The constructor sets the target to
 * c_max_progress itself, so polling get_progress reaches is_finish even if Load is never called.
 */
using UnityEngine;
using GameCore;
using ResourceLoad;

public class BeginLoader
{
	private int m_step;
	private int m_res_loaded;
	private float m_current_progress;
	private float m_target_progress;

	private void Load(string name,int version)
	{
		PreLoadHandler.Instance.LoadRes(name,version,(bool isSuccess)=>{

			if(isSuccess)
			{
				ResourceChecker.Instance.localCheckList[name] = version;
			}
			else
			{
				Debug.Log(">>>>>>>>>>>>>>>>Resource Load Fail:"+name);
			}
			++m_res_loaded;
			CheckFinish();
		});
	}

	private bool CheckFinish()
	{
		if(m_res_loaded == m_res_num)
		{
			m_step = 3;
			ResourceChecker.Instance.SaveCheckList();
			ResourceChecker.Instance.LoadingList.Clear();
			// The target sits 0.1 above c_max_progress so the climb in get_progress is sure to
			// cross the finish threshold.
			m_target_progress = c_max_progress + 0.1f;
		}
		else
		{
			ResourceChecker.Instance.SaveCheckList(30);
			// Maps completion into 0.2..1.0: with 4 resources and 2 loaded, 0.2 + 0.5 * 0.8 = 0.6.
			m_target_progress = (0.2f + ((float)m_res_loaded/(float)m_res_num)*(0.8f));
		}
		return m_current_progress >= c_max_progress;
	}

	public BeginLoader()
	{
		RightsMgr.Init();
		m_target_progress = c_max_progress;
		m_step = 3;
	}

	private int m_num = 3;
	private int m_res_num = 1;
	private const float c_speed = 2f;
	private const float c_max_progress = 1.1f;

	public float get_progress()
	{
		if(m_current_progress < m_target_progress)
		{
			// Rises by 2 per second and may overshoot the target by up to one frame's step.
			m_current_progress += Time.deltaTime*2;
		}
		return m_current_progress;
	}

	public bool is_finish()
	{
		return m_current_progress >= c_max_progress;
	}
}
