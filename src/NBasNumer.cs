/*
 * Shows a whole number as a centred row of digit sprites, then over one second floats the row up,
 * grows it and fades it out, after which every sprite is hidden. set_point is the entry point: it
 * resets the object's scale, has set_number lay out the digits, and starts the timer that Update
 * counts down. Pref is reused as the first digit sprite. More clones of it are made only when a
 * number needs more sprites than already exist, and they are kept and reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class NBasNumer:MonoBehaviour
{
	private const float mc_time = 1f;
	
	private int m_number = 0;
	/// <summary>
	/// Negative means idle; set_point sets it to mc_time and Update counts it down.
	/// </summary>
	private float m_tick = -1f;
	
	public UIAtlas Atals;
	public UISprite Pref;

	private List<int> m_number_list = new List<int>();
	
	private List<UISprite> m_sprite_list = new List<UISprite>();
	
	private float m_up_dis = 70f;
	
	public NBasNumer()
	{
		
	}
	
	void Awake()
	{
		Pref.pivot = UIWidget.Pivot.Left;		
		m_sprite_list.Add( Pref );
	}
	
	void Update()
	{
		if(m_tick > 0f)
		{
			m_tick -= Time.deltaTime;
			if(m_tick <= 0f)
			{
				m_tick = -1f;
				set_number(-1);
			}
			else
			{
				// Progress runs from 0 to 1. For example, m_tick 0.25 gives process 0.75, height
				// 52.5, scale 1.375 and alpha 0.25.
				float process = 1 - m_tick / mc_time;
				float start = Mathf.Lerp(0,m_up_dis,process);
				float scale = Mathf.Lerp(0,0.5f,process)+1;
				float alpha = Mathf.Lerp(1,0,process);
				for( int i=0; i<m_number_list.Count;i++ )
				{
					m_sprite_list[i].transform.localPosition = new Vector3(m_sprite_list[i].transform.localPosition.x,
						start,
						m_sprite_list[i].transform.localPosition.z );
						
					// The scale goes on this whole object, not on each sprite, so the row grows
					// together.
					transform.localScale = new Vector3(scale,scale,1f);
					
					m_sprite_list[i].alpha = alpha;
				}
			}
		}
	}
	
	private void set_number( int _number, int _spec = 0 )
	{
		// A negative number clears the list and hides every sprite; set_point(-1) uses this to
		// show nothing.
		if( _number < 0 )
		{
			m_number_list.Clear();
			foreach( UISprite sprite in m_sprite_list )
			{
				sprite.enabled = false;
			}
			return;
		}
		m_number = _number;
		if( m_number >= 0 )
		{
			m_number_list.Clear();
			// A negative _spec goes in front as one more sprite, named by its ToString, for
			// example "-3".
			if( _spec < 0 )
			{
				m_number_list.Add( _spec );
			}
			
			int t_n = m_number;
			
			// The do-while makes 0 count as one digit. 405 gives wei = 3.
			int wei = 0;
			do
			{
				t_n = t_n / 10;
				wei++;
			}
			while( t_n > 0 );
			
			t_n = m_number;
			for( int i=0; i<wei; i++ )
			{
				// Digits are taken from high to low: 405 gives 4, then 0, then 5.
				int num = t_n / (int)Mathf.Pow(10f,wei-1-i);
				m_number_list.Add( num );
				t_n -= num * (int)Mathf.Pow(10f,wei-1-i);
			}
			
			if( m_sprite_list.Count < m_number_list.Count )
			{
				int more = m_number_list.Count - m_sprite_list.Count;
				for(int j=0;j<more; j++)
				{
					GameObject go = GameObject.Instantiate(Pref.gameObject) as GameObject;
					go.transform.parent = Pref.transform.parent;
					m_sprite_list.Add(go.GetComponent<UISprite>());
				}
			}
			
			for(int j=0;j<m_sprite_list.Count; j++)
			{
				if( j < m_number_list.Count )
				{
					m_sprite_list[j].alpha = 1;
					m_sprite_list[j].enabled = true;
					m_sprite_list[j].spriteName = m_number_list[j].ToString();
					m_sprite_list[j].MakePixelPerfect();
				}
				else
				{
					m_sprite_list[j].enabled = false;
				}
			}
			
			// localScale.x serves as each sprite's width. The row starts at minus half the total
			// width, so the left-pivoted sprites sit centred on x = 0.
			float start = 0;
			for(int j=0;j<m_number_list.Count; j++)
			{
				start += m_sprite_list[j].transform.localScale.x;
			}
			
			start *= -0.5f;
			
			for(int j=0; j< m_number_list.Count; j++)
			{				
				m_sprite_list[j].transform.localPosition = new Vector3(start,0,0);
				start += m_sprite_list[j].transform.localScale.x;
			}
			
		}
	}
	
	public 	void set_point( int _p )
	{
		transform.localScale = Vector3.one;
		
		set_number( _p, -3 );
		
		m_tick = mc_time;
	}
}
