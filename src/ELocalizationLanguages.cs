/*
 * Declares the five supported languages as fixed pairs of a two-letter code and a specific
 * culture, built once when the class is first used.
 */
using allalor.localization.driver;
using System.Globalization;

public static class ELocalizationLanguages
{
	/// <summary>
	/// CreateSpecificCulture turns a neutral code into a region culture, which then drives number
	/// and date formatting.
	/// </summary>
	public static readonly LanguageAndCulture DE = new LanguageAndCulture("de", CultureInfo.CreateSpecificCulture("de"));

	public static readonly LanguageAndCulture EN = new LanguageAndCulture("en", CultureInfo.CreateSpecificCulture("en"));

	public static readonly LanguageAndCulture ES = new LanguageAndCulture("es", CultureInfo.CreateSpecificCulture("es"));

	public static readonly LanguageAndCulture FR = new LanguageAndCulture("fr", CultureInfo.CreateSpecificCulture("fr"));

	public static readonly LanguageAndCulture IT = new LanguageAndCulture("it", CultureInfo.CreateSpecificCulture("it"));
}
