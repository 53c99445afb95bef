/*
 * Shows a TextMeshPro string from the UI_HUD section, looked up through the driver with the key
 * picked in the inspector.
 */
using UnityEngine;

public class UIHUDLocalizationComponent : UnityGuiLocalizationComponentTMP
{
	[Tooltip("Localization key to use.")]
	public ELocalizationSections.UI_HUD LocalizationKey;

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
			return "UI_HUD";
		}
	}
}
