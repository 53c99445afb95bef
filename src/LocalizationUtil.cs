/*
 * Looks up localized text by building a "section/key" path with the trimmed key. When the lookup
 * returns that same path, it is treated as not found and the untrimmed key itself is returned.
 */
using UnityEngine;
using LorvaTor.Localization;

public static class LocalizationUtil
{
    public static string LocalizeString(ELocalizationSection section, string key)
    {
        string value = LocalizationInterface.GetLocalizedText(ELocalizationSectionExtension.ToSectionString(section) + "/" + key.Trim());
        return value == (ELocalizationSectionExtension.ToSectionString(section) + "/" + key.Trim()) ? key : value;
    }

    public static string LocalizeString(ELocalizationSections.ESections section, string key)
    {
        string value = LocalizationInterface.GetLocalizedText(section.ToString() + "/" + key.Trim());
        return value == section.ToString() + "/" + key.Trim() ? key : value;
    }
}
