/*
 * Runs a login popup that collects a user name and password, enables the OK button only when both
 * lengths fall within configured ranges, and drives a multi-step connection. The steps are: get a
 * REST API token if none is held, optionally look up the user and compare them with the locally
 * saved account, then ask the manager to connect. Each stage subscribes to the global event or
 * manager callback that reports its outcome, and the handlers remove those subscriptions as they
 * fire, with OnDestroy removing any left over. The m_TryToConnect flag locks the buttons during an
 * attempt. The caller's callback receives true on success, and false when the popup is cancelled
 * or the connection is lost.
 */
using allalor.screenmanager;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RentaBex.Common.Plugin;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Network;


public class LoginPopup : BaseScreen
{
    #region Variable/Properties
    /// <summary>
    /// Invoked through SafeInvoke with true after a successful connection, or false from
    /// Internal_QuitScrenn; it is also handed on to the register popup.
    /// </summary>
    public Action<bool> OnLogginCallback { get; set; }

    public TMP_InputField Input_UserName;
    public TMP_InputField Input_Password;

    public Button Btn_Ok;
    public Button Btn_Cancel;
    public Button Btn_Register;

    /// <summary>
    /// Saved account id captured just before a user search; a value of zero or below makes the
    /// search accept whichever user is found.
    /// </summary>
    private int m_PreviusUserWwwID = -1;

    private string m_CurrentUserName = string.Empty;

    /// <summary>
    /// Set when an attempt starts and cleared by the listed errors or by cancelling the overwrite
    /// warning; while set, Update leaves OK disabled and OnConnectedToRestAPI acts on token events.
    /// </summary>
    private bool m_TryToConnect = false;

    /// <summary>
    /// Makes LostConnection show its popup at most once per popup lifetime; only Start resets it.
    /// </summary>
    private bool m_DisplayErrorPopup = false;
    #endregion

