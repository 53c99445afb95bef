/*
 * Shows a TextMeshPro string from the Rules section, looked up through the driver with the key
 * picked in the inspector.
 */
using UnityEngine;

public class RulesLocalizationComponent : UnityGuiLocalizationComponentTMP
{
	[Tooltip("Localization key to use.")]
	public ELocalizationSections.Rules LocalizationKey;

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
			return "Rules";
		}
	}
}
