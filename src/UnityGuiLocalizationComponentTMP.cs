/*
 * Base for the section components: text that the base class passes to SetText is written into the
 * assigned TextMeshPro label.
 */
using allalor.localization.driver;
using UnityEngine;
using TMPro;

public abstract class UnityGuiLocalizationComponentTMP : LocalizationComponentBase
{
	[Tooltip("'Text' instance to set the text on.")]
	public TextMeshProUGUI m_TextMeshPro;

	protected override void SetText(string text)
	{
		m_TextMeshPro.text = text;
	}
}
