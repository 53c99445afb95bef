/*
 * Converts each localization section to its fixed section name; any value without a case throws
 * ArgumentOutOfRangeException naming the parameter.
 */
using System;

public static class ELocalizationSectionExtension
{
    public static string ToSectionString(this ELocalizationSection aSection)
    {
        switch (aSection)
        {
            case ELocalizationSection.Tutorial: return "Tutorial";
            case ELocalizationSection.UI_HUD: return "UI_HUD";
            case ELocalizationSection.Error_msg: return "Error_msg";
            case ELocalizationSection.Rules: return "Rules";
            case ELocalizationSection.Legal_Credits: return "Legal_Credits";
            default: throw new ArgumentOutOfRangeException("aSection", aSection, null);
        }
    }
}
