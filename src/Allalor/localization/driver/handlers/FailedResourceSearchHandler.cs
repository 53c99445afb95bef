namespace allalor.localization.driver.handlers
{
	/// <summary>
	/// Gives the text to show when a string is not found in its section.
	/// </summary>
	public abstract class FailedResourceSearchHandler
	{
		public abstract string Handle(string sectionName, string stringId);
	}
}
