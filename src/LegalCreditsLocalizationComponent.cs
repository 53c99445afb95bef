/*
 * Shows a TextMeshPro string from the Legal_Credits section, looked up through the driver with the
 * key picked in the inspector.
 */
using UnityEngine;

public class LegalCreditsLocalizationComponent : UnityGuiLocalizationComponentTMP
{
	[Tooltip("Localization key to use.")]
	public ELocalizationSections.Legal_Credits LocalizationKey;

	protected override string Text
	{
		get
		{
			return ELocalizationSections.GetString(Driver, LocalizationKey);
		}
	}

	protected override string SectionName
	{
		get
		{
			return "Legal_Credits";
		}
	}
}
