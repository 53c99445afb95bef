// Stand-in for I2 Localization: LanguageSource, the term table (languages, and per term one text a language) read from a data asset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
    }

    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages = new string[0];
    }

    public class LanguageSource : MonoBehaviour
    {
        public const string EmptyCategory = "Default";

        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        private void Awake()
        {
            LocalizationManager.AddSource(this);
        }

        private void OnDestroy()
        {
            LocalizationManager.RemoveSource(this);
        }

        public int GetLanguageIndex(string language)
        {
            // Matches the name or the code exactly, case included; I2 compares only names,
            // ignoring case, and can retry without a region part.
            return mLanguages.FindIndex(l => l.Name == language || l.Code == language);
        }

        public TermData GetTermData(string term)
        {
            return mTerms.Find(t => t.Term == term);
        }

        public static string GetCategoryFromFullTerm(string fullTerm)
        {
            int index = fullTerm.LastIndexOf('/');
            return index < 0 ? EmptyCategory : fullTerm.Substring(0, index);
        }
    }
}
