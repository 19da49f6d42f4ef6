/*
 * Loads effect templates from an XML document once and hands out fresh copies by name. read_xml
 * fills a name-to-template dictionary and a list of distinct atlas names, then marks the bank as
 * initialised so later calls do nothing. In fast mode it marks itself initialised without loading
 * anything. get_fx returns a clone, so each caller gets its own instance and the stored template
 * is never played directly.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Extentions;

namespace meltania
{
	public class FxBank
	{
		private bool						m_init = false;
		private Dictionary<string,NaFx>		m_fx_dic = new Dictionary<string, NaFx>();

		private List<string>					m_atlas_name_list = new List<string>();

		public FxBank(){}

		private static FxBank m_single = null;
		public static FxBank get_single()
		{
			if( m_single == null ) m_single = new FxBank();
			return m_single;
		}

		public NaFx get_fx(string _fx_name)
		{
			if( m_fx_dic.ContainsKey(_fx_name) ) return m_fx_dic[_fx_name].clone_fx();
			return null;
		}
		public void read_xml(XmlDocument _doc)
		{
			if( m_init ) return;

			if (!GameCore.GameInfo.fast_mode) {

				var doc = _doc.SelectSingleNodeEx ("data");
				XmlNodeList list = doc.SelectNodesEx ("fx");
				foreach (XmlNode node in list) {
					var name = node.SelectSingleNodeEx ("name").InnerText ();
					NaFx new_bgfx = new NaFx (node);
					// Dictionary.Add throws on a repeated name, so effect names in the XML must be
					// unique.
					m_fx_dic.Add (name, new_bgfx);
					if (!m_atlas_name_list.Contains (new_bgfx.get_atlas_name ())) {
						m_atlas_name_list.Add (new_bgfx.get_atlas_name ());
					}
				}
			}
			m_init = true;
		}

		public bool is_init()
		{
			return m_init;
		}

		public List<string> get_atlas_name_list()
		{
			return m_atlas_name_list;
		}
	}
}
