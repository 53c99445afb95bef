/*
 * Shows a TextMeshPro string from the Tutorial section, looked up through the driver with the key
 * picked in the inspector.
 */
using UnityEngine;

public class TutorialLocalizationComponent : UnityGuiLocalizationComponentTMP
{
	[Tooltip("Localization key to use.")]
	public ELocalizationSections.Tutorial LocalizationKey;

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
			return "Tutorial";
		}
	}
}
