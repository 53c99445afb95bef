/*
 * Runs an account-registration popup: input callbacks store the name, mail and passwords and tint
 * bad entries, and Update re-checks them every frame to gate the confirm button. Confirming sends
 * a creation request at once when the REST API already has an access token, or connects first and
 * retries 30 frames after the connection event. The three request listeners are added per attempt
 * and removed by whichever handler fires, while the error listener spans Start to OnDestroy.
 * Success saves the credentials and reports true to the caller; failures clear fields or hand the
 * caller back to the login popup.
 */
using System;
using UnityEngine;
using RentaBex.Common.Plugin.Network;
using TMPro;
using System.Collections;
using allalor.screenmanager;
using UnityEngine.UI;

public class RegisterPopup : GenericPopup
{
    [Header("Input fields")]
    public TMP_InputField m_InputName;
    public TMP_InputField m_InputMail;
    public TMP_InputField m_InputPassword;
    public TMP_InputField m_InputConfirmPassword;

    [Header("Interactive buttons")]
    public Toggle m_chkNewsletter;

    [Header("Colors")]
    public Color m_Valid;
    /// <summary>
    /// Tint applied by the Check helpers when an edited value fails validation.
    /// </summary>
    public Color m_Wrong;
    /// <summary>
    /// Tint restored by the value-changed handlers on every keystroke, so a red mark from an
    /// earlier end-edit goes away as soon as the text changes.
    /// </summary>
    public Color m_Writing;

    /// <summary>
    /// Latest text of each field, written by both the value-changed and the end-edit handlers;
    /// Update validates these copies rather than the fields, and they are cleared after success or
    /// on some errors.
    /// </summary>
    string m_UserName;
    string m_UserMail;
    string m_UserPassword;
    string m_UserConfirmPassword;
    /// <summary>
    /// Set when the confirm field finishes editing and only decides whether that field turns red;
    /// Update makes its own comparison of the two password fields.
    /// </summary>
    bool m_UserPasswordsSame;

    /// <summary>
    /// Set when an attempt starts, so OnConnectedToRestAPI retries the creation only if the
    /// connection was opened for it.
    /// </summary>
    private bool m_TryToCreateUser;
    /// <summary>
    /// Values sent with the creation request, filled in Internal_StartCreateAccount.
    /// </summary>
    private AccountCreationInfo m_AccountCreationInfo;
    /// <summary>
    /// Receives the registration outcome; if the user cancels it is passed on to the login popup,
    /// so the original caller still gets an answer from there.
    /// </summary>
    public Action<bool> OnRegisterCallback { get; set; }

