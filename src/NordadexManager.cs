/*
 * Singleton MonoBehaviour that wraps a VELSAVIKManager, built from production or staging network
 * parameters, and drives its connection life cycle. Init creates the manager and starts a
 * coroutine; once the other managers are ready, that coroutine registers global event listeners
 * and raises a flag, and the next Update uses the flag to ping and open the REST API connection.
 * User login chains REST authentication and then game-server connection through one-shot event
 * listeners. Update enforces a countdown on login and account creation and regularly asks the
 * server for resumable games. Pause, disconnect, reconnect and duplicate-session handlers use
 * m_RejoinOnlineGameId to decide between rejoining an online game and returning to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.zenmerix.async;
using allalor.screenmanager;

/// <summary>
/// Class manager to communicate with Nordadex engine
/// </summary>
public class NordadexManager : MonoSingleton<NordadexManager>
{
    #region Members

    /// <summary>
    /// Created in Init. Initialize runs only after all managers are ready; Clear runs on Dispose
    /// and OnDestroy, and StopConnectionProcess clears its popup listeners.
    /// </summary>
    private NordadexEventHandler mEventsHandler = null;

    /// <summary>
    /// Used by Init when m_IsStaging is false.
    /// </summary>
    public RentaBex.Common.Plugin.Domain.Data.NetworkParameters m_ProductionNetworkParameters;
    /// <summary>
    /// Used by Init when m_IsStaging is true.
    /// </summary>
    public RentaBex.Common.Plugin.Domain.Data.NetworkParameters m_StagingNetworkParameters;
    /// <summary>
    /// Read once in Init to choose between the two parameter sets, so changing it later has no
    /// effect on the existing VELSAVIKManager.
    /// </summary>
    public bool m_IsStaging = false;
    /// <summary>
    /// When true, OnRestAPIConnected loads a login and password from Login.txt next to the
    /// application data.
    /// </summary>
    public bool m_UseAutoLoginFile = true;
    
    /// <summary>
    /// When false, Init leaves GameInfo null.
    /// </summary>
    public bool m_CreateGameInfo = false;
    public EPlayerClockTimeFormat m_DefaultPlayerClockFormat;

    /// <summary>
    /// Stays null unless m_CreateGameInfo was set at Init, or a caller assigns it through the
    /// property.
    /// </summary>
    private GameInfo m_GameInfo = null;
    public GameInfo GameInfo 
    {
        get { return m_GameInfo; }
        set { m_GameInfo = value; }
    }

    /// <summary>
    /// Created in Init and set to null by Dispose and OnDestroy; most members below dereference it
    /// without a null check.
    /// </summary>
    VELSAVIKManager m_VELSAVIKManager = null;
    public VELSAVIKManager VelsavikManager { get { return m_VELSAVIKManager; } }

    
    /// <summary>
    /// True once the REST API has handed out an access token, which ConnectUser uses to skip the
    /// REST connection step.
    /// </summary>
    public bool AppIsConnected
    {
        get { return m_VELSAVIKManager.HasAccesToken; }
    }

    /// <summary>
    /// Reports login as tracked by the VELSAVIKManager, independently of the m_UserIsLoginProcess
    /// flag.
    /// </summary>
    public bool UserConnected
    {
        get { return m_VELSAVIKManager.IsLoggedIn; }
    }

    /// <summary>
    /// True once a login and password were given, either by SetUserInfos, the login file or a
    /// successful account creation.
    /// </summary>
    public bool HasUserInfo
    {
        get { return m_VELSAVIKManager.HasUserLoginInfos ; }
    }

    /// <summary>
    /// Set at the end of WaitAllManagerIsReady and consumed by the next Update, so
    /// InitConnectionToNordadex runs once, from the main loop.
    /// </summary>
    private bool m_FlagStartAppConnection = false;

    /// <summary>
    /// Seconds since the last resume-game refresh. WaitAllManagerIsReady presets it to the
    /// configured frequency, so the first Update afterwards already exceeds it and refreshes at
    /// once.
    /// </summary>
    private float m_FetchGameListTimer = 0f;
    
    #region pings and logins variables
    /// <summary>
    /// Id of the online game to rejoin after a disconnect; -1 means none. Set by
    /// OnDisconnectedFromServerEvent, and consumed or reset by the reconnect handlers.
    /// </summary>
    private long m_RejoinOnlineGameId = -1;
    public bool AppWaitReconnectionToServerDuringOnlineGame 
    {
        get { return m_RejoinOnlineGameId > -1; }
    }
    
    /// <summary>
    /// Single countdown shared by the login and account-creation timeouts. While both flags are
    /// set, Update subtracts the frame time twice per frame.
    /// </summary>
    private float m_DelayInternetProcessTimeOut = 5;
    /// <summary>
    /// Login timeout in seconds on non-mobile platforms.
    /// </summary>
    private const float TIME_INTERNET_PROCESS = 5;
    /// <summary>
    /// Login timeout in seconds on mobile platforms.
    /// </summary>
    private const float TIME_INTERNET_PROCESS_MOBILE = 10;

    /// <summary>
    /// True from ConnectUser until game-server authentication, a Nordadex error, logout or the
    /// timeout in Update.
    /// </summary>
    private bool m_UserIsLoginProcess = false;
    /// <summary>
    /// True from CreateUserAccount until the creation callback, Error, logout or the timeout in
    /// Update.
    /// </summary>
    private bool m_UserIsAccountCreationProcess = false;
    #endregion
    #endregion

    #region Getter

    /// <summary>
    /// Returns null when the VELSAVIKManager has not been created yet or was disposed.
    /// </summary>
    public com.zenmerix.Player GetMyPlayer()
    {
        return (m_VELSAVIKManager != null) ? m_VELSAVIKManager.GetMyPlayer() : null;
    }

    /// <summary>
    /// Games the user has in progress, as held by the VELSAVIKManager and refreshed through
    /// RefreshResumeGameList.
    /// </summary>
    public List<com.zenmerix.async.StatusReport> GetOnlineGameOnGoing
    {
        get { return m_VELSAVIKManager.CurrentInProgressUserGameList; }
    }

    public List<com.zenmerix.async.StatusReport> GetOnlineGameForfeitTimeOut
    {
        get { return m_VELSAVIKManager.CurrentUserForfeitTimeOutGameList; }
    }
    
    /// <summary>
    /// Count of connected players as reported by the VELSAVIKManager.
    /// </summary>
    public int AmountOnlinePlayers 
    { 
        get{ return m_VELSAVIKManager.ConnectedPlayersCount; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Init NordadexManager
    /// </summary>
    protected override void Init()
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log("NordadexManager::Init is staging:" + m_IsStaging);
        // The network parameters are picked once here; later changes to m_IsStaging or to the
        // parameter fields do not affect this instance.
        m_VELSAVIKManager = new VELSAVIKManager(m_IsStaging ? m_StagingNetworkParameters : m_ProductionNetworkParameters);
        m_GameInfo = m_CreateGameInfo ? new GameInfo("NordadexManager") : null;
        // Subscribed before Init so that errors raised synchronously during Init already reach
        // Error.
        m_VELSAVIKManager.OnErrorNordadex += this.Error;
        m_VELSAVIKManager.Init();

        this.mEventsHandler = new NordadexEventHandler();

        // Listener registration and the connection start wait for the other managers, because they
        // need GenericEventManager and ApplicationManager.Configuration.
        StartCoroutine(WaitAllManagerIsReady());
    }

    /// <summary>
    /// Method to call NordadexManager disposal
    /// </summary>
    public void Dispose()
    {
        // The null checks let Dispose run twice, or after OnDestroy, without disposing the manager
        // again.
        if (m_VELSAVIKManager != null)
        {
            m_VELSAVIKManager.Dispose();
            m_VELSAVIKManager = null;
        }
        if (m_GameInfo != null)
        {
            // Unlike OnDestroy, Dispose also disposes GameInfo instead of only dropping the
            // reference.
            m_GameInfo.Dispose();
            m_GameInfo = null;
        }

        this.mEventsHandler.Clear();
    }

    /// <summary>
    /// Clear Nordadex things
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_VELSAVIKManager != null)
            m_VELSAVIKManager.Dispose();
        m_VELSAVIKManager = null;
        m_GameInfo = null;

        base.OnDestroy();

        this.mEventsHandler.Clear();
    }
        
    /// <summary>
    /// Waiting for all manager instancied
    /// </summary>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();

        // Runs after the base wait, so the event handler only hooks into managers that already
        // exist.
        this.mEventsHandler.Initialize();

        // These listeners stay registered for the lifetime of the object: duplicate session,
        // disconnect, async connect, Nordadex error and failed reconnection.
        MonoSingleton<GenericEventManager>.Instance.AddListener<ErrorRequest>(EGlobalEvent.OnDuplicateSession, OnDuplicateSession);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAsyncConnectedEvent, OnReconnectedToServer);
        MonoSingleton<GenericEventManager>.Instance.AddListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, OnReconnectedToServerNordadexError);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnCantReconnectToServerEvent, OnReconnectedToServerError);

        // The connection itself starts from Update on the next frame, not from inside this
        // coroutine.
        m_FlagStartAppConnection = true;
        // Presetting the timer to the full interval makes Update request the resume-game list on
        // its first pass.
        m_FetchGameListTimer = MonoSingleton<ApplicationManager>.Instance.Configuration.FrequencyWhatsNewPussycat;
    }

    void InitConnectionToNordadex()
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log("NordadexManager::InitConnectionToNordadex");

        // Registered before the ping so the one-shot OnRestAPIConnected, which removes itself, is
        // in place before ConnectToRestAPI can raise the event.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRestAPIConnected, OnRestAPIConnected);

        // verify the good connection to Nordadex
        MonoSingleton<ConnectionManager>.Instance.Ping((result) =>
        {
            if (ApplicationManager.useDebugLog == true)
                UnityEngine.Debug.Log("NordadexManager::InitConnectionToNordadex ping " + result.ToString());
            // On any ping result other than OK, no REST connection is attempted here. ConnectUser
            // can still start one later when it finds no access token.
            if (result == EInternetError.OK)
            {
                m_VELSAVIKManager.ConnectToRestAPI();
            }
        });
    }

    /// <summary>
    /// Manage the connection to the async server
    /// </summary>
    void Update()
    {
        // One-shot: the flag is cleared before the call, so InitConnectionToNordadex runs exactly
        // once per time the coroutine sets it.
        if (m_FlagStartAppConnection)
        {
            m_FlagStartAppConnection = false;
            InitConnectionToNordadex();
        }

        // check if we have resume games from time to time
        if (VelsavikManager != null)
        {
            m_FetchGameListTimer += Time.deltaTime;
            // With a frequency of 30 at 60 frames per second, the refresh fires after about 1800
            // frames. RefreshResumeGameList resets the timer to 0 whatever the ping result is.
            if (m_FetchGameListTimer > MonoSingleton<ApplicationManager>.Instance.Configuration.FrequencyWhatsNewPussycat)
            {
                RefreshResumeGameList();
            }
        }

        #region management time out on nordadex login process
        // When the countdown set by ConnectUser runs out, the login is abandoned. The client logs
        // out only if ConnectionManager still reports a connection, and listeners are told through
        // OnRestAPINoResponse.
        if (m_UserIsLoginProcess == true)
        {
            m_DelayInternetProcessTimeOut -= Time.deltaTime;
            if (m_DelayInternetProcessTimeOut < 0)
            {
                if (ApplicationManager.useDebugLog == true)
                    UnityEngine.Debug.Log("NordadexManager::Update Timeout on LoginProcess");
                m_UserIsLoginProcess = false;
                // The countdown is rearmed to 5 or 10 seconds so that the next login starts from a
                // full delay.
                m_DelayInternetProcessTimeOut = Application.isMobilePlatform ? TIME_INTERNET_PROCESS_MOBILE : TIME_INTERNET_PROCESS;

                if (MonoSingleton<ConnectionManager>.Instance.Connected)
                {
                    VELSAVIKManager_Logout();
                }
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnRestAPINoResponse);
            }
        }

        // Same timeout for account creation, which CreateUserAccount arms with 15 or 20 seconds.
        // After expiry the countdown is reset to the shorter login delay.
        if (m_UserIsAccountCreationProcess == true)
        {
            m_DelayInternetProcessTimeOut -= Time.deltaTime;
            if (m_DelayInternetProcessTimeOut < 0)
            {
                if (ApplicationManager.useDebugLog == true)
                    UnityEngine.Debug.Log("NordadexManager::Update Timeout on AccountCreation");
                m_UserIsAccountCreationProcess = false;
                m_DelayInternetProcessTimeOut = Application.isMobilePlatform ? TIME_INTERNET_PROCESS_MOBILE : TIME_INTERNET_PROCESS;

                if (MonoSingleton<ConnectionManager>.Instance.Connected)
                {
                    VELSAVIKManager_Logout();
                }
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnRestAPINoResponse);
            }
        }
        #endregion
    }

    #region Cheat
	/// <summary>
	/// Static entry point tagged as a cheat that drops the server connection of the singleton
	/// instance.
	/// </summary>
	[Allalor.Igloo.CheatManager.Cheat("Nordadex Manager", "Disconnect")]
    static public void NordadexManager_DisconnectCheat()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.Disconnect();
    }

	/// <summary>
	/// Static entry point tagged as a cheat that opens the server connection of the singleton
	/// instance.
	/// </summary>
	[Allalor.Igloo.CheatManager.Cheat("Nordadex Manager","Connect")]
    static public void NordadexManager_ConnectCheat()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.Connect();
    }
    #endregion

    #region app OnApplicationPause event
    /// <summary>
    /// When the app is in pause, we can just keep the connection to the server or reconnect if break
    /// </summary>
    IEnumerator OnApplicationPause(bool pauseStatus)
    {
        // Nothing is done until the server connection was initialised at least once.
        if (VelsavikManager.ServerConnection.ConnectionState != RentaBex.WelviNor.Plugin.Network.ConnectionState.NotInitialized)
        {
            bool isInOnlineGame = false;
            // An online game counts as in progress only when the local GameInfo is online and the
            // persistence layer holds current game details. Persistence is checked for null first.
            if (this.GameInfo != null && this.GameInfo.IsOnline)
            {
                if (VelsavikManager.Persistence != null) //  was sometimes null, check added.
				{
                    if (VelsavikManager.Persistence.CurrentGameDetails != null)
                        isInOnlineGame = true;
                }
            }

            bool hasReceivedStartGameEvent = false;
            // A game in progress that has not yet received its start-game event is still in the
            // lobby or loading phase.
            if (isInOnlineGame && MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState != null && MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetStartGameEvent() != null)
                hasReceivedStartGameEvent = true;

			if (pauseStatus)
			{
				// Pending invite popups are cancelled on every pause, whatever the connection
				// state.
				MonoSingleton<GameManager>.Instance.CancelAllPendingInvitePopup();
			}

            // On pause, the connection is dropped if its state is Connecting or any state ordered
            // after it in the enum.
            if (pauseStatus && VelsavikManager.ServerConnection.ConnectionState >= RentaBex.WelviNor.Plugin.Network.ConnectionState.Connecting)
            {
                if (ApplicationManager.useDebugLog)
                    UnityEngine.Debug.Log("ONLINE ROBIN_APP_PAUSE NordadexManager::OnApplicationPause disconnect");

                // A game that has not started cannot be rejoined, so the lobby or game is left and
                // GameInfo is reset. The screens are then rebuilt as main menu plus a waiting
                // screen, with only the online loading screen kept.
                if (isInOnlineGame && !hasReceivedStartGameEvent)
                {
                    VelsavikManager.QuitLobbyOrGame();
                    MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");

                    List<EScreen> lListScreenToKeep = new List<EScreen> { EScreen.OnlineLoadingScreen };
                    MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(lListScreenToKeep);

                    MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen);
                    MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Waiting, default(EScreen), false);
                }

                VelsavikManager.ServerConnection.Disconnect();
            }
            else if (!pauseStatus && VelsavikManager.ServerConnection.ConnectionState < RentaBex.WelviNor.Plugin.Network.ConnectionState.Connecting)
            {
                if (ApplicationManager.useDebugLog)
                    UnityEngine.Debug.Log("ONLINE ROBIN_APP_PAUSE NordadexManager::OnApplicationPause reconnect");

                // Waits two frames before reconnecting.
                yield return null;
                yield return null;

                VelsavikManager.ServerConnection.Reconnect();
            }
        }
    }

    private void OnDisconnectedFromServerEvent()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            UnityEngine.Debug.Log(Time.frameCount + " NordadexManager::OnDisconnectedFromServerEvent");
            if (MonoSingleton<GameManager>.Instance.Game != null)
                UnityEngine.Debug.Log(Time.frameCount + " NordadexManager::OnDisconnectedFromServerEvent: IsOnline = " + MonoSingleton<GameManager>.Instance.GameInfo.IsOnline+", IsGameStarted = "+VelsavikManager.IsGameStarted);
        }

        // Only a started online game is handled. The game id is kept for rejoining unless the
        // end-game sequence has begun, in which case the game is not resumed.
        if (MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && VelsavikManager.IsGameStarted)
        {
            if (MonoSingleton<GameManager>.Instance.Game.EndGameSequenceStarted == false)
            {
                m_RejoinOnlineGameId = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id;
            }

            // A reconnect is started here only from the NotInitialized state; other states are
            // left to the server connection.
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.ConnectionState == RentaBex.WelviNor.Plugin.Network.ConnectionState.NotInitialized)
            {
                if (ApplicationManager.useDebugLog == true)
                    UnityEngine.Debug.Log(Time.frameCount + " NordadexManager::OnDisconnectedFromServerEvent try Reconnect");
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.Reconnect();
            }
        }
    }

    /// <summary>
    /// When we reconnect to server, verify if there is a problem & continue the game
    /// </summary>
    private void OnReconnectedToServer()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            UnityEngine.Debug.Log("NordadexManager::OnReconnectedToServer");
            if (MonoSingleton<GameManager>.Instance.Game != null)
                UnityEngine.Debug.Log("NordadexManager::OnReconnectedToServer: IsOnline = " + MonoSingleton<GameManager>.Instance.GameInfo.IsOnline + ", IsGameStarted = " + VelsavikManager.IsGameStarted + ", m_RejoinOnlineGameId = " + m_RejoinOnlineGameId);
        }

        // With a started online game and a logged-in user, the stored game is resumed once and the
        // id is then cleared. An online game that is not started, or a user who is not logged in,
        // sends the player back to the main menu.
        if (MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
        {
            if (VelsavikManager.IsGameStarted && VelsavikManager.IsLoggedIn)
            {
                // we was playing an online game, we need reconnect to it
                if (m_RejoinOnlineGameId != -1)
                {
                    MonoSingleton<GameManager>.Instance.ResumeOnlineGame(m_RejoinOnlineGameId);
                    m_RejoinOnlineGameId = -1;
                }
            }
            else
            {
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
                MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
            }
        }
        else
        {
            // Without an online game, any stored rejoin id is stale and is cleared.
            m_RejoinOnlineGameId = -1;
        }

        // Dispatched on every async connection, whichever branch ran.
        // OnAuthentificationOnGameServer also dispatches it when it is listening during login.
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnUserIsConnected);

    }

    private void OnReconnectedToServerNordadexError(EErrorNordadex aError)
    {
        // Only GameServer_ConnectionFailed counts as a failed reconnection. Any Nordadex error
        // ends the login process, which also stops its timeout in Update.
        if (aError == EErrorNordadex.GameServer_ConnectionFailed)
            OnReconnectedToServerError();

        if (m_UserIsLoginProcess == true)
        {
            m_UserIsLoginProcess = false;
        }
    }

    /// <summary>
    /// When we cant reconnect, we need to show a popup and go back to main menu
    /// </summary>
    private void OnReconnectedToServerError()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            UnityEngine.Debug.Log("NordadexManager::OnReconnectedToServerError");
            if (MonoSingleton<GameManager>.Instance.Game != null)
                UnityEngine.Debug.Log("NordadexManager::OnReconnectedToServerError: IsOnline = " + MonoSingleton<GameManager>.Instance.GameInfo.IsOnline + ", IsGameStarted = " + VelsavikManager.IsGameStarted);
        }

        // Only matters when a started online game is running. The rejoin id is dropped, the game
        // is quit to the main menu, and the current game details are cleared.
        if (MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && VelsavikManager.IsGameStarted)
        {
            UnityEngine.Debug.Log("NordadexManager::OnReconnectedToServerError: Calling GameManager.Instance.QuitGame");
            m_RejoinOnlineGameId = -1;

            MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
            VelsavikManager.Persistence.CurrentGameDetails = null;

            // The no-connection popup is shown only when no generic popup is already attached, to
            // avoid stacking.
            if (MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.GenericPopup) == null)
                GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION",ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (resultCallback) => { });
        }
    }
    #endregion

    /// <summary>
    /// Reads the first two lines of Login.txt as login and password, and passes them to the
    /// VELSAVIKManager.
    /// </summary>
    public void GetLoginFileUserNamePassword()
    {
        UnityEngine.Debug.Log("NordadexManager::GetLoginFileUserNamePassword");

        // Application.dataPath depends on the platform: for example the Assets folder in the
        // editor, or the game's data folder in a desktop build.
        string lFilePathName = Application.dataPath + "/Login.txt";

        if (!System.IO.File.Exists(lFilePathName))
        {
            Debug.LogWarning("Couldn't find file" + lFilePathName);
            return;
        }

        string lData = string.Empty;
        string[] lResult = null;

        lData = System.IO.File.ReadAllText(lFilePathName);

        // Splitting on line feed and trimming carriage returns accepts both line-ending styles.
        // For example, "user\r\npass\r\n" gives "user\r", "pass\r" and "", which are trimmed to
        // "user" and "pass"; lines after the second are ignored.
        lResult = lData.Split('\n');

        // A file with a single line, and no line feed, gives one element and is rejected.
        if (lResult.Length < 2)
        {
            Debug.LogWarning("Invalid login file " + lFilePathName);
            return;
        }

        lResult[0] = lResult[0].TrimEnd('\r');
        lResult[1] = lResult[1].TrimEnd('\r');

        m_VELSAVIKManager.SetUserInfos(lResult[0], lResult[1]);
    }
    #region connect nordadex methods

    /// <summary>
    /// Internal callback method for "OnRestAPIConnected" event when server had given Tokens
    /// </summary>
    private void OnRestAPIConnected()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::VELSAVIKManager_OnRestAPIConnected");
        // One-shot listener: it removes itself so later OnRestAPIConnected events, such as the one
        // raised by ConnectUser, do not dispatch OnConnectedToRestAPI again.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPIConnected, OnRestAPIConnected);

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnConnectedToRestAPI, m_VELSAVIKManager.TokensRestAPI);

        // The login file only stores credentials. Logging in still needs a call to ConnectUser.
        if (m_UseAutoLoginFile)
            GetLoginFileUserNamePassword();
    }
    
    /// <summary>
    /// Connect user from login infos
    /// </summary>
    public void ConnectUser()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::ConnectUser");

        // Arms the login timeout that Update checks: 10 seconds on mobile, 5 elsewhere.
        m_UserIsLoginProcess = true;
        m_DelayInternetProcessTimeOut = Application.isMobilePlatform ? TIME_INTERNET_PROCESS_MOBILE : TIME_INTERNET_PROCESS;

        // With a token already present, authentication starts at once. Otherwise it is chained
        // after the REST connection through a one-shot OnRestAPIConnected listener.
        if (m_VELSAVIKManager.HasAccesToken)
        {
            Internal_ConectUser();
        }
        else
        {
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRestAPIConnected, Internal_ConectUser);
            m_VELSAVIKManager.ConnectToRestAPI();
        }
    }

    /// <summary>
    /// Connect user to server by httpAPI
    /// </summary>
    private void Internal_ConectUser()
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log(Time.frameCount + " NordadexManager::Internal_ConectUser");
        // Removing the listener first makes this one-shot whether it was called directly or
        // through the event.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRestAPIConnected, Internal_ConectUser);
        if (m_VELSAVIKManager.HasUserLoginInfos)
        {
            // Removing before adding keeps exactly one subscription, even when ConnectUser is
            // called repeatedly.
            m_VELSAVIKManager.OnRestAPIAuthenticationSucess -= OnAuthentificationUserToAccount;
            m_VELSAVIKManager.OnRestAPIAuthenticationSucess += OnAuthentificationUserToAccount;
            m_VELSAVIKManager.ConnectUserToAccount();
        }
        else
        {
            // Without credentials, m_UserIsLoginProcess stays set until the timeout in Update
            // fires.
            UnityEngine.Debug.LogError("NordadexManager::ConnectUser try to connect user without login/password");
        }
    }

    /// <summary>
    /// Callback method for "OnRestAPIAuthenticationSucess" when user is logged at "RestAPi"
    /// </summary>
    void OnAuthentificationUserToAccount()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::OnAuthentificationUserToAccount");

        m_VELSAVIKManager.OnRestAPIAuthenticationSucess -= OnAuthentificationUserToAccount;

		// The listener is added before ConnectUserToGameServer so a connection event raised during
		// the call is not missed.
		MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAsyncConnectedEvent, OnAuthentificationOnGameServer);
		m_VELSAVIKManager.ConnectUserToGameServer();
    }

    /// <summary>
    /// callbakc method for "OnAsyncConnectedEvent" when we are logged to "GameServer"
    /// </summary>
    void OnAuthentificationOnGameServer()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::OnAuthentificationOnGameServer");
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAsyncConnectedEvent, OnAuthentificationOnGameServer);
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnUserIsConnected);

        // Clearing the flag stops the login timeout in Update.
        m_UserIsLoginProcess = false;
    }

    /// <summary>
    /// Set user info
    /// </summary>
    /// <param name="aLogin">login pseudo, mail</param>
    /// <param name="aPassword">password</param>
    public void SetUserInfos(string aLogin, string aPassword )
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::SetUserInfos");
        m_VELSAVIKManager.SetUserInfos(aLogin, aPassword);
    }

    /// <summary>
    /// set some tokens in saved data if user is already connected
    /// </summary>
    /// <param name="aAccessToken">acessToken from player</param>
    /// <param name="aRefreshToken">refreshToken from player</param>
    /// <param name="aScope">playerScope</param>
    public void SetTokenInfos(string aAccessToken, string aRefreshToken, string aScope)
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::SetTokenInfos");
        m_VELSAVIKManager.SetTokenInfos(aAccessToken, aRefreshToken, aScope);
    }
    

    /// <summary>
    /// Disconnect user from rest server
    /// </summary>
    public void VELSAVIKManager_Logout()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::VELSAVIKManager_Logout");
        m_VELSAVIKManager.Logout();
        // Keeps the stored login but blanks the password, so HasUserInfo reflects what
        // VELSAVIKManager reports for a login with an empty password.
        m_VELSAVIKManager.SetUserInfos(m_VELSAVIKManager.GetLogin, string.Empty);
        m_UserIsLoginProcess = false;
        m_UserIsAccountCreationProcess = false;
    }

    /// <summary>
    /// Send a search request to server to find player with aAccount
    /// </summary>
    /// <param name="aAccount">can be a pseudo or mail</param>
    public void SearchUser(string aAccount)
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            UnityEngine.Debug.Log("NordadexManager::SearchUser " + aAccount);
        if (AppIsConnected && MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            // StringUtil.IsValidMail decides whether the search text is treated as an e-mail
            // address or as a pseudo.
            m_VELSAVIKManager.SearchAccount(aAccount, StringUtil.IsValidMail(aAccount));
        }
        else
        {
            // if we had no internet, to pass throw the login process, we force the useserfound
            m_VELSAVIKManager.RestAPI_UserNotFound();
        }
    }

    /// <summary>
    /// When we leave the connect process we need to clear some events which are listen
    /// </summary>
    public void StopConnectionProcess()
    {
        mEventsHandler.ClearPopupConnection();
        mEventsHandler.ClearPopupInfo();
    }
    #endregion

    /// <summary>
    /// create an user account to nordadex server
    /// </summary>
    /// <param name="aUserLogin">pseudo</param>
    /// <param name="aUserMail">email</param>
    /// <param name="aPassword">password</param>
    /// <param name="aNewsletter">newletter opt</param>
    public void CreateUserAccount(string aUserLogin, string aUserMail, string aPassword, bool aNewsletter)
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log(Time.frameCount + " NordadexManager::CreateUserAccount");

        m_UserIsAccountCreationProcess = true;
        // Uses its own delay of 20 seconds on mobile and 15 elsewhere, longer than the login
        // delay.
        m_DelayInternetProcessTimeOut = Application.isMobilePlatform ? 20 : 15;

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnStartCreationUserAccount);

        // The handler removes itself on success, and Error removes it for account errors. Each
        // call adds one more subscription.
        m_VELSAVIKManager.OnRestAPIAccountCreationSucess += VELSAVIKManager_OnRestAPIAccountCreationSucess;
        m_VELSAVIKManager.CreateAccount(aUserLogin, aUserMail, aPassword, aNewsletter);
    }

    /// <summary>
    /// ThisIs called when account is created to server
    /// </summary>
    void VELSAVIKManager_OnRestAPIAccountCreationSucess(string aLogin, string aPassword)
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log(Time.frameCount+" NordadexManager::VELSAVIKManager_OnRestAPIAccountCreationSucess");

        m_UserIsAccountCreationProcess = false;

        m_VELSAVIKManager.OnRestAPIAccountCreationSucess -= VELSAVIKManager_OnRestAPIAccountCreationSucess;

        // The new credentials are stored before ConnectUser runs, so Internal_ConectUser finds
        // HasUserLoginInfos true.
        m_VELSAVIKManager.SetUserInfos(aLogin, aPassword);

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnStartUserConnection);

        // ConnectUser is delayed by one frame, after OnStartUserConnection has been dispatched to
        // listeners.
        MonoSingleton<ApplicationManager>.Instance.DelayCallFrame(ConnectUser, 1);
    }

    /// <summary>
    /// Verify if server send some error to client
    /// </summary>
    void Error(EErrorNordadex aError)
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.LogWarning("NordadexManager::Error ne plus utiliser cette methode pour le dispatch, ils sont faite dnas le VELSAVIKManager");
        // Any error ends the account-creation timeout. Errors ordered at or after
        // RestAccount_GeneralError also remove the creation callback.
        m_UserIsAccountCreationProcess = false;
        if (aError >= EErrorNordadex.RestAccount_GeneralError)
            m_VELSAVIKManager.OnRestAPIAccountCreationSucess -= VELSAVIKManager_OnRestAPIAccountCreationSucess;

        // Re-dispatched as a global event, which also reaches OnReconnectedToServerNordadexError.
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnNordadexError, aError);
    }

    void OnDuplicateSession(com.zenmerix.async.ErrorRequest aError)
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log("NordadexManager::OnDuplicateSession");
        // The server connection is dropped before the popup. The rest of the cleanup only runs
        // when the player confirms.
        VelsavikManager.ServerConnection.Disconnect();

        GenericPopup.Show(ELocalizationSections.Error_msg.CARC_ERROR_MAIN_MENU_POPUP_DUPLICATE_SESSION.ToString(), ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result) =>
        {
            if (MonoSingleton<GameManager>.Instance.Game != null)
            {
                // With a game running, it is saved locally, any unit test and tutorial are
                // stopped, and the lobby or game is left before quitting to the main menu.
                MonoSingleton<GameManager>.Instance.SaveLocalGame(true);

                if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
                {
                    MonoSingleton<UnitTestManager>.Instance.UnitTest_DirtyStop();
                }

                if (GameInfo.IsTutorial())
                    TutorialManager.Instance.Quit();

                MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();

                MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
            }
            else
            {
                // Without a game, only the online loading screen is kept, and the main menu and
                // waiting screen are attached.
                List<EScreen> lListScreenToKeep = new List<EScreen> { EScreen.OnlineLoadingScreen };
                MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(lListScreenToKeep);

                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen);
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Waiting);
            }
        });
    }

    public void OnSendCommandToVELSAVIK(EVelsavikCommand aCommand, System.Object aObj)
    {
        // Only SendChatMessage is handled; other commands are ignored.
        switch (aCommand)
        {
            case EVelsavikCommand.SendChatMessage:
                OnSendChat(aObj);
                break;
        }
    }

    void OnSendChat(System.Object aObj)
    {
        // aObj must be an object array holding the message text at index 0 and a bool at index 1,
        // for example new object[] { "hello", true }. Any other shape throws on cast.
        object[] lObj = (object[])aObj;
        m_VELSAVIKManager.SendChatMessage((string)lObj[0], (bool)lObj[1]);
    }
    
    /// <summary>
    /// force refresh and disable the timer
    /// </summary>
    public void ForceRefreshResumeGameList()
    {
        if (ApplicationManager.useDebugLog == true)
            UnityEngine.Debug.Log(Time.frameCount + "" + MonoSingleton<GameManager>.Instance.GetGameID() + " NordadexManager::ForceRefreshResumeGameList");
        // Calling this also restarts the periodic interval in Update, because
        // RefreshResumeGameList resets the timer.
        RefreshResumeGameList();
    }
    private void RefreshResumeGameList()
    {
        // Reset before the ping, so a failed ping still waits a full interval before the next
        // attempt.
        m_FetchGameListTimer = 0;
        MonoSingleton<ConnectionManager>.Instance.Ping((result) =>
        {
            // The server is asked for news only when the ping succeeds and a logged-in connection
            // exists.
            if (result == EInternetError.OK && VelsavikManager.ServerConnection != null && VelsavikManager.IsLoggedIn)
            {
                VelsavikManager.ServerConnection.WhatsNewPussycat();
            }
        });
    }
    #endregion
}
