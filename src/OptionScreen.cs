/*
 * Options menu with version text, navigation to the main menu, legal, rules, settings and learning
 * screens, a tutorial prompt, and links to support and social pages. Awake writes the version
 * label, and Start launches the base cleanup coroutine, whose CleanScreen override ensures a
 * background exists and removes every other screen except four kept ones. The navigation handlers
 * share one pattern: inside OnSecureClick they record an analytics screen change from
 * ContentQuickAccess, then call ShowScreenAndCloseCurrent. The support and social handlers run
 * outside OnSecureClick and open URLs from the app configuration. The Facebook link picks between
 * two configured URLs based on an Android installed-package check.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using TMPro;
using UnityEngine;

/// <summary>
/// Class to control option screen
/// </summary>
public class OptionScreen : BaseScreen
{
    public GameObject m_SupportButton;

    public TextMeshProUGUI m_VersionText;

    private bool m_LeftApplication;


    /// <summary>
    /// Start
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Example: a Version of "2.1" and a Revision of "45" give "v.2.1.45".
        m_VersionText.text = "v." + BuildInfoManager.Instance.Version + "." + BuildInfoManager.Instance.Revision;
    }

    /// <summary>
    /// Called after awake
    /// </summary>
    private void Start()
    {
        // Started from Start rather than Awake, so it begins only after Awake has already filled
        // in the version text.
        StartCoroutine(Wait_CleanScreen());
    }

    /// <summary>
    /// CleanScreen inheritance
    /// </summary>
    protected override void CleanScreen()
    {
        base.CleanScreen();
        // A background is attached, with no parent screen, only when none exists, so it is never
        // duplicated.
        if (!ScreenManager.Instance.ScreenExist(EScreen.BackGround))
        {
            ScreenManager.Instance.AttachScreen(EScreen.BackGround, EScreen.None);
        }
        // BackGround is in the keep list, so the background just ensured above survives this
        // removal along with TopBar, ContentQuickAccess and Rules.
        ScreenManager.Instance.RemoveAllScreen(new List<EScreen>
        {
            EScreen.BackGround,
            EScreen.TopBar,
            EScreen.ContentQuickAccess,
            EScreen.Rules
        });
    }

    /// <summary>
    /// Come back to previous screen
    /// </summary>
    public void OnBackClick()
    {
        OnSecureClick(() =>
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, EScreen.MainMenuScreen, AmplitudeNavAction.back);
            // The extra arguments here (false, null, false) differ from the other handlers, which
            // pass true.
            ShowScreenAndCloseCurrent(EScreen.MainMenuScreen, false, null, false);
        });
    }

    public void OnLegalClick()
    {
        OnSecureClick(() =>
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, EScreen.Legal, AmplitudeNavAction.legal);
            ShowScreenAndCloseCurrent(EScreen.Legal, true);
        });
    }

    /// <summary>
    /// Rule Button trigger
    /// </summary>
    public void OnRuleClick()
    {
        OnSecureClick(() =>
        {
            RuleScreenInfos ruleScreenInfos = new RuleScreenInfos();
            // Opens the main rules with m_JustCloseScreen false, whereas the expansion and pause
            // screens set it to true.
            ruleScreenInfos.m_ExpansionOpen = ERulesType.MainRules;
            ruleScreenInfos.m_JustCloseScreen = false;
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, EScreen.RulesScreen, AmplitudeNavAction.how_to_play);
            ShowScreenAndCloseCurrent(EScreen.RulesScreen, true, ruleScreenInfos);
        });
    }

    /// <summary>
    /// Setting button trigger, show settings screen
    /// </summary>
    public void OnSettingClick()
    {
        OnSecureClick(() =>
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, EScreen.Settings, AmplitudeNavAction.settings);
            ShowScreenAndCloseCurrent(EScreen.Settings, true);
        });
    }

    public void OnSupportClick()
    {
        // Support opens only while connected; offline shows an Ok-only error popup with no
        // callback.
        if (ConnectionManager.Instance.Connected)
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.not_applicable, AmplitudeNavAction.support, AmplitudeOtherAction.open_helpshift_link_page);
            Application.OpenURL("https://support.example/a/game/");
        }
        else GenericPopup.Show(ELocalizationSections.Error_msg.CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION.ToString(), ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
    }

    public void OnTutoClick()
    {
        OnSecureClick(() =>
        {
            // The analytics event is logged as soon as the popup opens, before the player answers.
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.TutorialConfirmationPopup, AmplitudeNavAction.tutorial);
           
            GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_GENERIC_TUTORIAL_POPUP_DESC.ToString(),
                    ELocalizationSection.UI_HUD, ELocalizationSections.UI_HUD.CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE.ToString(), ELocalizationSection.UI_HUD,
                    GenericPopup.EPopupButtons.YesNo,
                    (result) =>
                    {
                        if (result == GenericPopup.EPopupResult.Yes)
                        {
                            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.QuickTutorial, AmplitudeNavAction.yes);
                            // Yes always loads LoadLHTuto here; the expansion screen uses this
                            // loader only for InnsAndCathedrals.
                            GameManager.Instance.LoadLHTuto();
                        }
                        else
                        {
                            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.ContentQuickAccess, AmplitudeNavAction.no);
                            // Only a declined prompt calls UnlockInputs; accepting moves on to the
                            // tutorial.
                            UnlockInputs();
                        }
                    });
        });
    }

    public void OnRulesNTutorialsClick()
    {
        OnSecureClick(() =>
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, EScreen.Learning, AmplitudeNavAction.how_to_play);
            ShowScreenAndCloseCurrent(EScreen.Learning, true);
        });
    }

    /// <summary>
    /// Check if a given package name is installed on device
    /// </summary>
    private bool CheckPackageAppIsPresent(string package)
    {
        // Walks from the UnityPlayer class to the current activity, its package manager and the
        // installed-package list (flags 0); each Java object is disposed when its using block
        // ends.
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"))

        using (AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0))
        {
        int num =  appList.Call<int>("size");
        // Returns true at the first entry whose packageName compares equal to the argument, and
        // false after the whole list has been scanned without a match.
        for (int i = 0; i < num; i++) {
            using (AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i))
            {
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0) {
                return true;
            }
            }
        }
        }
        return false;
    }

    public void OnFacebookClick()
    {
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.not_applicable, AmplitudeNavAction.facebook_icon, AmplitudeOtherAction.open_facebook_link_page);
       
        // If the package is installed the mobile Facebook URL from the configuration is opened;
        // otherwise the web URL is used.
        if (CheckPackageAppIsPresent("com.facebook.katana"))
            Application.OpenURL(ApplicationManager.Instance.Configuration.URLConfig.m_URLFacebookMobile);
        else Application.OpenURL(ApplicationManager.Instance.Configuration.URLConfig.m_URLFacebook);
    }

    public void OnTwitterClick()
    {
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.not_applicable, AmplitudeNavAction.twitter_icon, AmplitudeOtherAction.open_twitter_link_page);
        // Unlike the other links, the Twitter URL comes from a method on its config object rather
        // than from a string field.
        Application.OpenURL(ApplicationManager.Instance.Configuration.URLConfig.m_URLTwitter.GetURLTwitter());
    }

    public void OnYouTubeClick()
    {
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.not_applicable, AmplitudeNavAction.youtube_icon, AmplitudeOtherAction.open_youtube_link_page);
        Application.OpenURL(ApplicationManager.Instance.Configuration.URLConfig.m_URLYoutube);
    }

    public void OnInstagramClick()
    {
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ContentQuickAccess, AmplitudeScreen.not_applicable, AmplitudeNavAction.instagram_icon, AmplitudeOtherAction.open_instagram_link_page);
        Application.OpenURL(ApplicationManager.Instance.Configuration.URLConfig.m_URLInstagram);
    }

   
}
