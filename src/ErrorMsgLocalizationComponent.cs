/*
 * Shows a TextMeshPro string from the Error_msg section, looked up through the driver with the key
 * picked in the inspector.
 */
using UnityEngine;

public class ErrorMsgLocalizationComponent : UnityGuiLocalizationComponentTMP
{
	[Tooltip("Localization key to use.")]
	public ELocalizationSections.Error_msg LocalizationKey;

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
			return "Error_msg";
		}
	}
}
