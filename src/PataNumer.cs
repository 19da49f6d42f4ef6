/*
 * Shows a non-negative integer as a centered row of digit sprites, cloning the Pref sprite
 * whenever more digits are needed. set_number lays out a value at once. shut_down starts a count
 * toward a new target that Update advances step by step. One second after the target is reached,
 * Update hides the row. A negative number hides every sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;

public class PataNumer:MonoBehaviour
{
	int m_number;
	
	/// <summary>
	/// Delay between count steps; Update steps at most once per call, so in practice the count
	/// moves by one per frame.
	/// </summary>
	const float mc_time = 0.002f;
	
	const float mc_shut_time = 1.0f;
	
	int m_current;
	
	int m_target;
	
	/// <summary>
	/// Extra trailing symbol appended after the digits when negative; shut_down sets it to -1.
	/// </summary>
	int m_spec = 0;
	
	List<int> m_number_list = new List<int>();
	
	float m_tick = -1;
	
	public string tail_str = string.Empty;
    
	public UIAtlas Atals;
	
	public UISprite Pref;
	
	private List<UISprite> m_sprite_list = new List<UISprite>();
	
	float m_shut_tick = -1;
	
	public PataNumer ()
	{
	}
	
	/// <summary>
	/// A left pivot makes each sprite's localPosition its left edge, which the centering in
	/// set_number relies on.
	/// </summary>
	void Awake()
	{
		Pref.pivot = UIWidget.Pivot.Left;
		
		m_sprite_list.Add(Pref);
	}
	
	void Update()
	{
		if (m_tick > 0)
		{
			m_tick -= Time.deltaTime;
			
			if (m_tick <= 0)
			{
				// The target check comes before stepping, so the final value stays one more tick
				// before the hide timer starts.
				if (m_current == m_target)
				{
					m_tick = -1;
					
					m_shut_tick = mc_shut_time;
				}
				else
				{
					if (m_current < m_target)
					{
						m_current ++;
					}
					else
					{
						m_current --;
					}
					
					set_number(m_current, m_spec);
					
					m_tick = mc_time;
				}
			}
		}
		
		if (m_shut_tick > 0)
		{ 
		    m_shut_tick -= Time.deltaTime;
			
			if (m_shut_tick <= 0)
			{
				m_shut_tick = -1;
				
				set_number(-1);
			}
		}
	}
	
	public void set_number(int _number, int _spec = 0)
	{
		if (_number < 0)
		{
			m_number_list.Clear();
			
			foreach (UISprite _us in m_sprite_list)
			{
				_us.enabled = false;
			}
			
			return;
		}
		
		m_number = _number;
		
		if (m_number >= 0)
		{
		    m_number_list.Clear();

		    int _tmp_num = m_number;
		
		    int _num_len = 0;
		
		    // The do-while counts zero as one digit; 507 takes three passes (50, 5, 0), giving
		    // length 3.
		    do
		    {
			    _tmp_num /= 10;
			
			    _num_len ++;
            
		    }while(_tmp_num > 0);
		
		    _tmp_num = m_number;
			
		    // Peels digits from the most significant: 507 / 100 = 5, remainder 7; 7 / 10 = 0; 7 /
		    // 1 = 7, giving 5, 0, 7.
		    for (int i = 0; i < _num_len; i++)
		    {
			    int _num = _tmp_num / (int)Mathf.Pow(10, _num_len - 1 - i);
		
			    m_number_list.Add(_num);
			
			    _tmp_num = _tmp_num - _num * (int)Mathf.Pow(10, _num_len - 1 - i);
		    }
			
			if (_spec < 0)
			{
				m_number_list.Add(_spec);
			}
			
			if (m_sprite_list.Count < m_number_list.Count)
			{
				int _tmp_number = m_number_list.Count - m_sprite_list.Count;
				
				for (int i = 0; i < _tmp_number; i++)
				{
					GameObject _numer = GameObject.Instantiate(Pref.gameObject) as GameObject;
				
				    _numer.transform.parent = Pref.transform.parent;
				
				    m_sprite_list.Add(_numer.GetComponent<UISprite>());        
				}
			}
			
			for (int i = 0; i < m_sprite_list.Count; i++)
			{
				if (i < m_number_list.Count)
				{
				    m_sprite_list[i].enabled = true;
					
				    // Sprite names are the digit text plus tail_str, so the -1 symbol looks up
				    // "-1" followed by tail_str.
				    m_sprite_list[i].spriteName = m_number_list[i].ToString() + tail_str;
				
				    m_sprite_list[i].MakePixelPerfect();
				}
				else
				{
					m_sprite_list[i].enabled = false;
				}
			}
			
			// Total width is the sum of localScale.x of the used sprites; starting at minus half
			// of it centers the row on the parent's origin.
			float _tmp_targe = 0.0f;
			
			for (int i = 0; i < m_number_list.Count; i++)
			{
				_tmp_targe += m_sprite_list[i].transform.localScale.x;
			}
			
			_tmp_targe = -(_tmp_targe / 2.0f);
			
			for (int i = 0; i < m_number_list.Count; i ++)
			{
				m_sprite_list[i].transform.localPosition = new Vector3(_tmp_targe, 0);
				
				_tmp_targe += m_sprite_list[i].transform.localScale.x;
			}
		}
	}
	
	/// <summary>
	/// Counts from the shown number to _target with the -1 symbol appended. When _target already
	/// equals the shown number it does nothing, so no hide timer starts either.
	/// </summary>
	public void shut_down(int _target)
	{
		if (_target != m_number)
		{
		    m_current = m_number;
		
		    m_target = _target;
			
			m_spec = -1;
		
		    m_tick = mc_time;
		}
		
	}
	
	public void close()
	{
	    set_number(-1);
		
		m_current = m_target = -1;
		
		m_tick = -1;
	}
}
