/*
 * Keeps a legacy UI Text on the same GameObject filled with the localized string for the current
 * section and key. Awake caches the Text, subscribes to both the driver's culture event and the
 * interface's language event, and localizes once. OnDestroy removes both handlers again. The
 * SetNewKey overloads store a new key, and optionally a section or format arguments, then
 * re-localize at once.
 */
using UnityEngine;
using UnityEngine.UI;
using allalor.common.patterns;
using allalor.localization;
using LorvaTor.Localization;
using allalor.localization.driver;

public class AutoLocalization : MonoBehaviour
{
  public string m_Key = string.Empty;
  public ELocalizationSections.ESections m_Section = ELocalizationSections.ESections.UI_HUD;
  public ELocalizationSections.UI_HUD m_SectionUIHUD;
  public ELocalizationSections.Tutorial m_SectionTutorial;
  public ELocalizationSections.Rules m_SectionRules;
  public ELocalizationSections.Legal_Credits m_SectionLegalCredits;
  public ELocalizationSections.Error_msg m_SectionErrorMsg;

  public bool m_ForceUpperCase = false;

  private Text m_Text = null;
  /// <summary>
  /// Arguments for string.Format. When null or empty, the looked-up string is shown as is. The
  /// overloads without arguments leave any earlier arguments in place.
  /// </summary>
  private object[] m_Args;

  void Awake()
  {
    m_Text = GetComponent<Text>();

    LocalizationDriver.Instance.OnCultureChanged += OnCultureChanged;
    LocalizationInterface.OnLanguageChanged += OnLanguageChanged;

    Localize();
  }

  void OnLanguageChanged(string aLanguage)
  {
    // Unity's overloaded equality makes this false for a destroyed component, so a late event does
    // not touch a dead object.
    if (this != null)
    {
      Localize();
    }
  }

  void OnCultureChanged(LanguageAndCulture previousLanguage, LanguageAndCulture newLanguage)
  {
    // A culture change that keeps the same language leaves the text alone.
    if (previousLanguage.Language != newLanguage.Language)
    {
      Localize();
    }
  }

  public void SetNewKey(string aNewKey)
  {
    this.m_Key = aNewKey;

    this.Localize();
  }

  public void SetNewKey(string aNewKey, ELocalizationSections.ESections aSection)
  {
    this.m_Section = aSection;
    this.SetNewKey(aNewKey);
  }

  public void SetNewKey(string aNewKey, object[] aArgs)
  {
    m_Key = aNewKey;
    m_Args = aArgs;
    this.Localize();
  }

  public void SetNewKey(string aNewKey, object[] aArgs, ELocalizationSections.ESections aSection)
  {
    this.m_Section = aSection;
    this.SetNewKey(aNewKey, aArgs);
  }

  private void Localize()
  {
    // Awake leaves this null when there is no Text component, and then localization does nothing.
    if (m_Text == null)
      return;

    string newText = string.Empty;

    if (string.IsNullOrEmpty(this.m_Key))
    {
      this.m_Text.text = newText;
      return;
    }

    if (this.m_Args != null && this.m_Args.Length > 0)
    {
      newText = string.Format(LocalizationUtil.LocalizeString(m_Section, m_Key), m_Args);
    }
    else
    {
      newText = LocalizationUtil.LocalizeString(m_Section, m_Key);
    }

    if (m_ForceUpperCase)
    {
      newText = newText.ToUpper();
    }

    this.m_Text.text = newText;
    // An empty lookup result falls back to showing the raw key and logs an error naming the
    // GameObject. For example, key MENU_PLAY with no entry displays MENU_PLAY.
    if (string.IsNullOrEmpty(this.m_Text.text))
    {
      this.m_Text.text = this.m_Key;
      UnityEngine.Debug.LogError("AutoLocalization::Localize NO Localization string " + this.name);
    }
  }

  void OnDestroy()
  {
    LocalizationDriver.Instance.OnCultureChanged -= OnCultureChanged;
    LocalizationInterface.OnLanguageChanged -= OnLanguageChanged;
  }
}
