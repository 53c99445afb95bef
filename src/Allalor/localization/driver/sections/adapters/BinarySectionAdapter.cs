using allalor.localization.driver.utils;
using System.Collections.Generic;

namespace allalor.localization.driver.sections.adapters
{
	public class BinarySectionAdapter : AbstractSectionAdapter<BinarySection>
	{
		/// <summary>
		/// Cache to speed up lookups for strings.
		/// </summary>
		private Dictionary<string, int> _indexByStringId;

		/// <summary>
		/// Create a new section adapter.
		/// </summary>
		/// <remarks>
		/// If the parameter is null, an 'ArgumentNullException' is thrown.
		/// </remarks>
		/// <param name="section">The section this instance wraps.</param>
		public BinarySectionAdapter(BinarySection section) : base(section.sectionName, section)
		{
			_indexByStringId = new Dictionary<string, int>(section.sortedByGuid.Count);
			for (var i = 0; i < Section.sortedByGuid.Count; i++) {
				//Documenting ILL format: Index [0] of the 'BinarySectionResourcesSortedByGuid' Vector is the string ID.
				var index = StringConvertion.ReadUtf(Section.guids, Section.sortedByGuid[i][0]);
				_indexByStringId[index] = i;
			}
		}

		public override bool TryGetString(string id, out string result)
		{
			int sortedByGuidIndex;
			if (_indexByStringId.TryGetValue(id, out sortedByGuidIndex)) {
				var stringIndex = Section.sortedByGuid[sortedByGuidIndex][1];
				result = StringConvertion.ReadUtf(Section.strings, stringIndex);
				return true;
			}

			result = null;
			return false;
		}

		public override IEnumerable<string> GetAllStringIds()
		{
			return _indexByStringId.Keys;
		}

		public override void Dispose()
		{
			_indexByStringId = null;
			base.Dispose();
		}
	}
}
