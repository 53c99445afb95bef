/*
 * Gives the two-letter ISO 639-1 code of an engine system language; unknown languages give "en".
 */
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.Common.Plugin.Utils
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Keys are the names that SystemLanguage.ToString returns; several names can share a code,
        /// as with the three Chinese entries that all give "zh".
        /// </summary>
        private static readonly Dictionary<string, string> _codes = new Dictionary<string, string>
        {
            { "Afrikaans", "af" }, { "Arabic", "ar" }, { "Basque", "eu" }, { "Belarusian", "be" },
            { "Bulgarian", "bg" }, { "Catalan", "ca" }, { "Chinese", "zh" }, { "ChineseSimplified", "zh" },
            { "ChineseTraditional", "zh" }, { "Czech", "cs" }, { "Danish", "da" }, { "Dutch", "nl" },
            { "English", "en" }, { "Estonian", "et" }, { "Faroese", "fo" }, { "Finnish", "fi" },
            { "French", "fr" }, { "German", "de" }, { "Greek", "el" }, { "Hebrew", "he" },
            { "Hungarian", "hu" }, { "Hugarian", "hu" }, { "Icelandic", "is" }, { "Indonesian", "id" },
            { "Italian", "it" }, { "Japanese", "ja" }, { "Korean", "ko" }, { "Latvian", "lv" },
            { "Lithuanian", "lt" }, { "Norwegian", "no" }, { "Polish", "pl" }, { "Portuguese", "pt" },
            { "Romanian", "ro" }, { "Russian", "ru" }, { "SerboCroatian", "sh" }, { "Slovak", "sk" },
            { "Slovenian", "sl" }, { "Spanish", "es" }, { "Swedish", "sv" }, { "Thai", "th" },
            { "Turkish", "tr" }, { "Ukrainian", "uk" }, { "Vietnamese", "vi" }
        };

        /// <summary>
        /// Lookup goes through the member's name rather than its numeric value, so only names
        /// written in the table are matched.
        /// </summary>
        public static string Get2LetterISOCodeFromSystemLanguage(SystemLanguage language)
        {
            string code;
            // For example, French becomes "French" and then "fr"; Unknown, or any name missing
            // from the table, falls back to "en".
            return _codes.TryGetValue(language.ToString(), out code) ? code : "en";
        }
    }
}
