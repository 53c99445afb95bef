namespace allalor.localization.driver.configuration
{
	/// <summary>
	/// Settings of the localization driver: SingleFileMode loads every section from one file
	/// instead of one resource per section.
	/// </summary>
	public class LocalizationDriverConfiguration
	{
		/// <summary>
		/// A new configuration with the default settings (one resource per section).
		/// </summary>
		public static LocalizationDriverConfiguration Default
		{
			get { return new LocalizationDriverConfiguration(); }
		}

		public bool SingleFileMode;
	}
}