    /// <summary>
    /// Entry point for callers: if a user is already connected, the callback gets true at once and
    /// no popup is shown; otherwise the register screen is attached and keeps the callback.
    /// </summary>
    public static void ShowRegisterPopup(Action<bool> callback)
    {

        if (MonoSingleton<NordadexManager>.Instance.UserConnected)
        {
            callback.Invoke(true);
            return;
        }
        RegisterPopup obj = MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.RegisterPopup) as RegisterPopup;
        obj.OnRegisterCallback = callback;
    }

    /// <summary>
    /// Confirm starts disabled; the name and both password fields are capped at the y component of
    /// the configured login and password ranges, while the mail field is not capped here.
    /// </summary>
    override protected void Awake()
    {
        //set to be not interactible
        SetActiveBtn(false, true);

        //store the default value of the limit character of each field
        m_InputName.characterLimit = (int)ApplicationManager.Instance.Configuration.AccountConfig.m_Login.y;
        m_InputPassword.characterLimit = (int)ApplicationManager.Instance.Configuration.AccountConfig.m_Password.y;
        m_InputConfirmPassword.characterLimit = (int)ApplicationManager.Instance.Configuration.AccountConfig.m_Password.y;

        base.Awake();
    }

    void Start()
    {
        // This error listener stays registered for the popup's whole life and is removed in
        // OnDestroy; the request listeners are handled per attempt.
        MonoSingleton<GenericEventManager>.Instance.AddListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, NordadexManager_OnError);
    }

    /// <summary>
    /// Recomputes whether confirm is clickable every frame from the stored strings; any empty field
    /// keeps it disabled.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        //NAME / PW / MAIL / CONFIRM CANNOT BE EMPTY
        if(string.IsNullOrEmpty(m_UserName) || string.IsNullOrEmpty(m_UserPassword) || string.IsNullOrEmpty(m_UserMail) || string.IsNullOrEmpty(m_UserConfirmPassword))
        {
            SetActiveBtn(false, true);
        }
        //CHECK if it's valid
        else if(StringUtil.IsValidLogin(m_UserName) && 
                StringUtil.IsValidMail(m_UserMail)  && 
                StringUtil.IsValidPassword(m_UserPassword) && 
                m_InputConfirmPassword.text == m_InputPassword.text)
        {
            // Besides the validators, the name must reach the configured minimum (x of the login
            // range) and both passwords must have the same length; with a minimum of 3, for
            // example, the name "ab" leaves confirm disabled even when the validators accept
            // everything.
            SetActiveBtn(m_UserName.Length >= ApplicationManager.Instance.Configuration.AccountConfig.m_Login.x && m_UserPassword.Length == m_UserConfirmPassword.Length, true);
        }
        else
        {
            //can't validate the account creation
            SetActiveBtn(false, true);
        }

    }

    void LateUpdate()
    {
        KeyboardUpdate();
    }

    /// <summary>
    /// Removes all four listeners, covering the case where the popup is destroyed while a creation
    /// attempt is still waiting for an event.
    /// </summary>
    protected override void OnDestroy()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, NordadexManager_OnError);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);

        base.OnDestroy();

    }

    /// <summary>
    /// Confirm button handler; all request logic lives in Internal_StartCreateAccount.
    /// </summary>
    public void OnOkClick()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG SAM_REGISTER RegisterPopup::OnOkClick");
        }

        Internal_StartCreateAccount();

    }

    /// <summary>
    /// Set by the first cancel and not reset, so repeated clicks or error-popup callbacks cannot
    /// open several login popups or remove the screen twice.
    /// </summary>
    bool m_SecureClickActivated = false;

    public void OnCancelClick()
    {
        if(m_SecureClickActivated)
        {
            return;
        }

        m_SecureClickActivated = true;

        if (ApplicationManager.useDebugLog)
        {
            if (Debug.isDebugBuild)
                Debug.Log("DEBUG SAM_REGISTER RegisterPopup::OnCancelClick ");
        }

        // The login popup takes over the same callback before this screen is removed.
        LoginPopup.ShowLoginPopup(OnRegisterCallback);

        MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);
    }

    #region NORDADEX_CALLBACKS

    /// <summary>
    /// Starts or resumes a creation attempt; it runs once from the confirm click and again from
    /// OnConnectedToRestAPI when a connection had to be opened first.
    /// </summary>
    void Internal_StartCreateAccount()
    {
        // Confirm is made non-interactable at the start of the attempt.
        SetActiveBtn(false, false);

        // Without a network connection the user gets the no-connection popup and, on OK, is sent
        // back to the login popup.
        if (!ConnectionManager.Instance.Connected)
        {
            LostConnection();
            return;
        }

        // Start connection, init callbacks
        m_TryToCreateUser = true;

        m_AccountCreationInfo.username = m_UserName;
        m_AccountCreationInfo.password = m_UserPassword;
        m_AccountCreationInfo.mail = m_UserMail;
        m_AccountCreationInfo.newsletter = m_chkNewsletter.isOn;

        // Listeners are registered before either request path so their events are caught; on the
        // retry path OnConnectedToRestAPI has already removed them, so they are not added twice.
        MonoSingleton<GenericEventManager>.Instance.AddListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);

        //manual connect to the RestAPI
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.HasAccesToken)
        {
            // With a token, AmplitudeManager is given the newsletter choice and the creation
            // request is sent; the outcome arrives through the user-connected or error events.
            MonoSingleton<AmplitudeManager>.Instance.CreateTorsaNixAccount(m_chkNewsletter.isOn);
            MonoSingleton<NordadexManager>.Instance.CreateUserAccount(m_AccountCreationInfo.username, m_AccountCreationInfo.mail, m_AccountCreationInfo.password, m_AccountCreationInfo.newsletter);
            return;
        }

        // Without a token only a connection is opened; OnConnectedToRestAPI or
        // OnRestAPIFailConnection continues from there.
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ConnectToRestAPI();
    }

    /// <summary>
    /// Shows the no-connection error and cancels back to the login popup when OK is pressed.
    /// </summary>
    void NordadexManager_OnNordadexError(EErrorNordadex aError)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG SAM_REGISTER RegisterPopup::NordadexManager_OnNordadexError : " + aError);
        }

        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, EPopupButtons.Ok, (btnPressed) =>
        {
            OnCancelClick();
        });
    }

    /// <summary>
    /// Success path of an attempt: removes the three request listeners so a later event does not
    /// rerun it, then finishes in a coroutine.
    /// </summary>
    void NordadexManager_OnUserIsConnected()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG SAM_REGISTER RegisterPopup::NordadexManager_OnUserIsConnected");
        }

        // Once connected, remove callbacks
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);

        StartCoroutine(WaitInternal_UserIsConnected());
    }

    IEnumerator WaitInternal_UserIsConnected()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG SAM_REGISTER RegisterPopup::WaitInternal_UserIsConnected");
        }

        int wait = 100;

        while (wait < 0)
        {
            yield return new WaitForEndOfFrame();
            --wait;
        }

        // The stored username and password are used here, before they are cleared at the end of
        // this coroutine; the saved login comes from the REST manager rather than from the name
        // field.
        MonoSingleton<OneSignalManager>.Instance.SetTag(m_UserName);

        //SAVING LOCAL CREDENTIALS 
        MonoSingleton<IglooSaveGameManager>.Instance.SaveLoginPassword(MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetLogin, m_UserPassword);

        // Closing the success popup removes the screen and reports true to the caller; the stored
        // strings are cleared right after the popup is shown, not when it is closed.
        GenericPopup.Show("CARC_HUD_POPUP_ACCOUNT_CREATION_SUCCESS", ELocalizationSection.UI_HUD, EPopupButtons.Ok, (result) =>
        {
            MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);
            OnRegisterCallback.SafeInvoke(true);
        }
        );

        //Clear Strings
        m_UserName = string.Empty;
        m_UserMail = string.Empty;
        m_UserPassword = string.Empty;
        m_UserConfirmPassword = string.Empty;

    }
    #endregion

    #region INPUT_EVENTS
    /// <summary>
    /// End-edit handlers validate the final text, tint it on failure and store it; the
    /// value-changed handlers further down reset the tint while typing.
    /// </summary>
    public void OnEndEditName(string aString)
    {
        CheckInputText(m_InputName, aString);

        m_UserName = aString;
    }

    public void OnEndEditMail(string aString)
    {
        // Mail is trimmed before validation and storage, so leading or trailing spaces are
        // dropped; the value-changed handler stores it untrimmed until editing ends.
        aString = aString.Trim();

        CheckInputMail(m_InputMail, aString);

        m_UserMail = aString;
    }

    public void OnEndEditPassword(string aString)
    {
        CheckInputPassword(m_InputPassword, aString);

        m_UserPassword = aString;
    }

    public void OnEndEditConfirmPassword(string aString)
    {
        CheckInputPassword(m_InputConfirmPassword, aString);

        // An empty stored password counts as a mismatch, so confirming before entering the
        // password turns this field red.
        if(!string.IsNullOrEmpty(m_UserPassword))
            m_UserPasswordsSame = m_UserPassword.Equals(aString);
        else
            m_UserPasswordsSame = false;

        if (!m_UserPasswordsSame)
            m_InputConfirmPassword.textComponent.color = Color.red;

        m_UserConfirmPassword = aString;
    }

    /// <summary>
    /// Value-changed handlers run on every keystroke: they restore the typing tint and keep the
    /// stored copy current so Update sees it.
    /// </summary>
    public void OnConfirmPasswordValueChanged(string aString)
    {
        m_InputConfirmPassword.textComponent.color = m_Writing;

        m_UserConfirmPassword = aString;
    }

    public void OnMailValueChanged(string aString)
    {
        m_InputMail.textComponent.color = m_Writing;

        m_UserMail = aString;
    }

    public void OnNameValueChanged(string aString)
    {
        m_InputName.textComponent.color = m_Writing;

        m_UserName = aString;
    }

    public void OnPasswordValueChanged(string aString)
    {
        m_InputPassword.textComponent.color = m_Writing;

        m_UserPassword = aString;
    }

    /// <summary>
    /// The Check helpers only recolor on failure and leave a valid field's color untouched; the
    /// end-edit handlers do not use the returned flag.
    /// </summary>
    bool CheckInputText(TMP_InputField aInput, string aString)
    {
        bool valid = StringUtil.IsValidLogin(aString);

        if (!valid)
        {
            aInput.textComponent.color = m_Wrong;
        }

        return valid;
    }

    bool CheckInputPassword(TMP_InputField aInput, string aString)
    {
        bool valid = StringUtil.IsValidPassword(aString);

        if(!valid)
        {
            aInput.textComponent.color = m_Wrong;
        }

        return valid;
    }

    bool CheckInputMail(TMP_InputField aInput, string aString)
    {
        bool valid = StringUtil.IsValidMail(aString);

        if (!valid)
        {
            aInput.textComponent.color = m_Wrong;
        }

        return valid;
    }

    #endregion

    /// <summary>
    /// Sets whether confirm accepts clicks; Update calls it every frame with the current validation
    /// result.
    /// </summary>
    public void SetActiveBtn(bool aBtnConfirm, bool aBtnCancel)
    {
        Btn_Confirm.interactable = aBtnConfirm;
    }

    void KeyboardUpdate()
    {
    }

    /// <summary>
    /// Handles errors for the popup's whole life: drops the three request listeners, then for the
    /// listed registration and connection errors clears the fields tied to the error and disables
    /// confirm; other codes change nothing further.
    /// </summary>
    void NordadexManager_OnError(EErrorNordadex aErrorCode)
    {

        Debug.LogWarning("DEBUG SAM_REGISTER LoginPopup::NordadexManager_OnError " + aErrorCode);

        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);

        if (aErrorCode == EErrorNordadex.RestAPI_UserCreationFailed || 
            aErrorCode == EErrorNordadex.Email_Invalid_Format || 
            aErrorCode == EErrorNordadex.Email_Already_Registered || 
            aErrorCode == EErrorNordadex.Password_Too_Weak || 
            aErrorCode == EErrorNordadex.Password_Too_Short || 
            aErrorCode == EErrorNordadex.Password_And_Confirm_Password_Dont_Match || 
            aErrorCode == EErrorNordadex.Username_Already_Taken || 
            aErrorCode == EErrorNordadex.Username_Too_Short || 
            aErrorCode == EErrorNordadex.Username_Must_Be_Set||
            aErrorCode == EErrorNordadex.RestAPI_UserConnectionFailed ||
            aErrorCode == EErrorNordadex.GameServer_ConnectionFailed
          )
        {
            //clear fields to avoid any error again
            if (aErrorCode == EErrorNordadex.Username_Already_Taken || aErrorCode == EErrorNordadex.Username_Too_Short)
            {
                // Username errors clear only the name; for example Username_Already_Taken keeps
                // the mail and passwords, so only the name has to be retyped.
                m_UserName = string.Empty;
                m_InputName.text = string.Empty;
            }
            else if (aErrorCode == EErrorNordadex.Email_Invalid_Format || aErrorCode == EErrorNordadex.Email_Already_Registered)
            {
                m_UserMail = string.Empty;
                m_InputMail.text = string.Empty;
            }
            else
            {
                // Remaining listed codes, such as password or connection failures, clear every
                // field and stored value and reset the match flag.
                m_UserPasswordsSame = false;
                m_UserName = string.Empty;
                m_UserMail = string.Empty;
                m_UserPassword = string.Empty;
                m_UserConfirmPassword = string.Empty;

                //clear fields to avoid any error again
                m_InputName.text = string.Empty;
                m_InputMail.text = string.Empty;
                m_InputPassword.text = string.Empty;
                m_InputConfirmPassword.text = string.Empty;

            }

            //set the button to be unable to submit
            SetActiveBtn(false, true);
        }
    }

    /// <summary>
    /// Runs the base handling, then a no-connection popup whose OK returns the user to the login
    /// popup with the same callback.
    /// </summary>
    public override void LostConnection()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("RegisterPopup::LostConnection");
        }

        base.LostConnection();

        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, EPopupButtons.Ok, (result) =>
        {
            OnCancelClick();
        });
    }

    #region RESTAPI_CALLBACKS

    /// <summary>
    /// Acts only for a connection opened by an attempt: removes the listeners, then calls
    /// Internal_StartCreateAccount again 30 frames later, which re-registers them and checks the
    /// token again.
    /// </summary>
    void OnConnectedToRestAPI(AuthenticationTokens aToken)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("RegisterPopup::OnConnectedToRestAPI TryToCreateUser:" + m_TryToCreateUser);
        }

        if (m_TryToCreateUser)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);

            MonoSingleton<ApplicationManager>.Instance.DelayCallFrame(Internal_StartCreateAccount, 30);
        }
    }

    /// <summary>
    /// The connection request got no response: removes the request listeners and shows the
    /// no-connection flow.
    /// </summary>
    void OnRestAPIFailConnection()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("RegisterPopup::OnRestAPIFailConnection ");
        }

        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
       
        LostConnection();
    }
    #endregion
}
