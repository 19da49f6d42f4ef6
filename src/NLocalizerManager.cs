/*
 * Holds per-label localisation records for the inspector, each wrapping a label and its localiser
 * components, plus a danger counter.
 */
using UnityEngine;
using System;

public class NLocalizerManager : MonoBehaviour
{
	[Serializable]
    public class UILableData
	{
		[HideInInspector]
		public GameObject go;
		[HideInInspector]
		public UILabel uiLabel;
		[HideInInspector]
		public UILocalize localizer;
		[HideInInspector]
		public NLocalizeAgent nLocalizer;
        [HideInInspector]
        public bool dangerous;
		public string Text {
			get { return uiLabel.text; }
			set { uiLabel.text = value; }
		}
		public string Key {
			// Returns the literal string "null" when no UILocalize is attached; ID likewise
			// returns -1 and ignores writes without an agent, while Text needs uiLabel assigned.
			get { return localizer == null ? "null" : localizer.key; }
		}
		public int ID { 
			get { return nLocalizer == null ? -1 : nLocalizer.id; }
			set { if (nLocalizer != null) nLocalizer.id = value; }
		}
	}
    public int dangerCount = 0;
    public UILableData[] Datas;

    public void SetFont(float newScale) { }
    public void SetOffset(Vector3 offset) { }
    public void SetText() { }
    public void SetDirty() { }
}
