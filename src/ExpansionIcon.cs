/*
 * Shows the shield sprite for an expansion, and hides the whole icon object when GameManager
 * returns no data for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpansionIcon : MonoBehaviour {

	public Image m_ExpansionImage;

	public void SetExpansion(EGameVersion aExpansion)
	{
		ExpansionData lExpansionData = MonoSingleton<GameManager>.Instance.GetExpansionData (aExpansion);
		if (lExpansionData == null) {
			gameObject.SetActive(false);
			return;
		}
		m_ExpansionImage.sprite = lExpansionData.m_ShieldSprite;
	}
}
