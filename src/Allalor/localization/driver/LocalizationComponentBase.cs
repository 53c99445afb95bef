using UnityEngine;

namespace allalor.localization.driver
{
	/// <summary>
	/// A component that shows one localized text: it loads its section, writes the text once the
	/// section is loaded and again whenever the culture changes.
	/// </summary>
	public abstract class LocalizationComponentBase : MonoBehaviour
	{
		protected LocalizationDriver Driver
		{
			get { return LocalizationDriver.Instance; }
		}

		protected abstract string Text { get; }

		protected abstract string SectionName { get; }

		protected abstract void SetText(string text);

		protected virtual void Start()
		{
			Driver.OnCultureChanged += OnCultureChanged;
			Refresh();
		}

		protected virtual void OnDestroy()
		{
			Driver.OnCultureChanged -= OnCultureChanged;
		}

		private void OnCultureChanged(LanguageAndCulture previous, LanguageAndCulture current)
		{
			Refresh();
		}

		private void Refresh()
		{
			if (Driver.Config.SingleFileMode) {
				SetText(Text);
				return;
			}
			Driver.LoadSection(SectionName, success => {
				if (success && this != null) {
					SetText(Text);
				}
			});
		}
	}
}
