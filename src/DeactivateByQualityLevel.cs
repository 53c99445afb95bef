/*
 * Once at start, deactivates one configured list of objects at the lowest quality level or on any
 * mobile platform, or another list at level 1, then removes this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeactivateByQualityLevel : MonoBehaviour 
{
	public List<GameObject> 	m_DeactivateOnLow;
	public List<GameObject> 	m_DeactivateOnMedium;

	void Start()
	{
		DetectQuality();
	}

	private void DetectQuality()
	{
		int lQuality = QualitySettings.GetQualityLevel();
		List<GameObject> lList = null;

		// Mobile always takes the low list whatever its level; levels 2 and up deactivate nothing.
		if (lQuality == 0 || Application.isMobilePlatform)
		{
			lList = m_DeactivateOnLow;
		}
		else if (lQuality == 1)
		{
			lList = m_DeactivateOnMedium;
		}

		DisableComponents(lList);

		Destroy(this);
	}

	private void DisableComponents(List<GameObject> aList)
	{
		if (aList == null)
		{
			return;
		}

		for (int cKey = 0; cKey < aList.Count; cKey++)
		{
			aList[cKey].SetActive(false);
		}
	}
}
