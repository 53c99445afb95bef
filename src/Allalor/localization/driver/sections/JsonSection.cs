/*
 * Section as a plain map from string identifier to text.
 */
using System.Collections.Generic;

namespace allalor.localization.driver.sections
{
	public class JsonSection : Dictionary<string, string>
	{
	}
}
