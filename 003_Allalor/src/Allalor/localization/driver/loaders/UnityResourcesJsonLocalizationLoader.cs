using System;
using allalor.localization.driver.sections;
using allalor.localization.driver.sections.adapters;
using UnityEngine;

namespace allalor.localization.driver.loaders
{
	/// <summary>
	/// Loads a section from a text resource "&lt;language&gt;/&lt;section&gt;" holding a flat JSON object
	/// {"ID": "text", ...}.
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

			JsonSection section;
			try {
				section = System.Text.Json.JsonSerializer.Deserialize<JsonSection>(asset.text);
			}
			catch (System.Text.Json.JsonException) {
				section = null;
			}
			if (section == null) {
				onLoadComplete(false);
				return;
			}

			driver.AddSection(new JsonSectionAdapter(sectionOrFileName, section));
			onLoadComplete(true);
		}
	}
}
