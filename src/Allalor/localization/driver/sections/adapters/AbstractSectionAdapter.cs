using allalor.common.log;
using allalor.localization.driver.loaders;
using System;
using System.Collections.Generic;

namespace allalor.localization.driver.sections.adapters
{
	/// <summary>
	/// The only purpose of this class is to workaround the fact that some sections are 'BinarySection' while other
	/// are stored in a proper 'LocalizationSection' class. Since for now you cannot co-variantly declare a generic.
	/// This will all collapse into one when the infrastructure has been transformed to use 'LocalizationSection' only.
	/// </summary>
	public abstract class AbstractSectionAdapter : IDisposable
	{
		/// <summary>
		/// Create a new section adapter.
		/// </summary>
		/// <param name="sectionName">The name of the section.</param>
		protected AbstractSectionAdapter(string sectionName)
		{
			if (string.IsNullOrEmpty(sectionName)) {
				throw new ArgumentNullException("sectionName");
			}

			SectionName = sectionName;
		}

		public string SectionName { get; private set; }

		public abstract void Dispose();

		public abstract bool TryGetString(string id, out string result);

		public abstract IEnumerable<string> GetAllStringIds();

		public sealed override int GetHashCode()
		{
			return SectionName.GetHashCode();
		}
	}

	/// <summary>
	/// 'AbstractSectionAdapter' subclass for "sections" that consist of a single file like 'JSON'.
	/// </summary>
	/// <typeparam name="T">The section type to load.</typeparam>
	public abstract class AbstractSectionAdapter<T> : AbstractSectionAdapter where T : class
	{
		/// <summary>
		/// Create a new adapter for the given section.
		/// </summary>
		/// <param name="sectionName">The name of the section.</param>
		/// <param name="section">The section itself.</param>
		protected AbstractSectionAdapter(string sectionName, T section) : base(sectionName)
		{
			if (section == null) {
				throw new ArgumentNullException("section");
			}

			Section = section;
		}

		/// <summary>
		/// The 'LocalizationSection'.
		/// </summary>
		protected T Section { get; private set; }

		/// <summary>
		/// Release the resources held by the section.
		/// </summary>
		public override void Dispose()
		{
			Section = null;
		}
	}
}
