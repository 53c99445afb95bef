using System;
using System.Collections.Generic;
using allalor.localization.driver.sections;
using allalor.localization.driver.sections.adapters;
using UnityEngine;

namespace allalor.localization.driver.loaders
{
	/// <summary>
	/// Loads a section from a text resource "&lt;language&gt;/&lt;section&gt;" holding a flat JSON object
	/// {"ID": "text", ...}. A section shipped in the binary form instead (a ".bytes" resource) is read
	/// as a BinarySection: the resource is a run of strings in the section's string encoding (a
	/// big-endian 16-bit byte length, then UTF-8), each ID followed by its text.
	/// </summary>
	public class UnityResourcesJsonLocalizationLoader : LocalizationLoader
	{
		public string ResourcePathFormat = "{0}/{1}";

		public override void StartLoad(LocalizationDriver driver, string sectionOrFileName, Action<bool> onLoadComplete)
		{
			string path = string.Format(ResourcePathFormat, driver.LanguageAndCulture.Language, sectionOrFileName);
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (asset == null) {
				onLoadComplete(false);
				return;
			}

			AbstractSectionAdapter adapter;
			try {
				adapter = asset.text.TrimStart().StartsWith("{")
					? (AbstractSectionAdapter)new JsonSectionAdapter(sectionOrFileName, System.Text.Json.JsonSerializer.Deserialize<JsonSection>(asset.text))
					: new BinarySectionAdapter(ReadBinarySection(sectionOrFileName, driver.LanguageAndCulture.Language, asset.bytes));
			}
			catch (Exception e) when (e is System.Text.Json.JsonException || e is ArgumentException || e is ArgumentNullException) {
				adapter = null;
			}
			if (adapter == null) {
				onLoadComplete(false);
				return;
			}

			driver.AddSection(adapter);
			onLoadComplete(true);
		}

		private static BinarySection ReadBinarySection(string sectionName, string cultureCode, byte[] data)
		{
			var pairs = new List<List<int>>();
			for (int offset = 0; offset < data.Length; ) {
				int id = offset;
				offset += 2 + ((data[offset] << 8) | data[offset + 1]);
				if (offset + 2 > data.Length) {
					throw new ArgumentException("Truncated binary section '" + sectionName + "'.");
				}
				pairs.Add(new List<int> { id, offset });
				offset += 2 + ((data[offset] << 8) | data[offset + 1]);
			}
			return new BinarySection { sectionName = sectionName, cultureCode = cultureCode, sortedByGuid = pairs, guids = data, strings = data };
		}
	}
}
