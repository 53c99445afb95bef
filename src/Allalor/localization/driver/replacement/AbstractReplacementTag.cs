/*
 * Text substitutions applied to localized strings: each tag keeps a non-empty replacement and
 * rewrites a string in Execute, one variant matching a regular expression and the other an exact
 * substring.
 */
using System;
using System.Text.RegularExpressions;

namespace allalor.localization.driver.replacement
{
	public abstract class AbstractReplacementTag
	{
		protected AbstractReplacementTag(string replacement)
		{
			if (string.IsNullOrEmpty(replacement)) {
				throw new ArgumentNullException("replacement");
			}

			Replacement = replacement;
		}

		public string Replacement { get; private set; }

		public abstract string Execute(string stringToReplace);
	}

	public class RegExpReplacementTag : AbstractReplacementTag
	{
		public RegExpReplacementTag(Regex tagToReplace, string replacement) : base(replacement)
		{
			TagToReplace = tagToReplace;
		}

		public Regex TagToReplace { get; private set; }

		public override string Execute(string stringToReplace)
		{
			// Replaces every match, and the replacement may use regex substitution syntax such as
			// $1 for captured groups.
			return TagToReplace.Replace(stringToReplace, Replacement);
		}
	}

	public class StringReplacementTag : AbstractReplacementTag
	{
		public StringReplacementTag(string tagToReplace, string replacement) : base(replacement)
		{
			TagToReplace = tagToReplace;
		}

		public string TagToReplace { get; private set; }

		public override string Execute(string stringToReplace)
		{
			// Replaces every occurrence, compared ordinally.
			return stringToReplace.Replace(TagToReplace, Replacement);
		}
	}
}
