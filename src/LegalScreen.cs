/*
 * Shows three legal tabs: credits, terms of use and privacy policy. Start selects the credits tab
 * and builds the credits list from pooled title, subtitle and name entries, one entry per record
 * in the credits data. SetTab switches which tab object is active and highlights the tab animator
 * whose index matches the tab. OnDestroy returns every credit entry to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using allalor.screenmanager;

public class LegalScreen : BaseScreen
{
    /// <summary>
    /// The enum values also index m_Animators: Credit is 0, TermOfUse is 1, PrivacyPolicy is 2;
    /// Count means that no tab is selected.
    /// </summary>
    private enum ELegalTab
    {
        Credit,
        TermOfUse,
        PrivacyPolicy,
        Count
    }

    public ELocalizationSection m_Section;
    /// <summary>
    /// The order must follow ELegalTab, because SetTab highlights the animator whose index equals
    /// the tab value.
    /// </summary>
    public Animator[] m_Animators;
    [SerializeField] private GameObject m_CreditsTab;
    [SerializeField] private GameObject m_CreditScrollContent;
    [SerializeField] private GameObject m_TermsOfUseTab;
    [SerializeField] private GameObject m_PrivacyTab;
    [SerializeField] private CreditsDataHandler m_CreditsData;
    
    /// <summary>
    /// Starts at Count, so the first SetTab(Credit) in Start passes the same-tab check.
    /// </summary>
    private ELegalTab m_CurTab = ELegalTab.Count;
    /// <summary>
    /// Every pooled entry made by SetData, kept so that OnDestroy can return them.
    /// </summary>
    private List<GameObject> m_CreditObjects = new List<GameObject>();

    private void Start()
    {
        SetTab(ELegalTab.Credit);
        SetData();
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < m_CreditObjects.Count; i++)
        {
            // Entries already destroyed by Unity compare equal to null and are skipped.
            if (m_CreditObjects[i] != null)
            {
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_CreditObjects[i]);
            }
        }

        m_CreditObjects.Clear();
        m_CreditObjects = null;
    }

    private void SetData()
    {
        // Records are in display order, and each one becomes the next child of the scroll content.
        List<CreditsData> creditList = m_CreditsData.m_CreditsData;

        GameObject newCreditsEntry = null;

        for (int i = 0; i < creditList.Count; i++)
        {
            CreditsData data = creditList[i];

            // The record type picks the pooled object kind; the record's text is used as the
            // localization key.
            if (data.m_TextEntryType == ECreditType.Title)
            {
                newCreditsEntry = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ECreditTitle);
                newCreditsEntry.GetComponent<AutoLocalizationTMP>().SetNewKey(data.m_TextLoc);
            }
            else if (data.m_TextEntryType == ECreditType.SubTitle)
            {
                newCreditsEntry = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ECreditSubTitle);
                newCreditsEntry.GetComponent<AutoLocalizationTMP>().SetNewKey(data.m_TextLoc);
            }
            else if (data.m_TextEntryType == ECreditType.Name)
            {
                newCreditsEntry = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ECreditName);
                // For name entries, literal backslash-n sequences become real newlines and double
                // spaces become single spaces. This is a single pass, so three spaces become two.
                data.m_TextLoc = data.m_TextLoc.Replace("\\n", "\n");
                data.m_TextLoc = data.m_TextLoc.Replace("  ", " ");
                newCreditsEntry.GetComponent<AutoLocalizationTMP>().SetNewKey(data.m_TextLoc);
            }

            // Reset after reparenting, because SetParent keeps the world transform.
            newCreditsEntry.transform.SetParent(m_CreditScrollContent.transform);
            newCreditsEntry.transform.localPosition = Vector3.zero;
            newCreditsEntry.transform.localEulerAngles = Vector3.zero;
            newCreditsEntry.transform.localScale = new Vector3(1f, 1f, 1f);
            
            m_CreditObjects.Add(newCreditsEntry);
        }
    }

    public void OnCreditClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.LegalScreen, AmplitudeNavAction.legal_credits_tab);
        SetTab(ELegalTab.Credit);
    }

    public void OnTermOfUseClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.LegalScreen, AmplitudeNavAction.legal_term_of_use_tab);
        SetTab(ELegalTab.TermOfUse);
    }

    public void OnPrivacyPolicyClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.LegalScreen, AmplitudeNavAction.legal_privacy_policy_tab);
        SetTab(ELegalTab.PrivacyPolicy);
    }

    public void OnBackClick()
    {
        OnSecureClick(() =>
        {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.LegalScreen, EScreen.SettingsScreen);
                // Goes back to the settings screen; the analytics call records that move.
                ShowScreenAndCloseCurrent(EScreen.SettingsScreen, true, null, true);
            });
    }

    private void SetTab(ELegalTab aTab)
    {
        // Clicking the current tab changes nothing and does not fire the animator triggers again.
        if (m_CurTab == aTab)
        {
            return;
        }

        switch(aTab)
        {
            case ELegalTab.Credit:
                m_CreditsTab.SetActive(true);
                m_PrivacyTab.SetActive(false);
                m_TermsOfUseTab.SetActive(false);
                break;
            case ELegalTab.PrivacyPolicy:
                m_CreditsTab.SetActive(false);
                m_PrivacyTab.SetActive(true);
                m_TermsOfUseTab.SetActive(false);
                break;
            case ELegalTab.TermOfUse:
                m_CreditsTab.SetActive(false);
                m_PrivacyTab.SetActive(false);
                m_TermsOfUseTab.SetActive(true);
                break;
        }

        m_CurTab = aTab;

        // For PrivacyPolicy (2), animator 2 gets "Highlighted" and animators 0 and 1 get "Normal".
        int tabIndex = (int)aTab;
        for (int i = 0; i < m_Animators.Length; ++i)
        {
            m_Animators[i].SetTrigger(i == tabIndex ? "Highlighted" : "Normal");
        }
    }
}
