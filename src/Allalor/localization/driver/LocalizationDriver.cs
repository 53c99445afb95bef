using allalor.common.log;
using allalor.common.patterns;
using allalor.localization.driver.configuration;
using allalor.localization.driver.handlers;
using allalor.localization.driver.loaders;
using allalor.localization.driver.messaging;
using allalor.localization.driver.replacement;
using allalor.localization.driver.sections.adapters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace allalor.localization.driver
{
	public sealed class LocalizationDriver : Singleton<LocalizationDriver>
	{
		/// <summary>
		/// Default culture of the driver.
		/// </summary>
		public static readonly LanguageAndCulture DefaultCulture = new LanguageAndCulture("en", CultureInfo.CreateSpecificCulture("en"));

		[Obsolete("Use 'DefaultLanguageAndCulture' instead.")]
		public const string DefaultLanguage = "en";
		[Obsolete("Use 'OnCultureChangeInProgress' instead.")]
		public event Action OnLanguageChangeInProgress = () => { };
		/// <summary>
		/// Event triggered when a culture change begins.
		/// </summary>
		public event Action OnCultureChangeInProgress = () => { };

		[Obsolete("Use 'OnCultureChanged' instead.")]
		public event OnLanguageChangeDelegate OnLanguageChanged = (a, b) => { };
		/// <summary>
		/// Event triggered when a culture change is successful.
		/// </summary>
		public event OnCultureChangeDelegate OnCultureChanged = (a, b) => { };

		[Obsolete("Use 'OnCultureChangeFailure' instead.")]
		public event OnLanguageChangeFailedDelegate OnLanguageChangeFailure = (a, b, c) => { };
		/// <summary>
		/// Event triggered when a culture change failed due to resources failing to load.
		/// </summary>
		public event OnCultureChangeFailedDelegate OnCultureChangeFailure = (a, b, c) => { };

		/// <summary>
		/// Event triggered when a section has finished loading.
		/// </summary>
		public event OnSectionLoadedDelegate OnSectionLoaded = s => { };
		/// <summary>
		/// Event triggered when a section has been removed.
		/// </summary>
		public event OnSectionRemovedDelegate OnSectionRemoved = s => { };

		private readonly HashSet<AbstractReplacementTag> _replacementTags = new HashSet<AbstractReplacementTag>();
		private readonly Dictionary<string, AbstractSectionAdapter> _loadedSectionsByName = new Dictionary<string, AbstractSectionAdapter>();
		private string _loadedSingleFileName;
		private LanguageAndCulture _currentLanguageAndCulture = DefaultCulture;
		private FailedResourceSearchHandler _failedResourceSearchHandler;

		protected LocalizationDriver()
		{
			Config = LocalizationDriverConfiguration.Default;
			Loader = new UnityResourcesJsonLocalizationLoader();
			FailedResourceHandler = new DefaultFailedResourceSearchHandler();
		}

		/// <summary>
		/// Delegate for methods that will receive callbacks when the 'LanguageAndCulture' has changed.
		/// </summary>
		/// <param name="previousLanguageAndCulture">The previous 'LanguageAndCulture'</param>
		/// <param name="newLanguageAndCulture">The new 'LanguageAndCulture'</param>
		public delegate void OnCultureChangeDelegate(LanguageAndCulture previousLanguageAndCulture, LanguageAndCulture newLanguageAndCulture);

		/// <summary>
		/// Delegate for methods that will receive callbacks when a 'LanguageAndCulture' change has failed.
		/// </summary>
		/// <param name="previousLanguageAndCulture">The previous 'LanguageAndCulture'</param>
		/// <param name="newLanguageAndCulture">The new 'LanguageAndCulture'</param>
		/// <param name="failedSectionOrFileName">The section/file</param>
		public delegate void OnCultureChangeFailedDelegate(LanguageAndCulture previousLanguageAndCulture, LanguageAndCulture newLanguageAndCulture, string failedSectionOrFileName);

		/// <summary>
		/// Delegate for methods that will receive callbacks when the language has changed.
		/// </summary>
		/// <param name="previousLanguage">The previous language</param>
		/// <param name="newLanguage">The new language</param>
		[Obsolete("Use 'OnCultureChangeDelegate' instead.")]
		public delegate void OnLanguageChangeDelegate(string previousLanguage, string newLanguage);

		/// <summary>
		/// Delegate for methods that will receive callbacks when a language change has failed.
		/// </summary>
		/// <param name="previousLanguage">The previous language</param>
		/// <param name="newLanguage">The new language</param>
		/// <param name="failedSectionOrFileName">The section/file</param>
		[Obsolete("Use 'OnCultureChangeFailedDelegate' instead.")]
		public delegate void OnLanguageChangeFailedDelegate(string previousLanguage, string newLanguage, string failedSectionOrFileName);

		/// <summary>
		/// Delegate for methods that will receive callbacks when the localization driver is done loading a full section.
		/// </summary>
		/// <remarks>
		/// Using the full multi-section the driver only on the name of the section as a means to uniquely identify each
		/// section, you should be aware of this if your server has sections with the same name but targets different
		/// cultures, ex: 'page1_en' vs 'page1_fr'. If this is your case, consider using 'ISourceMonitor' when subscribing to
		/// this event.
		/// </remarks>
		/// <param name="loadedSectionName">The section that was loaded</param>
		public delegate void OnSectionLoadedDelegate(string loadedSectionName);

		/// <summary>
		/// Delegate for methods that will receive callbacks when the localization driver has removed a section.
		/// </summary>
		/// <param name="removedSectionName">The section that was removed</param>
		public delegate void OnSectionRemovedDelegate(string removedSectionName);

		[Obsolete("Use 'CultureChangeInProgress' instead.")]
		public bool LanguageChangeInProgress { get { return CultureChangeInProgress; } }
		/// <summary>
		/// Indicates whether a culture change operation is currently in progress. While
		/// a language change is in progress, you should not request new localizations, instead
		/// listen for 'OnLanguageChangeInProgress' to know when to request new texts.
		/// </summary>
		public bool CultureChangeInProgress { get; private set; }

		public IEnumerable<AbstractReplacementTag> ReplacementTags { get { return _replacementTags; } }

		/// <summary>
		/// Returns the localization loader implementation.
		/// </summary>
		/// <seealso cref="LocalizationLoader"/>
		public LocalizationLoader Loader { get; set; }

		[Obsolete("Use 'LanguageAndCulture' instead.")]
		public string Language
		{
			get { return _currentLanguageAndCulture.Language; }
			set
			{
				LanguageAndCulture = new LanguageAndCulture(value, CultureInfo.CreateSpecificCulture(value));
			}
		}

		/// <summary>
		/// The current language and culture.
		/// </summary>
		public LanguageAndCulture LanguageAndCulture
		{
			get { return _currentLanguageAndCulture; }
			set
			{
				if (value == null) {
					throw new ArgumentNullException("value");
				}

				if (_currentLanguageAndCulture.Equals(value)) {
					Log.Debug("Attempting to change to same culture, nothing to do.");
					OnLanguageChanged(_currentLanguageAndCulture.Language, _currentLanguageAndCulture.Language);
					OnCultureChanged(_currentLanguageAndCulture, _currentLanguageAndCulture);
					return;
				}

				if (CultureChangeInProgress) {
					throw new InvalidOperationException("Cannot change the language when another language change is in progress.");
				}

				var previousLanguageAndCulture = _currentLanguageAndCulture;

				_currentLanguageAndCulture = value;
				ReloadSectionsForLanguageChange(previousLanguageAndCulture);

				//Was the language change actually loaded?
				if (CultureChangeInProgress) {
					Log.Trace("Dispatching language change in progress.");
					OnLanguageChangeInProgress();
					OnCultureChangeInProgress();
				}
			}
		}

		/// <summary>
		/// The currently loaded sections.
		/// </summary>
		/// <remarks>
		/// NOTE that this only works when using the multi-section mode (vs single sections mode), see
		/// 'LocalizationLoaderConfiguration.MultiSectionMode'.
		/// </remarks>
		public IEnumerable<string> LoadedSectionNames
		{
			get { return _loadedSectionsByName.Values.Select(section => section.SectionName); }
		}

		/// <summary>
		/// Configurations for the driver.
		/// </summary>
		public LocalizationDriverConfiguration Config { get; set; }

		/// <summary>
		/// The handler that is invoked when a resource couldn't be found.
		/// </summary>
		public FailedResourceSearchHandler FailedResourceHandler
		{
			get { return _failedResourceSearchHandler; }
			set
			{
				if (value == null) {
					throw new ArgumentNullException();
				}
				_failedResourceSearchHandler = value;
			}
		}

		/// <summary>
		/// Reload the currently loaded sections for the new currentLanguage.
		/// </summary>
		private void ReloadSectionsForLanguageChange(LanguageAndCulture previousLanguageAndCulture)
		{
			Log.Trace("Reloading for language change, single file ? {0}", Config.SingleFileMode);

			if (Config.SingleFileMode) {
				ChangeLanguageSingleFile(previousLanguageAndCulture);
			}
			else {
				ChangeLanguageMultiSection(previousLanguageAndCulture);
			}
		}

		private void ChangeLanguageSingleFile(LanguageAndCulture previousLanguageAndCulture)
		{
			if (string.IsNullOrEmpty(_loadedSingleFileName)) {
				Log.Error("No previous single file loaded, nothing to do.");
				return;
			}

			CultureChangeInProgress = true;

			foreach (var e in _loadedSectionsByName) {
				e.Value.Dispose();
			}
			_loadedSectionsByName.Clear();

			Log.Debug("Loading '{0}'", _loadedSingleFileName);
			LoadFile(_loadedSingleFileName, success => {
				Log.Trace("Single file reload done, success ? {0}", success);
				CultureChangeInProgress = false;
				if (success) {
					OnLanguageChanged(previousLanguageAndCulture.Language, _currentLanguageAndCulture.Language);
					OnCultureChanged(previousLanguageAndCulture, _currentLanguageAndCulture);
				}
				else {
					OnLanguageChangeFailure(previousLanguageAndCulture.Language, _currentLanguageAndCulture.Language, _loadedSingleFileName);
					OnCultureChangeFailure(previousLanguageAndCulture, _currentLanguageAndCulture, _loadedSingleFileName);
				}
			});
		}

		private void ChangeLanguageMultiSection(LanguageAndCulture previousLanguageAndCulture)
		{
			var loadedSectionNames = LoadedSectionNames.ToArray();
			if (loadedSectionNames.Length == 0) {
				Log.Debug("No current sections loaded, nothing to do.");
				return;
			}

			CultureChangeInProgress = true;

			foreach (var e in _loadedSectionsByName) {
				e.Value.Dispose();
			}
			_loadedSectionsByName.Clear();

			var loadedCount = 0;
			foreach (var sn in loadedSectionNames) {
				var name = sn; //Need local copy for the lambda to be assigned to.
				Log.Trace("Reloading '{0}' section.", name);
				LoadSection(sn, success => {
					if (!success) {
						OnLanguageChangeFailure(previousLanguageAndCulture.Language, _currentLanguageAndCulture.Language, name);
						OnCultureChangeFailure(previousLanguageAndCulture, _currentLanguageAndCulture, name);
					}

					if (++loadedCount == loadedSectionNames.Length) {
						Log.Trace("All sections reloaded.");
						CultureChangeInProgress = false;
						OnLanguageChanged(previousLanguageAndCulture.Language, _currentLanguageAndCulture.Language);
						OnCultureChanged(previousLanguageAndCulture, _currentLanguageAndCulture);
					}
				});
			}
		}

		/// <summary>
		/// Use to reset the LocalizationDriver to it's initial state. Removing any previously loaded
		/// sections and 'IReplacementTag's.
		/// </summary>
		public void Reset()
		{
			Config = LocalizationDriverConfiguration.Default;
			_replacementTags.Clear();
			foreach (var e in _loadedSectionsByName) {
				e.Value.Dispose();
			}
			_loadedSectionsByName.Clear();
		}

		/// <summary>
		/// Manually add the given 'LocalizationSectionAdapter'.
		/// </summary>
		public void AddSection(AbstractSectionAdapter sectionAdapter)
		{
			if (sectionAdapter == null) {
				throw new ArgumentNullException("sectionAdapter");
			}

			if (_loadedSectionsByName.ContainsKey(sectionAdapter.SectionName)) {
				Log.Warning("Replacing existing LocalizationSection with name '{0}'.", sectionAdapter.SectionName);
				var existing = _loadedSectionsByName[sectionAdapter.SectionName];
				if (!ReferenceEquals(existing, sectionAdapter)) {
					existing.Dispose();
				}
				_loadedSectionsByName.Remove(sectionAdapter.SectionName);
			}

			_loadedSectionsByName.Add(sectionAdapter.SectionName, sectionAdapter);
			Log.Info("Loaded '{0}' section.", sectionAdapter.SectionName);
			OnSectionLoaded(sectionAdapter.SectionName);
		}

		/// <summary>
		/// Remove a section by name. Section removal is *not* allowed while a culture change is currently in progress.
		/// </summary>
		/// <param name="sectionName">The *name* of the section to remove (normally the same as the file name if using
		/// the ILL format).</param>
		/// <returns>True if a matching section was found, false otherwise.</returns>
		public bool RemoveSection(string sectionName)
		{
			if (String.IsNullOrEmpty(sectionName)) {
				throw new ArgumentNullException("sectionName");
			}

			if (CultureChangeInProgress) {
				throw new InvalidOperationException("Cannot remove a section while a language change is in progress.");
			}

			AbstractSectionAdapter removed;
			var success = _loadedSectionsByName.TryGetValue(sectionName, out removed) && _loadedSectionsByName.Remove(sectionName);
			if (success) {
				removed.Dispose();
				OnSectionRemoved(sectionName);
			}
			Log.Info("Removed '{0}' section.", sectionName);
			return success;
		}

		/// <summary>
		/// Try to get a 'LocalizationSection' by name.
		/// </summary>
		/// <param name="sectionName">The name of the section to get (This is usually equivalent to the *file name* of the
		/// section in ILL format).</param>
		/// <param name="section">The 'LocalizationSection' if found, 'null' otherwise.</param>
		/// <returns>True if the section was found.</returns>
		private bool TryGetSection(string sectionName, out AbstractSectionAdapter section)
		{
			if (String.IsNullOrEmpty(sectionName)) {
				throw new ArgumentNullException("sectionName");
			}

			return _loadedSectionsByName.TryGetValue(sectionName, out section);
		}

		/// <summary>
		/// Get a string from one of the currently loaded sections.
		/// </summary>
		/// <param name="localizationId">The localization ID.</param>
		/// <returns>The localized string.</returns>
		public string GetString(LocalizationId localizationId)
		{
			if (localizationId == null) {
				throw new ArgumentNullException("localizationId");
			}
			return GetString(localizationId.sectionName, localizationId.stringGuid);
		}

		/// <summary>
		/// Get a string from one of the currently loaded sections.
		/// </summary>
		/// <param name="sectionName">The section the string is located in.</param>
		/// <param name="stringGuid">The string GUID to so the lookup by.</param>
		/// <returns>The localized string or 'FailedResourceHandler' result if not found.</returns>
		public string GetString(string sectionName, string stringGuid)
		{
			AbstractSectionAdapter section;
			if (!TryGetSection(sectionName, out section)) {
				Log.Error("Section '{0}' is not loaded.", sectionName);
				return FailedResourceHandler.Handle(sectionName, stringGuid);
			}

			string result;
			if (section.TryGetString(stringGuid, out result)) {
				return ExecuteReplacement(result);
			}
			return FailedResourceHandler.Handle(sectionName, stringGuid);
		}

		/// <summary>
		/// Apply the LocalizationDriver's IReplacementTag to the given string.
		/// </summary>
		/// <param name="stringToReplace">The string to process.</param>
		/// <returns>The processes string.</returns>
		private string ExecuteReplacement(string stringToReplace)
		{
			return _replacementTags.Aggregate(stringToReplace, (curr, tag) => tag.Execute(curr));
		}

		/// <summary>
		/// Add a 'ReplacementTag'.
		/// </summary>
		/// <param name="tag">The tag to add.</param>
		/// <returns>True is the tag wasn't already present, false if already present (new tag is not added).</returns>
		public bool AddReplacementTag(AbstractReplacementTag tag)
		{
			return _replacementTags.Add(tag);
		}

		/// <summary>
		/// Remove a 'ReplacementTag'.
		/// </summary>
		/// <param name="tag">The tag to remove.</param>
		/// <returns>True if the tag was found and removed, false is the tag could not be found.</returns>
		public bool RemoveReplacementTag(AbstractReplacementTag tag)
		{
			return _replacementTags.Remove(tag);
		}

		/// <summary>
		/// Load a single section.
		/// </summary>
		/// <remarks>
		/// <para>Depending on the environment, the behavior of this method may differ. If 'MultiSectionMode' is set to
		/// 'false', an 'InvalidOperationException' will be thrown instead.</para>
		/// <para>
		/// If loading in multi-section mode and the requested section was already loaded previously, it is ignored and
		/// the resulting 'onLoadComplete' callback is 'true'.
		/// </para>
		/// </remarks>
		/// <param name="sectionName">The section to load.</param>
		/// <param name="onLoadComplete">Invoked when the loading has ended/failed.</param>
		public void LoadSection(string sectionName, Action<bool> onLoadComplete = null)
		{
			if (Config.SingleFileMode) {
				throw new InvalidOperationException("Cannot load specific sections when running in 'SingleFileMode', check your configs.");
			}

			if (LoadedSectionNames.Contains(sectionName)) {
				if (onLoadComplete != null) {
					onLoadComplete(true);
				}
			}
			else {
				Load(sectionName, onLoadComplete);
			}
		}

		/// <summary>
		/// Delegate for methods expected to be called back when the driver is done loading multiple sections.
		/// </summary>
		/// <param name="successBySectionName">The status for each section</param>
		public delegate void OnMultiSectionLoadComplete(Dictionary<string, bool> successBySectionName);

		/// <summary>
		/// Load multiple sections.
		/// </summary>
		/// <param name="sections">The sections to load.</param>
		/// <param name="onLoadComplete">The return value contains the load status of each requested section.</param>
		public void LoadSections(HashSet<string>sections, OnMultiSectionLoadComplete onLoadComplete = null)
		{
			if (Config.SingleFileMode) {
				throw new InvalidOperationException("Cannot load specific sections when running in 'SingleFileMode', check your configs.");
			}
			var successBySectionName = new Dictionary<string, bool>();
			if (sections.Count == 0 && onLoadComplete != null) {
				onLoadComplete(successBySectionName);
			}
			var loaded = 0;
			foreach (var s in sections) {
				var section = s;
				LoadSection(section, success => {
					successBySectionName[section] = success;

					var isComplete = Interlocked.Increment(ref loaded) == sections.Count;
					if (isComplete && onLoadComplete != null) {
						onLoadComplete(successBySectionName);
					}
				});
			}
		}

		/// <summary>
		/// Load a single file.
		/// </summary>
		/// <remarks>
		/// If this environment is not set to run in 'SingleFile' mode, an 'InvalidOperationException' is throw instead
		/// of attempting to load.
		/// </remarks>
		/// <param name="fileName">The file to load, this is typically the name of the section you wish to load.</param>
		/// <param name="onLoadComplete">Optional callback when loading fails/succeeds.</param>
		public void LoadFile(string fileName, Action<bool> onLoadComplete = null)
		{
			if (!Config.SingleFileMode) {
				throw new InvalidOperationException("Cannot load single file when not running in 'SingleFileMode', check your configs.");
			}

			_loadedSingleFileName = fileName;
			Load(fileName, onLoadComplete);
		}

		/// <summary>
		/// Load a section.
		/// </summary>
		/// <param name="sectionOrFileName">The name of the section/file to load.</param>
		/// <param name="onLoadComplete">The optional callback to get called on load success/failure.</param>
		private void Load(string sectionOrFileName, Action<bool> onLoadComplete)
		{
			if (string.IsNullOrEmpty(sectionOrFileName)) {
				throw new ArgumentNullException("sectionOrFileName");
			}

			var l = Loader;
			if (l == null) {
				throw new InvalidOperationException("'Loader' needs to be set in order to load files/sections.");
			}

			l.StartLoad(this, sectionOrFileName, onLoadComplete ?? (b => { })); //Avoid passing 'null'.
		}
	}
}
