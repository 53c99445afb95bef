using System;

namespace allalor.localization.driver.loaders
{
	/// <summary>
	/// Loads a section (or the single file) of the driver's current language, adds it to the
	/// driver and reports whether it succeeded.
	/// </summary>
	public abstract class LocalizationLoader
	{
		public abstract void StartLoad(LocalizationDriver driver, string sectionOrFileName, Action<bool> onLoadComplete);
	}
}
