using System;
using System.Globalization;

namespace allalor.localization.driver
{
	/// <summary>
	/// A language code (the name of its resources) with the culture that formats its texts.
	/// Two values are equal when both the language and the culture are.
	/// </summary>
	public sealed class LanguageAndCulture : IEquatable<LanguageAndCulture>
	{
		public LanguageAndCulture(string language, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(language)) {
				throw new ArgumentNullException("language");
			}
			if (culture == null) {
				throw new ArgumentNullException("culture");
			}

			Language = language;
			Culture = culture;
		}

		public string Language { get; private set; }

		public CultureInfo Culture { get; private set; }

		public bool Equals(LanguageAndCulture other)
		{
			return other != null && Language == other.Language && Culture.Equals(other.Culture);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LanguageAndCulture);
		}

		public override int GetHashCode()
		{
			return Language.GetHashCode() ^ Culture.GetHashCode();
		}

		public override string ToString()
		{
			return Language + " (" + Culture.Name + ")";
		}
	}
}
