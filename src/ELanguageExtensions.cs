/*
 * Returns the FullCode of the LanguageAttribute read from a language value through
 * GetAttributeExt.
 */
using UnityEngine;

public static class ELanguageExtensions
{
    public static string ToFullCode(this ELanguage aValue)
    {
        var attribute = aValue.GetAttributeExt<LanguageAttribute>();
        return attribute.FullCode;
    }
}
