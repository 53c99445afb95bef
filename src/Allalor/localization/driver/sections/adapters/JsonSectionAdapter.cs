using System.Collections.Generic;

namespace allalor.localization.driver.sections.adapters
{
	public class JsonSectionAdapter : AbstractSectionAdapter<JsonSection>
	{
		/// <summary>
		/// Create a new adapter for the given section.
		/// </summary>
		/// <param name="sectionName">The name of the section.</param>
		/// <param name="section">The section itself.</param>
		public JsonSectionAdapter(string sectionName, JsonSection section) : base(sectionName, section)
		{
		}

		public override bool TryGetString(string id, out string result)
		{
			return Section.TryGetValue(id, out result);
		}

		public override IEnumerable<string> GetAllStringIds()
		{
			return Section.Keys;
		}
	}
}
