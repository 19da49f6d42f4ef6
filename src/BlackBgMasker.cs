/*
 * Shows a dimming sprite and its blocking collider while any caller holds an open mask request,
 * counted per control name. Callers reach the scene instance through get_single and raise or lower
 * the count with AddMaskCount. Update turns the count into the sprite and collider state every
 * frame, and Reset drops every request and restores the starting position.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackBgMasker : MonoBehaviour {
	public UISprite MaskSprite;
	public BoxCollider MaskCollider;
	/// <summary>
	/// Filled on the first get_single call by searching the scene, then reused; it stays null, and
	/// an error is logged on each call, while no BlackBgMasker exists.
	/// </summary>
	static BlackBgMasker instance=null;

	/// <summary>
	/// Always equals the sum of the values in m_controlDict, because both change together in
	/// AddMaskCount and Reset.
	/// </summary>
	private int m_count = 0;
	private Dictionary<string, int> m_controlDict = new Dictionary<string, int>();
	private Vector3 m_origLocalPosition = Vector3.zero;

	public static BlackBgMasker get_single(){
		if(!instance) {
			instance = FindObjectOfType(typeof(BlackBgMasker)) as BlackBgMasker;
			if (!instance) {
				Debug.LogError("There needs to be one active test script on a BlackBgMasker in your scene.");
			}
		}
		
		return instance;
	}
	void Start () {
		m_origLocalPosition = gameObject.transform.localPosition;
	}

	void Update () {
		if(m_count > 0) {
			EnableMask(true);
		}
		else {
			EnableMask(false);
		}
	}

	private void EnableMask(bool enabled) {
		MaskSprite.enabled = enabled;
		MaskCollider.enabled = enabled;
	}

	public void Reset() {
		m_count = 0;
		m_controlDict.Clear();
		gameObject.transform.localPosition = m_origLocalPosition;
		EnableMask(false);
	}

	public void AddMaskCount(string controlName, bool positive, float zoffset=0.0f) {
		if (positive) {
			if (m_controlDict.ContainsKey (controlName)) {
				m_controlDict[controlName] = m_controlDict[controlName] + 1;
			} else {
				m_controlDict.Add(controlName, 1);
			}
			m_count++;
			// Only x and y are kept, so the z offset of the most recent positive request wins, and
			// a release never moves the mask back.
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,zoffset);
		}
		else {
			// A release for a name with no open requests is ignored, so an extra release cannot
			// push m_count below zero or hide the mask while other names still hold it.
			if (m_controlDict.ContainsKey (controlName) && m_controlDict[controlName]>0) {
				m_controlDict[controlName] = m_controlDict[controlName] - 1;
				m_count--;
			}
		}
	}
}
