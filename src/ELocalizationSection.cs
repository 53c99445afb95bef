/// <summary>
/// Sections of localized text; GenericPopup looks each key up within one.
/// </summary>
public enum ELocalizationSection
{
    Tutorial,
    UI_HUD,
    Error_msg,
    Rules,
    Legal_Credits
}
