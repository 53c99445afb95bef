// Stand-in for I2 Localization: LocalizationManager, the current language and term lookup over the loaded LanguageSources.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;

        private static readonly List<LanguageSource> s_sources = new List<LanguageSource>();
        private static string s_currentLanguage = string.Empty;
        private static string s_currentLanguageCode = string.Empty;
        private static int s_initializedAt = -1;
        // The chosen language is remembered across starts, in the player's data folder.
        private static string Store { get { return System.IO.Path.Combine(Application.persistentDataPath ?? "", "I2Language"); } }

        public static string CurrentLanguage
        {
            get
            {
                InitializeIfNeeded();
                return s_currentLanguage;
            }
            set
            {
                InitializeIfNeeded();
                LanguageData language = FindLanguage(value);
                if (language != null && language.Name != s_currentLanguage)
                {
                    SetLanguage(language);
                }
            }
        }

        // The term's text in the current language; empty when the term or its text is missing.
        public static string GetTermTranslation(string term)
        {
            InitializeIfNeeded();
            foreach (LanguageSource source in s_sources)
            {
                TermData data = source.GetTermData(term);
                int index = source.GetLanguageIndex(s_currentLanguage);
                if (data != null && index >= 0 && index < data.Languages.Length && !string.IsNullOrEmpty(data.Languages[index]))
                {
                    return data.Languages[index];
                }
            }
            return string.Empty;
        }

        public static List<string> GetCategories()
        {
            List<string> categories = new List<string>();
            foreach (LanguageSource source in s_sources)
            {
                foreach (TermData term in source.mTerms)
                {
                    string category = LanguageSource.GetCategoryFromFullTerm(term.Term);
                    if (!categories.Contains(category))
                    {
                        categories.Add(category);
                    }
                }
            }
            return categories;
        }

        public static List<string> GetTermsList(string category = null)
        {
            List<string> terms = new List<string>();
            foreach (LanguageSource source in s_sources)
            {
                foreach (TermData term in source.mTerms)
                {
                    if ((category == null || LanguageSource.GetCategoryFromFullTerm(term.Term) == category) && !terms.Contains(term.Term))
                    {
                        terms.Add(term.Term);
                    }
                }
            }
            return terms;
        }

        // Loads the global source, the "I2Languages" object in Resources, when it is not loaded yet.
        public static void UpdateSources()
        {
            if (s_sources.Exists(s => s != null && s.name == "I2Languages"))
            {
                return;
            }
            GameObject prefab = Resources.Load<GameObject>("I2Languages");
            if (prefab != null)
            {
                LanguageSource source = prefab.GetComponent<LanguageSource>();
                if (source != null)
                {
                    AddSource(source);
                }
            }
        }

        /// <summary>
        /// Only raises OnLocalizeEvent, to which each enabled Localize in this stub subscribes;
        /// I2's LocalizeAll also finds every Localize object itself and calls its OnLocalize.
        /// </summary>
        public static void LocalizeAll()
        {
            if (OnLocalizeEvent != null)
            {
                OnLocalizeEvent();
            }
        }

        internal static void AddSource(LanguageSource source)
        {
            if (!s_sources.Contains(source))
            {
                s_sources.Add(source);
                if (string.IsNullOrEmpty(s_currentLanguage))
                {
                    SelectStartupLanguage();
                }
            }
        }

        internal static void RemoveSource(LanguageSource source)
        {
            s_sources.Remove(source);
        }

        private static void InitializeIfNeeded()
        {
            if (s_initializedAt != Application.Starts)
            {
                s_initializedAt = Application.Starts;
                s_sources.Clear();
                s_currentLanguage = s_currentLanguageCode = string.Empty;
                UpdateSources();
            }
        }

        // The remembered language, else the system's language when a source has it, else the first language of the first source.
        private static void SelectStartupLanguage()
        {
            LanguageData language = System.IO.File.Exists(Store) ? FindLanguage(System.IO.File.ReadAllText(Store)) : null;
            language = language ?? FindLanguage(Application.systemLanguage.ToString());
            if (language == null && s_sources.Count > 0 && s_sources[0].mLanguages.Count > 0)
            {
                language = s_sources[0].mLanguages[0];
            }
            if (language != null)
            {
                SetLanguage(language);
            }
        }

        private static LanguageData FindLanguage(string nameOrCode)
        {
            foreach (LanguageSource source in s_sources)
            {
                int index = source.GetLanguageIndex(nameOrCode);
                if (index >= 0)
                {
                    return source.mLanguages[index];
                }
            }
            return null;
        }

        private static void SetLanguage(LanguageData language)
        {
            s_currentLanguage = language.Name;
            s_currentLanguageCode = language.Code;
            // The choice is written to a file in persistentDataPath, and only when that folder
            // exists; I2 keeps it in PlayerPrefs instead.
            if (System.IO.Directory.Exists(Application.persistentDataPath)) System.IO.File.WriteAllText(Store, language.Name);
            LocalizeAll();
        }
    }
}
