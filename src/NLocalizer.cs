/*
 * Loads tab-separated localization tables into an id-keyed dictionary and applies entries to
 * UILabel components. Each line becomes an NLocalizeElement whose columns are id, font-size code,
 * then text columns selected at read time by the current locale value. NLocalizer is a lazily
 * created singleton: init must run once before lookups succeed, init_hotfix and append then add or
 * replace entries, and until init every lookup yields an empty default element.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NLocalizeElement
{
	private int m_id = -1;
	private int m_font_size = 1;
	/// <summary>
	/// All columns of the source line; null means the element carries no text and has_value is
	/// false.
	/// </summary>
	private string[] m_info;

	public NLocalizeElement()
	{
		m_id = 0;
		m_font_size = 1;
		m_info = null;
	}

	public NLocalizeElement(GameCore.Local _local, string _str)
	{
		// Literal "/n" sequences become real line breaks before splitting; e.g. "12\t1\tHi/nthere"
		// yields id 12, size code 1 and text "Hi\nthere".
		_str = _str.Replace("/n","\n").Replace("'", "'");
		string[] strs = _str.Split('\t');

		if( (int)strs.Length < 3 )
		{
			return ;
		}

		if(	!int.TryParse(strs[0], out m_id) )
		{
			m_id = -1;
			return ;
		}
		
		// An unparsable size column falls back to code 1 rather than rejecting the line.
		if(	!int.TryParse(strs[1], out m_font_size) )
		{
			m_font_size = 1;
		}
		m_info = strs;
				
	}
	
	public bool has_value()
	{
		return m_info != null;
	}

	public int get_id()
	{
		return m_id;
	}

	public string get_info()
	{
		if(m_info== null)
		{
			return string.Empty;
		}
		// The locale value is used directly as the column index, so values 0 and 1 would return
		// the id and size columns; a locale with no column logs a warning and returns empty.
		if((int)m_info.Length> (int)(GameCore.Config.mCurLocal))
		{
			return m_info[(int)GameCore.Config.mCurLocal];
		}
		Debug.LogWarning( GameCore.Config.mCurLocal + " " + m_id + "  is null!!" );
		return string.Empty;
	}

	public void SetFont(UILabel label, bool use_dyn_font = false, bool font_style_on = false)
	{
		if (use_dyn_font && font_style_on)
		{
			label.font = NLocalizeBank.Instance.dynamic_font_d;
		}
		else if (use_dyn_font)
		{
			label.font = NLocalizeBank.Instance.dynamic_font;
		}
		else if (font_style_on)
		{
			label.font = NLocalizeBank.Instance.static_font_d;
		}
		else
		{
			label.font = NLocalizeBank.Instance.static_font;
		}

		// Scale is the bank offset times the size code's factor; with the default 1.4 offset, code
		// 1 gives 30.8 per axis, and any code outside 1 to 5 leaves the bare offset.
		Vector3 newScale = NLocalizeBank.Instance.fontScaleOffset;
		switch (m_font_size)
		{
			case 1:
				newScale *= 22f;
				break;
			case 2:
				newScale *= 20f;
				break;
			case 3:
				newScale *= 24f;
				break;
			case 4:
				newScale *= 30f;
				break;
			case 5:
				newScale *= 32f;
				break;
		}

		label.transform.localScale = newScale;
		label.MarkAsChanged();
	}

	public void SetText(UILabel label, params object[] args)
	{
		if (label == null || m_info == null)
		{
			return ;
		}

		if (args == null || args.Length == 0)
		{
			label.text = get_info();
		}
		else
		{
			// A placeholder beyond the supplied arguments makes string.Format throw.
			label.text = string.Format(get_info(), args);
		}
		label.MarkAsChanged();
	}

}


public class NLocalizer
{
	/// <summary>
	/// Set by either init overload; later init calls then return at once, and get_element serves
	/// only the default element while it is false.
	/// </summary>
	private bool m_init = false;
	private bool m_init_hotfix = false;

	private Dictionary<int, NLocalizeElement> m_element_list = new Dictionary<int, NLocalizeElement>();
	private NLocalizeElement m_default_element = new NLocalizeElement();

	/// <summary>
	/// Reused across calls, so a list returned by search is cleared and refilled by the next
	/// search.
	/// </summary>
	private List<string> m_search_result = new List<string>();
	private List<int> m_serach_id_result = new List<int>();
	
	private static NLocalizer m_single = null;
	public static NLocalizer get_single()
	{
		if( m_single == null)
		{
			m_single = new NLocalizer();
		}
		return m_single;
	}
	public static NLocalizer Instance { get { return get_single(); } }

	public void Destroy()
	{
		// Dropping the static reference makes the next get_single build a fresh, uninitialized
		// table.
		m_single = null;
	}

	public void init(GameCore.Local _local, string _msglist)
	{
		if (m_init)
		{
			return;
		}
		
		m_default_element = new NLocalizeElement();

		if (null != _msglist)
		{
			string[] mgs = _msglist.Split('\n');
			// Starting at 1 treats the first line as a header that is never loaded.
			for (int i = 1; i < (int)mgs.Length; i++)
			{
				NLocalizeElement element = new NLocalizeElement(_local, mgs[i]);

				if (element.has_value())
				{
					// On duplicate ids the first line wins and later ones are only logged.
					if (!m_element_list.ContainsKey(element.get_id()))
					{
						m_element_list.Add(element.get_id(), element);
					}
					else
					{
						UnityEngine.Debug.Log("MsgID:" + element.get_id() + " exist! " + element.get_info());
					}
				}
			}
		}

		m_init = true;
	}

    public void Switch()
    {

    }

	public void init(GameCore.Local _local, TextAsset _msglist)
	{
		if (m_init)
		{
			return;
		}
		
		m_default_element = new NLocalizeElement();

		if (_msglist != null)
		{
			string[] mgs = _msglist.text.Split('\n');
			for (int i = 1; i < (int)mgs.Length; i++)
			{
				NLocalizeElement element = new NLocalizeElement(_local, mgs[i]);

				if (element.has_value())
				{
					if (!m_element_list.ContainsKey(element.get_id()))
					{
						m_element_list.Add(element.get_id(), element);
					}
					else
					{
						UnityEngine.Debug.Log("MsgID:" + element.get_id() + " exist! " + element.get_info());
					}
				}
			}
		}

		m_init = true;
	}

	public void init_hotfix(GameCore.Local _local, string _msglist)
	{
		// Hotfix data needs the base table loaded first; called earlier it logs and does nothing.
		if (!m_init)
		{
			Debug.LogWarning("XYZ: fatal error! MsgList has not been initialized yet, but someone tries to make the hotfix one initialize first!");
			return;
		}

		if (null != _msglist)
		{
			string[] mgs = _msglist.Split('\n');
			for (int i = 1; i < (int)mgs.Length; i++)
			{
				NLocalizeElement element = new NLocalizeElement(_local, mgs[i]);

				if (element.has_value())
				{
					if (!m_element_list.ContainsKey(element.get_id()))
					{
						m_element_list.Add(element.get_id(), element);
					}
					else
					{
						// Unlike init, a duplicate id here replaces the entry, so hotfix rows
						// override base rows.
						m_element_list[element.get_id()] = element;
					}
				}
			}
		}

		m_init_hotfix = true;
	}
	
	public string get_info(int _id)
	{
		return get_element(_id).get_info();
	}

	public string get_info(string _info)
	{
		return _info;
	}

	public string get_format_info(int _id, string arg1, string arg2, string arg3)
	{
		return string.Format(get_info(_id), arg1, arg2, arg3);
	}

	public string get_format_info(int _id, string arg1, string arg2)
	{
		return string.Format(get_info(_id), arg1, arg2);
	}

	public string get_format_info(int _id, string arg1)
	{
		return string.Format(get_info(_id), arg1);
	}

	public string get_format_info(int _id, int arg1)
	{
		return string.Format(get_info(_id), arg1);
	}

	public string get_format_info(int _id, float arg1)
	{
		return string.Format(get_info(_id), arg1);
	}
	
	public NLocalizeElement get_element(int _id)
	{
		// Before init every id maps to the shared empty default element, with no warning.
		if (! m_init)
		{
			return m_default_element;
		}

		if (m_element_list.ContainsKey(_id))
		{
			return m_element_list[_id];
		}

		Debug.LogWarning("MsgList " + _id + " is NULL");

		return m_default_element;
	}

	public List<string> search(string _str)
	{
		m_search_result.Clear();
		m_serach_id_result.Clear();
		foreach (KeyValuePair<int, NLocalizeElement> kvp in m_element_list)
		{
			// Substring match against the current locale's text only; each hit goes into both
			// lists at the same index, keeping search results and get_search_id_list aligned.
			if (kvp.Value.get_info().Contains(_str))
			{
				m_serach_id_result.Add(kvp.Key);
				m_search_result.Add(kvp.Value.get_info() + "  [" + kvp.Key + "]");
			}
		}

		return m_search_result;
	}

	public List<int> get_search_id_list()
	{
		return m_serach_id_result;
	}

	public bool is_init_hotfix()
	{
		return m_init_hotfix;
	}

	public void append(GameCore.Local _local, TextAsset _msglist)
	{
		append(_local, _msglist.text);
	}

	/// <summary>
	/// Needs no prior init and overwrites existing ids; the first line is still skipped as a
	/// header.
	/// </summary>
	public void append(GameCore.Local _local, string _msglist)
	{
		if (null != _msglist)
		{
			string[] mgs = _msglist.Split('\n');
			for (int i = 1; i < (int)mgs.Length; i++)
			{
				NLocalizeElement element = new NLocalizeElement(_local, mgs[i]);
				
				if (element.has_value())
				{
					m_element_list[element.get_id()] = element;
				}
			}
		}
	}
}
