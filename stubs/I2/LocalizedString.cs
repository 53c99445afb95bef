// Stand-in for I2 Localization: LocalizedString, a term that reads as its translation.
using System;

namespace I2.Loc
{
    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s)
        {
            return s.ToString();
        }

        public static implicit operator LocalizedString(string term)
        {
            return new LocalizedString { mTerm = term };
        }

        public override string ToString()
        {
            return LocalizationManager.GetTermTranslation(mTerm);
        }
    }
}
