/*
 * A static front over the I2 Localization manager. It exposes the current language, term lookup,
 * and category and term lists, and it forwards localize-event subscriptions straight to the
 * manager. Its own OnLanguageChanged event fires only when the Language setter changes the
 * language to a different value. Settings stays null until Init runs, and FontSwap checks for
 * that.
 */
using System;
using System.Linq;
using I2.Loc;

namespace LorvaTor.Localization
{
    public static class LocalizationInterface
    {
        public static LocalizationSettings Settings { get; private set; }

        public static event Action<string> OnLanguageChanged;

        private static void RaiseOnLanguageChanged()
        {
            // The null check skips the call when there are no subscribers.
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged(Language);
            }
        }

        /// <summary>
        /// Handlers are stored on the manager's event, not in this class.
        /// </summary>
        public static event LocalizationManager.OnLocalizeCallback OnLocalizeEvent
        {
            add
            {
                LocalizationManager.OnLocalizeEvent += value;
            }

            remove
            {
                LocalizationManager.OnLocalizeEvent -= value;
            }
        }

        public static string Language
        {
            get
            {
                return LocalizationManager.CurrentLanguage;
            }

            set
            {
                var previousLanguage = LocalizationManager.CurrentLanguage;
                LocalizationManager.CurrentLanguage = value;

                // We need to make sure we are not double firing the event by another means since we are changing CurrentLanguage manually
                if (!previousLanguage.Equals(value))
                {
                    RaiseOnLanguageChanged();
                }
            }
        }

        /// <summary>
        /// Returns whatever ScriptLocalization gives for term ID.
        /// </summary>
        public static string SetLocalizedTextID(string ID)
        {
            return ScriptLocalization.Get(ID);
        }

        public static string GetLocalizedText(string aText)
        {
            var text = SetLocalizedTextID(aText);
            // An empty translation falls back to the input, so raw text or an unknown term shows
            // as itself.
            if (text != string.Empty)
            {
                return text;
            }
            else
            {
                return aText;
            }
        }

        public static string[] GetCategories()
        {
            return LocalizationManager.GetCategories().ToArray();
        }

        public static string[] GetStringFromCategory(string aCategory)
        {
            return LocalizationManager.GetTermsList(aCategory).ToArray();
        }

        public static int GetStringIndex(string aToFind, string[] aStrings)
        {
            // Returns 0 both for empty input and when nothing is found, the same as a match at
            // index 0. "b" in ["a","b"] gives 1, and "z" gives 0.
            if (string.IsNullOrEmpty(aToFind))
            {
                return 0;
            }
            else
            {
                for (int i = 0; i < aStrings.Length; i++)
                {
                    if (aStrings[i] == aToFind)
                    {
                        return i;
                    }
                }

                return 0;
            }
        }

        public static void Init(LocalizationSettings aSettings)
        {
            Settings = aSettings;

            // Runs after Settings is stored, so handlers triggered by the refresh already see the
            // settings.
            LocalizationManager.UpdateSources();
        }
    }
}
