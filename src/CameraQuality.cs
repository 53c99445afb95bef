/*
 * Enables and disables listed components to match the current quality level, rechecking every
 * frame but acting only when the level changes. Both lists are re-enabled first, so switching
 * levels restores anything an earlier level turned off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraQuality : MonoBehaviour {
	public List<MonoBehaviour> m_DeactivateOnLow;
	public List<MonoBehaviour> m_DeactivateOnMedium;
	/// <summary>
	/// Starts at -1, which no quality level returns, so the first check always applies a list.
	/// </summary>
	int m_CurrentQuality = -1;

	void Start () {
		DetectQuality();
	}

	void Update () {
		DetectQuality();
	}

	void DetectQuality () {
		int aCurrentQuality = QualitySettings.GetQualityLevel();

		if (m_CurrentQuality != aCurrentQuality) {
			m_CurrentQuality = aCurrentQuality;

			// Stays null on non-mobile levels 2 and above, so nothing is disabled there.
			List<MonoBehaviour> aQualityList = null;
			if (aCurrentQuality == 0 || Application.isMobilePlatform) {
				aQualityList = m_DeactivateOnLow;
			} else if (aCurrentQuality == 1) {
				aQualityList = m_DeactivateOnMedium;
			}

			EnableComponents(m_DeactivateOnLow);
			EnableComponents(m_DeactivateOnMedium);
			DisableComponents(aQualityList);
		}
	}

	void EnableComponents (List<MonoBehaviour> aList) {
		if (aList == null) {
			return;
		}

		for (int i = 0; i < aList.Count; i++) {
			aList[i].enabled = true;
		}
	}

	void DisableComponents (List<MonoBehaviour> aList) {
		if (aList == null) {
			return;
		}

		for (int i = 0; i < aList.Count; i++) {
			aList[i].enabled = false;
		}
	}
}
