/*
 * Data for one section in the binary format: identifiers and texts live in byte buffers, and
 * nested index lists hold offsets into those buffers.
 */
using allalor.common.typeregistry;
using System.Collections.Generic;

namespace allalor.localization.driver.sections
{
	[RemoteClass(alias = "com.garrarel.snowstorm.core.resource.amf.LocalizationSection")]
	public class BinarySection
	{
		public string sectionName;
		public string cultureCode;
		public List<int> sortedByUTF;
		public List<long> resourceIdSortedByUTF;
		public List<List<int>> sortedByGuid;
		public List<List<long>> sortedByResourceId;
		public byte[] guids;
		public byte[] strings;
	}
}
