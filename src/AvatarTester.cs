/*
 * Debug panel that recolours four avatar sprites from typed RGB text, pauses or resumes their
 * effects, and scales this object. OnGUI draws the fields and buttons on each GUI event, and
 * Update handles the keypad plus/minus and Space shortcuts. m_play and m_s are shared by both
 * paths, so a button press and a key press stay in step: Space after clicking Stop resumes, and
 * zoom steps from either source add up.
 */
using UnityEngine;

public class AvatarTester : MonoBehaviour {

	public UISprite body_spirit;
	public UISprite cloth_spirit;
	public UISprite ball_spirit;
	public UISprite shoe_spirit;
	
	/// <summary>
	/// Each field holds "r,g,b" text as typed; it is parsed only when Change is pressed.
	/// </summary>
	string body_c = "255,255,255";
	string cloth_c = "255,255,255";
	string shoe_c = "255,255,255";
	string ball_c = "255,255,255";
	
	bool m_play = true;
	/// <summary>
	/// Current uniform scale of this transform on x and y; z stays 1.
	/// </summary>
	float m_s = 1f;
	
	void OnGUI()
	{
		GUI.Box(new Rect(0,0,200,200),string.Empty);
		
		GUI.Label(new Rect(0,0,100,30),"BodyColor:");
		body_c = GUI.TextArea(new Rect(100,0,100,20),body_c);
		GUI.Label(new Rect(0,30,100,30),"ClothColor:");
		cloth_c = GUI.TextArea(new Rect(100,30,100,20),cloth_c);
		GUI.Label(new Rect(0,60,100,30),"ShoeColor:");
		shoe_c = GUI.TextArea(new Rect(100,60,100,20),shoe_c);
		GUI.Label(new Rect(0,90,100,30),"BallColor:");
		ball_c = GUI.TextArea(new Rect(100,90,100,20),ball_c);
		
		if(GUI.Button(new Rect(0,120f,100,30),"Change"))
		{
			// A field is applied only if it splits into exactly three integers; otherwise that
			// sprite keeps its colour and the other fields are still processed. Channels are
			// divided by 256, so 255 gives about 0.996 and 128 gives 0.5.
			string[] strs = body_c.Split(new char[]{','});
			int r,g,b;
			if(strs.Length == 3 && int.TryParse(strs[0],out r) && int.TryParse(strs[1],out g) && int.TryParse(strs[2],out b))
			{
				body_spirit.color = new Color(r/256f,g/256f,b/256f);
			}
			
			strs = cloth_c.Split(new char[]{','});
			if(strs.Length == 3 && int.TryParse(strs[0],out r) && int.TryParse(strs[1],out g) && int.TryParse(strs[2],out b))
			{
				cloth_spirit.color = new Color(r/256f,g/256f,b/256f);
			}
			
			strs = shoe_c.Split(new char[]{','});
			if(strs.Length == 3 && int.TryParse(strs[0],out r) && int.TryParse(strs[1],out g) && int.TryParse(strs[2],out b))
			{
				shoe_spirit.color = new Color(r/256f,g/256f,b/256f);
			}
			
			strs = ball_c.Split(new char[]{','});
			if(strs.Length == 3 && int.TryParse(strs[0],out r) && int.TryParse(strs[1],out g) && int.TryParse(strs[2],out b))
			{
				ball_spirit.color = new Color(r/256f,g/256f,b/256f);
			}			
		}
		
		// One button slot toggles between Stop and Play, chosen by m_play, and calls set_stop on
		// the UIFx of all four sprites.
		if(m_play)
		{
			if(GUI.Button(new Rect(100,120f,100,30),"Stop(Space)"))
			{
				body_spirit.GetComponent<UIFx>().set_stop(true);
				cloth_spirit.GetComponent<UIFx>().set_stop(true);
				ball_spirit.GetComponent<UIFx>().set_stop(true);
				shoe_spirit.GetComponent<UIFx>().set_stop(true);
				m_play = false;
			}
		}
		else
		{
			if(GUI.Button(new Rect(100,120f,100,30),"Play(Space)"))
			{
				body_spirit.GetComponent<UIFx>().set_stop(false);
				cloth_spirit.GetComponent<UIFx>().set_stop(false);
				ball_spirit.GetComponent<UIFx>().set_stop(false);
				shoe_spirit.GetComponent<UIFx>().set_stop(false);
				m_play = true;
			}
		}
		if(GUI.Button(new Rect(0,150,100,30),"ZoomIn(+)"))
		{
			// Each press moves m_s by 0.1 with no bounds, so from 1 two ZoomIn presses give 1.2.
			m_s += 0.1f;
			transform.localScale = new Vector3(m_s,m_s,1f);		
		}
		if(GUI.Button(new Rect(100,150,100,30),"ZoomOut(-)"))
		{
			m_s -= 0.1f;
			transform.localScale = new Vector3(m_s,m_s,1f);
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			m_s += 0.1f;
			transform.localScale = new Vector3(m_s,m_s,1f);		
		}
		if(Input.GetKeyDown(KeyCode.KeypadMinus))
		{
			m_s -= 0.1f;
			transform.localScale = new Vector3(m_s,m_s,1f);
		}		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(m_play)
			{
				body_spirit.GetComponent<UIFx>().set_stop(true);
				cloth_spirit.GetComponent<UIFx>().set_stop(true);
				ball_spirit.GetComponent<UIFx>().set_stop(true);
				shoe_spirit.GetComponent<UIFx>().set_stop(true);
				m_play = false;
			}
			else
			{
				body_spirit.GetComponent<UIFx>().set_stop(false);
				cloth_spirit.GetComponent<UIFx>().set_stop(false);
				ball_spirit.GetComponent<UIFx>().set_stop(false);
				shoe_spirit.GetComponent<UIFx>().set_stop(false);
				m_play = true;
			}
		}
	}
}