    /// <summary>
    /// If a user is already connected, the callback runs synchronously with true and no screen is
    /// attached; otherwise the new instance stores the callback for later buttons and events.
    /// </summary>
    public static void ShowLoginPopup(Action<bool> callback)
    {
        if (MonoSingleton<NordadexManager>.Instance.UserConnected)
        {
            callback(true);
            return;
        }

        LoginPopup lScreen = (MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Screen_LoginPopup) as LoginPopup);
        lScreen.OnLogginCallback = callback;
    }

    private void Start()
    {
        m_DisplayErrorPopup = false;
        // Prefills the name with the login the manager already holds, so a returning user only
        // types the password.
        if (!string.IsNullOrEmpty(MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetLogin))
        {
            Input_UserName.text = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetLogin;
        }

        Btn_Ok.interactable = false;
        Btn_Cancel.interactable = true;
        Btn_Register.interactable = true;
        // The error listener stays for the whole lifetime; the other listeners are added per
        // attempt.
        MonoSingleton<GenericEventManager>.Instance.AddListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, NordadexManager_OnError);
    }

    protected override void OnDestroy()
    {
        // Removes every listener an attempt may have registered, including ones a handler already
        // removed, so removing the screen mid-attempt leaves no event pointing at it.
        if (MonoSingleton<GenericEventManager>.IsInstantiated)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, NordadexManager_OnError);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        }
        if (MonoSingleton<NordadexManager>.Instance != null)
        {
            // Lookup callbacks are detached here too, for a screen removed before the search
            // answered or after a lookup that stopped at LostConnection.
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserSucess -= VelsavikManager_OnRestAPIFindUserSucess;
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserFailed -= VelsavikManager_OnRestAPIFindUserFailed;
        }
        base.OnDestroy();
    }

    protected override void Update()
    {
        base.Update();
        // During an attempt the per-frame check is skipped, so the OK button stays disabled.
        if (m_TryToConnect)
            return;
        if (string.IsNullOrEmpty(Input_UserName.text) || string.IsNullOrEmpty(Input_Password.text))
            Btn_Ok.interactable = false;
        else
            Btn_Ok.interactable = ((Input_UserName.text.Length >= MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_Login.x &&
                                    Input_UserName.text.Length <= MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_Login.y) &&
                                   (Input_Password.text.Length >= MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_Password.x &&
                                    Input_Password.text.Length <= MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_Password.y));
    }

    private void LateUpdate()
    {
        KeyboardUpdate();
    }

    public void OnCancelClick()
    {
        if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
            Debug.Log(Time.frameCount + " LoginPopup::OnCancelClick ");
        OnSecureClick(() => Internal_QuitScrenn());
    }

    public void OnOkClick()
    {
        if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
            Debug.Log(Time.frameCount + " LoginPopup::OnOkClick ");
        Internal_ConnectUser();
    }

    public void OnRegisterClick()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("LoginPopup::OnRegisterClick ");
        // When a login is already saved locally, a warning naming it is shown first and
        // registration only proceeds on Ok; the register popup gets the same callback, and this
        // popup is removed.
        if (!string.IsNullOrEmpty(MonoSingleton<IglooSaveGameManager>.Instance.DataLogin.m_Login))
        {
            GenericPopup.Show("CARC_ERROR_DATA_CRUSH_MESSAGE",
                                    " " + MonoSingleton<IglooSaveGameManager>.Instance.DataLogin.m_Login,
                                    ELocalizationSection.Error_msg,
                                    "CARC_ERROR_DATA_CRUSH_TITLE_WARNING",
                                    ELocalizationSection.Error_msg,
                                    GenericPopup.EPopupButtons.OkCancel, (GenericPopup.EPopupResult result) =>
                                    {
                                        if (result == GenericPopup.EPopupResult.Ok)
                                            OnSecureClick(() => { RegisterPopup.ShowRegisterPopup(OnLogginCallback); MonoSingleton<ScreenManager>.Instance.RemoveScreen(this); });
                                    });
        }
        else
            OnSecureClick(() => { RegisterPopup.ShowRegisterPopup(OnLogginCallback); MonoSingleton<ScreenManager>.Instance.RemoveScreen(this); });
    }

    public void OnForgotPassword()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("LoginPopup::OnForgotPassword ");
        // The forgot-password page opens only when the ping reports OK; any other result does
        // nothing.
        MonoSingleton<ConnectionManager>.Instance.Ping((EInternetError result) =>
        {
            if (result == EInternetError.OK)
                Application.OpenURL(MonoSingleton<ApplicationManager>.Instance.Configuration.URLConfig.GetURLForgotPassword());
        });
    }

    public void OnUserChange() { ValidateFields(); }
    public void OnPasswordChange() { ValidateFields(); }

    /// <summary>
    /// Requires only non-blank fields after trimming; because Update rewrites Btn_Ok.interactable
    /// every frame when no attempt is running, this result lasts at most until the next frame.
    /// </summary>
    private void ValidateFields()
    {

        if (string.IsNullOrEmpty(Input_Password.text.Trim()))
        {
            Btn_Ok.interactable = false;
            return;
        }
        if (string.IsNullOrEmpty(Input_UserName.text.Trim()))
        {
            Btn_Ok.interactable = false;
            return;
        }

        Btn_Ok.interactable = true;
    }

    private void KeyboardUpdate()
    {
    }
    #region PRIVATE_METHODE
    private void CheckUserIsSameAsPrevious()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("LoginPopup::CheckUserIsSameAsPrevius check:" + MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_SerachPlayer);
        // With the search setting off, no lookup is made and a response with id -1 and the typed
        // name goes straight to TryConnectUser.
        if (MonoSingleton<ApplicationManager>.Instance.Configuration.AccountConfig.m_SerachPlayer)
        {
            m_CurrentUserName = Input_UserName.text;
            // The previous id is captured before the search so the success handler compares
            // against the account saved at that moment.
            m_PreviusUserWwwID = MonoSingleton<IglooSaveGameManager>.Instance.DataLogin.m_WWW_Id;
            CheckUserExist(m_CurrentUserName);
        }
        else
        {
            ApiResponseUser apiResponse = new ApiResponseUser();
            apiResponse.login_name = Input_UserName.text;
            apiResponse.user_id = -1; // fake id
            TryConnectUser(apiResponse);
        }
    }

    private void CheckUserExist(string aUserName)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("LoginPopup::CheckUserExist " + aUserName);
        // Subscribed before SearchUser so the answer can't be missed; each handler unsubscribes
        // both callbacks.
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserSucess += VelsavikManager_OnRestAPIFindUserSucess;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserFailed += VelsavikManager_OnRestAPIFindUserFailed;
        if (MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            MonoSingleton<NordadexManager>.Instance.SearchUser(aUserName);
        }
        else
        {
            LostConnection();
        }
    }

    private void VelsavikManager_OnRestAPIFindUserFailed()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("NordadexManager::VelsavikManager_OnRestAPIFindUserFailed");
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserSucess -= VelsavikManager_OnRestAPIFindUserSucess;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserFailed -= VelsavikManager_OnRestAPIFindUserFailed;
        // A failed lookup doesn't stop the login; it proceeds with id -1 and the typed name.
        ApiResponseUser apiResponse = new ApiResponseUser(-1, Input_UserName.text);
        TryConnectUser(apiResponse);
    }

    private void VelsavikManager_OnRestAPIFindUserSucess(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("NordadexManager::VelsavikManager_OnRestAPIFindUserSucess " + obj.user_id);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserSucess -= VelsavikManager_OnRestAPIFindUserSucess;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnRestAPIFindUserFailed -= VelsavikManager_OnRestAPIFindUserFailed;
        // Example: saved id 42 and found 42 connects; found 57 shows the overwrite warning; saved
        // id -1 or 0 connects whichever user was found.
        if (obj.user_id == m_PreviusUserWwwID || m_PreviusUserWwwID <= 0)
        {
            TryConnectUser(obj);
        }
        else
        {
            DisplayWarningUserPopup(obj);
        }
    }

    private void DisplayWarningUserPopup(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("NordadexManager::DisplayWarningUserPopup " + obj.user_id);
        // With no login saved locally there is nothing to overwrite, so the warning is skipped.
        if (string.IsNullOrEmpty(MonoSingleton<IglooSaveGameManager>.Instance.DataLogin.m_Login))
        {

            TryConnectUser(obj);
        }
        else
        {
            GenericPopup.Show("CARC_ERROR_DATA_CRUSH_MESSAGE",
                                   " " + MonoSingleton<IglooSaveGameManager>.Instance.DataLogin.m_Login,
                                   ELocalizationSection.Error_msg,
                                   "CARC_ERROR_DATA_CRUSH_TITLE_WARNING",
                                   ELocalizationSection.Error_msg,
                                   GenericPopup.EPopupButtons.OkCancel, (GenericPopup.EPopupResult result) =>
                                   {
                                       // Cancelling clears the password, unlocks the buttons and
                                       // flag, and tells the manager to stop the connection
                                       // process.
                                       if (result == GenericPopup.EPopupResult.Ok)
                                           TryConnectUser(obj);
                                       else
                                       {
                                           Input_Password.text = string.Empty;
                                           m_TryToConnect = false;
                                           Btn_Ok.interactable = true;
                                           Btn_Cancel.interactable = true;
                                           Btn_Register.interactable = true;
                                           MonoSingleton<NordadexManager>.Instance.StopConnectionProcess();
                                       }
                                   });
        }
    }

    /// <summary>
    /// The connected listener is registered before ConnectUser runs. The credentials use the
    /// response's login_name, which may differ from the typed text when it came from a search,
    /// together with the typed password.
    /// </summary>
    private void TryConnectUser(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("NordadexManager::TryConnectUser " + obj.user_id);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        MonoSingleton<NordadexManager>.Instance.SetUserInfos(obj.login_name, Input_Password.text);
        if (MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            MonoSingleton<NordadexManager>.Instance.ConnectUser();
        }
        else
        {
            LostConnection();
        }
    }

    private void Internal_QuitScrenn()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + " LoginPopup::Internal_QuitScrenn ");
        // Reports false before removing the screen, so the caller learns the outcome even though
        // this instance goes away.
        OnLogginCallback.SafeInvoke(false);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    }

    private void Internal_ConnectUser()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + " LoginPopup::Internal_ConnectUser ");
        // Locks all buttons and the per-frame check for the length of the attempt.
        m_TryToConnect = true;
        Btn_Ok.interactable = false;
        Btn_Cancel.interactable = false;
        Btn_Register.interactable = false;
        // The token listeners are added on each call; OnConnectedToRestAPI removes them before
        // re-running this method, so a re-run registers them once again.
        MonoSingleton<GenericEventManager>.Instance.AddListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
        if (MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnStartUserConnection);
            // Without a token, one is requested and OnConnectedToRestAPI calls this method again
            // 30 frames later, when the token branch can be taken.
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.HasAccesToken)
            {
                // manage current user has same id as previous
                CheckUserIsSameAsPrevious();
            }
            else
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.ConnectToRestAPI();
        }
        else
        {
            LostConnection();
        }
    }

    public override void LostConnection()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + " LoginPopup::LostConnection");
        // A second call only logs a warning, so several failures during one attempt show a single
        // popup; its Ok button closes this screen reporting false.
        if (m_DisplayErrorPopup)
        {
            Debug.LogWarning(Time.frameCount + " LoginPopup::LostConnection already call");
            return;
        }
        base.LostConnection();
        m_DisplayErrorPopup = true;
        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, result =>
        {
            Internal_QuitScrenn();
        });
    }
    #endregion

    #region EVENTS
    void NordadexManager_OnUserIsConnected()
    {
        // Removes itself, reports true and removes the screen, then tags the typed name and saves
        // the manager's login with the typed password; a failing save is only logged, so it can't
        // undo the reported success.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        OnLogginCallback.SafeInvoke(true);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        MonoSingleton<OneSignalManager>.Instance.SetTag(Input_UserName.text);
        try
        {
            MonoSingleton<IglooSaveGameManager>.Instance.SaveLoginPassword(MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetLogin, Input_Password.text);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    private void NordadexManager_OnError(EErrorNordadex aErrorCode)
    {
        Debug.LogWarning(Time.frameCount + " LoginPopup::NordadexManager_OnError " + aErrorCode.ToString());
        // Any error cancels the pending connected listener, but only the listed codes unlock the
        // popup; for other codes m_TryToConnect stays set and the buttons stay locked.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        if (aErrorCode == EErrorNordadex.Email_Invalid_Format
         || aErrorCode == EErrorNordadex.Email_Already_Registered
         || aErrorCode == EErrorNordadex.Password_Too_Weak
         || aErrorCode == EErrorNordadex.Password_Too_Short
         || aErrorCode == EErrorNordadex.Password_And_Confirm_Password_Dont_Match
         || aErrorCode == EErrorNordadex.Username_Already_Taken
         || aErrorCode == EErrorNordadex.Username_Too_Short
         || aErrorCode == EErrorNordadex.Username_Must_Be_Set
         || aErrorCode == EErrorNordadex.RestAPI_UserConnectionFailed
         || aErrorCode == EErrorNordadex.GameServer_ConnectionFailed)
        {
            // OK isn't re-enabled here; once the flag clears, Update enables it again, but only
            // after a password of valid length is retyped since this one is cleared.
            Input_Password.text = string.Empty;
            Btn_Cancel.interactable = true;
            Btn_Register.interactable = true;

            m_TryToConnect = false;
        }

    }

    private void OnConnectedToRestAPI(AuthenticationTokens aToken)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + " LoginPopup::OnConnectedToRestAPI TryToConnect:" + m_TryToConnect);
        // Token events arriving when no attempt is pending are ignored; otherwise both token
        // listeners are removed and the connect sequence re-runs after a 30-frame delay.
        if (m_TryToConnect)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPINoResponse, OnRestAPIFailConnection);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
            MonoSingleton<ApplicationManager>.Instance.DelayCallFrame(Internal_ConnectUser, 30);
        }
    }

    private void OnRestAPIFailConnection()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + " LoginPopup::OnRestAPIFailConnection ");
        // A REST API that does not respond is handled the same way as a lost connection, which
        // closes the popup reporting false.
        LostConnection();
    }

    #endregion
}
