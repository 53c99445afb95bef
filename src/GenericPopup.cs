/*
 * A popup screen with a message, an optional title and one or two buttons. Show attaches it
 * through the screen manager, writes the localized texts (a text that is no key shows as itself),
 * and calls back with the pressed button before the popup closes. The first button answers
 * Button1 (also spelled Ok and Yes), the second Button2 (also spelled Cancel and No).
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using allalor.screenmanager;

public class GenericPopup : BaseScreen
{
    /// <summary>
    /// Ok hides the second button; OkCancel, YesNo and DeleteCancel show both, with labels chosen
    /// in Setup.
    /// </summary>
    public enum EPopupButtons
    {
        Ok,
        OkCancel,
        YesNo,
        DeleteCancel,
    }

    public enum EPopupResult
    {
        /// <summary>
        /// Values follow the button order: 0 for the first button and 1 for the second.
        /// </summary>
        Button1 = 0,
        Ok = Button1,
        Yes = Button1,
        Button2 = 1,
        Cancel = Button2,
        No = Button2,
    }

    /// <summary>
    /// Each text and button reference is optional; Setup skips any that is unset.
    /// </summary>
    public TextMeshProUGUI m_TitleText;
    public TextMeshProUGUI m_MessageText;
    public Button m_Button1;
    public Button m_Button2;
    public TextMeshProUGUI m_Button1Text;
    public TextMeshProUGUI m_Button2Text;

    /// <summary>
    /// The confirm button is the first button, the one that answers Button1.
    /// </summary>
    public Button Btn_Confirm { get { return m_Button1; } }

    /// <summary>
    /// Answer clears this before calling it, so a later press on the same object finds no callback
    /// and only closes.
    /// </summary>
    private Action<EPopupResult> m_Callback;

    /// <summary>
    /// Message only: the title key is empty, so the title comes out empty and is hidden;
    /// aMessageSection is passed for the title too but never used for a lookup.
    /// </summary>
    public static GenericPopup Show(string aMessageKey, ELocalizationSection aMessageSection, EPopupButtons aButtons, Action<EPopupResult> aCallback = null)
    {
        return Show(aMessageKey, aMessageSection, string.Empty, aMessageSection, aButtons, aCallback);
    }

    /// <summary>
    /// Passes an empty suffix, so the message is the localized text alone.
    /// </summary>
    public static GenericPopup Show(string aMessageKey, ELocalizationSection aMessageSection, string aTitleKey, ELocalizationSection aTitleSection, EPopupButtons aButtons, Action<EPopupResult> aCallback = null)
    {
        return Show(aMessageKey, string.Empty, aMessageSection, aTitleKey, aTitleSection, aButtons, aCallback);
    }

    /// <summary>
    /// Shows the popup; aMessageSuffix is added to the localized message as it is.
    /// </summary>
    public static GenericPopup Show(string aMessageKey, string aMessageSuffix, ELocalizationSection aMessageSection, string aTitleKey, ELocalizationSection aTitleSection, EPopupButtons aButtons, Action<EPopupResult> aCallback = null)
    {
        // The attached screen is cast with as; if it is not a GenericPopup the result is null, an
        // error may be logged, and null is returned without any callback.
        GenericPopup popup = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.GenericPopup) as GenericPopup;
        if (popup == null)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogError("GenericPopup::Show no popup for " + aMessageKey);
            }
            return null;
        }
        // Only the key is localized; the suffix is appended raw, so a suffix of " (3)" shows after
        // the localized message unchanged.
        popup.Setup(Localize(aMessageSection, aMessageKey) + aMessageSuffix, Localize(aTitleSection, aTitleKey), aButtons, aCallback);
        return popup;
    }

    private static string Localize(ELocalizationSection aSection, string aKey)
    {
        // A null or empty key gives an empty string without any lookup, which is what hides the
        // title in Setup.
        return string.IsNullOrEmpty(aKey) ? string.Empty : LocalizationUtil.LocalizeString(aSection, aKey);
    }

    private void Setup(string aMessage, string aTitle, EPopupButtons aButtons, Action<EPopupResult> aCallback)
    {
        // Any callback already stored on this object is replaced without being called.
        m_Callback = aCallback;
        if (m_MessageText != null)
        {
            m_MessageText.text = aMessage;
        }
        if (m_TitleText != null)
        {
            m_TitleText.text = aTitle;
            // The title object is shown only when the localized title is non-empty.
            m_TitleText.gameObject.SetActive(!string.IsNullOrEmpty(aTitle));
        }

        // Ok and OkCancel keep these defaults; YesNo swaps both labels, DeleteCancel only the
        // first.
        string button1Key = ELocalizationSections.UI_HUD.CARC_UI_GENERIC_OK_BUTTON.ToString();
        string button2Key = ELocalizationSections.UI_HUD.CARC_UI_GENERIC_CANCEL_BUTTON.ToString();
        switch (aButtons)
        {
            case EPopupButtons.YesNo:
                button1Key = ELocalizationSections.UI_HUD.CARC_UI_GENERIC_YES_TOGGLE.ToString();
                button2Key = ELocalizationSections.UI_HUD.CARC_UI_GENERIC_NO_TOGGLE.ToString();
                break;
            case EPopupButtons.DeleteCancel:
                button1Key = ELocalizationSections.UI_HUD.CARC_UI_GENERIC_DELETE_BUTTON.ToString();
                break;
        }
        if (m_Button1Text != null)
        {
            m_Button1Text.text = Localize(ELocalizationSection.UI_HUD, button1Key);
        }
        if (m_Button2Text != null)
        {
            m_Button2Text.text = Localize(ELocalizationSection.UI_HUD, button2Key);
        }
        if (m_Button2 != null)
        {
            // Only Ok hides the second button; its label text is still written above.
            m_Button2.gameObject.SetActive(aButtons != EPopupButtons.Ok);
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // A popup built on this one (RegisterPopup) answers its buttons itself.
        if (GetType() != typeof(GenericPopup))
        {
            return;
        }
        if (m_Button1 != null)
        {
            m_Button1.onClick.AddListener(OnButton1Click);
        }
        if (m_Button2 != null)
        {
            m_Button2.onClick.AddListener(OnButton2Click);
        }
    }

    public void OnButton1Click()
    {
        Answer(EPopupResult.Button1);
    }

    public void OnButton2Click()
    {
        Answer(EPopupResult.Button2);
    }

    private void Answer(EPopupResult aResult)
    {
        // The callback is taken and cleared before it runs, so it can run at most once per Setup.
        Action<EPopupResult> callback = m_Callback;
        m_Callback = null;
        if (callback != null)
        {
            callback(aResult);
        }
        // Close runs after the callback, and also when no callback was given.
        Close();
    }
}
