/*
 * Keeps a TextMeshProUGUI on the same GameObject showing the localized string for a section and
 * key, re-localizing on language changes. Awake caches the component, subscribes to the driver's
 * culture event and the interface's language event, and localizes once. OnDestroy unsubscribes
 * both. The SetNewKey overloads change the key, section or format arguments and refresh the text
 * immediately.
 */
using UnityEngine;
using allalor.common.patterns;
using allalor.localization;
using LorvaTor.Localization;
using allalor.localization.driver;
using TMPro;

public class AutoLocalizationTMP : MonoBehaviour
{
    public string m_Key = string.Empty;
    public ELocalizationSections.ESections m_Section = ELocalizationSections.ESections.UI_HUD;
    public ELocalizationSections.UI_HUD m_SectionUIHUD;
    public ELocalizationSections.Tutorial m_SectionTutorial;
    public ELocalizationSections.Rules m_SectionRules;
    public ELocalizationSections.Legal_Credits m_SectionLegalCredits;
    public ELocalizationSections.Error_msg m_SectionErrorMsg;

    public bool m_ForceUpperCase = false;

    private TextMeshProUGUI m_Text = null;
    /// <summary>
    /// Format arguments. Only the overloads that take arguments assign them, so key-only calls keep
    /// earlier arguments.
    /// </summary>
    private object[] m_Args;

    void Awake()
    {
        m_Text = GetComponent<TextMeshProUGUI>();

        LocalizationDriver.Instance.OnCultureChanged += OnCultureChanged;
        LocalizationInterface.OnLanguageChanged += OnLanguageChanged;

        Localize();
    }

    void OnLanguageChanged(string aLanguage)
    {
        // Unity reports a destroyed component as null, so a static event reaching it after
        // destruction is ignored.
        if (this != null)
        {
            Localize();
        }
    }

    void OnCultureChanged(LanguageAndCulture previousLanguage, LanguageAndCulture newLanguage)
    {
        // Only an actual language change triggers a refresh; a different culture for the same
        // language does not.
        if (previousLanguage.Language != newLanguage.Language)
        {
            Localize();
        }
    }

    public void SetNewKey(string aNewKey)
    {
        m_Key = aNewKey;

        Localize();
    }

    public void SetNewKey(string aNewKey, ELocalizationSections.ESections aSection)
    {
        m_Section = aSection;
        SetNewKey(aNewKey);
    }

    public void SetNewKey(string aNewKey, object[] aArgs)
    {
        m_Key = aNewKey;
        m_Args = aArgs;
        Localize();
    }

    public void SetNewKey(string aNewKey, object[] aArgs, ELocalizationSections.ESections aSection)
    {
        m_Section = aSection;
        SetNewKey(aNewKey, aArgs);
    }

    private void Localize()
    {
        // A missing component is looked up again on each call, so one added after Awake is picked
        // up here. If it is still absent, nothing changes.
        if (m_Text == null)
        {
            m_Text = GetComponent<TextMeshProUGUI>();
            if (m_Text == null)
                return;
        }

        if (string.IsNullOrEmpty(m_Key))
        {
            m_Text.text = string.Empty;
            return;
        }

        string resultString = string.Empty;

        // Arguments are applied only when at least one is present. Placeholders in the localized
        // string are filled in order, e.g. "{0} points" with [5] gives "5 points".
        if (m_Args != null && m_Args.Length > 0)
        {
            resultString = string.Format(LocalizationUtil.LocalizeString(m_Section, m_Key), m_Args);
        }
        else
        {
            resultString = LocalizationUtil.LocalizeString(m_Section, m_Key);
        }

        if (m_ForceUpperCase)
        {
            resultString = resultString.ToUpper();
        }

        m_Text.text = resultString;
        // Upper-casing happens before this check, so an empty result still falls back to the
        // unmodified key and logs an error.
        if (string.IsNullOrEmpty(m_Text.text))
        {
            m_Text.text = m_Key;
            Debug.LogError("AutoLocalization::Localize NO Localization string " + this.name);
        }
    }

    void OnDestroy()
    {
        LocalizationDriver.Instance.OnCultureChanged -= OnCultureChanged;
        LocalizationInterface.OnLanguageChanged -= OnLanguageChanged;
    }
}
