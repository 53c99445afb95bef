namespace allalor.localization.driver.handlers
{
	/// <summary>
	/// Shows the id of a string that is not found, so the missing text is visible.
	/// </summary>
	public class DefaultFailedResourceSearchHandler : FailedResourceSearchHandler
	{
		public override string Handle(string sectionName, string stringId)
		{
			return stringId;
		}
	}
}
