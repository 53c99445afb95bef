using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RentaBex.Common;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.Common.Plugin.Network;
using RentaBex.Common.Plugin.Utils;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using RentaBex.WelviNor.Allalor.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Manager.Persistence;
using RentaBex.WelviNor.Plugin.Network;
using allalor.screenmanager;
using ProtoBuf.Meta;
using UnityEngine;
using Action = System.Action;
using EventManager = RentaBex.Common.Plugin.Manager.Event.EventManager;
using Object = System.Object;
using com.zenmerix;
using com.zenmerix.@async;

[Serializable]
public class VELSAVIKManager : IDisposable
{
    private NetworkParameters m_NetworkParameters;

    public bool m_ShouldDisconnectAfterLeaveLobby;

    public bool m_RestApiConnectionFailed;

    public string m_LastInviterName = string.Empty;

    public bool m_RestApiAuthenticationError;

    public bool m_OnlineGameLogEnable = true;

    //Main services

    private Persistence m_Persistence;
    private ServerConnection m_ServerConnection;

    private RestAPI m_RestAPI;

    private AuthenticationTokens m_TokensRestAPI;

    //User's informations
    private bool m_IsInMainLobby;

    private bool m_IsGameStarted;

    private bool m_IsWaitForStartPrivateGame;

    private bool m_IsLoggedIn;
    private string m_Login;
    private string m_Password;

    public long m_InviteGameCreatedId;

    bool m_SendingState;

    bool m_UpdatePlayerClock;


    private long m_LastInviteGameReceive;
    private bool m_InvitationStatusPending;
    private List<int> m_WaitingForPlayersAccept;

    private List<int> m_PrivateGame_PlayersWhoAccepted;

    private List<long> m_PrivateInviteDisplayed;

    private GameList m_GameList;

    private List<StatusReport> m_CurrentUserGameList;

    private List<StatusReport> m_CurrentUserInProgressGameList;

    private List<StatusReport> m_CurrentUserForfeitTimeOutGameList;

    private List<IGameDetails> m_InviteGamePending;

    private List<ChatHistoryEntry> m_MainLobbyChatMessages;

    private List<ChatHistoryEntry> m_InGameChatMessages;

    private ServerStatisticsRequest m_ServerStats;

    public VELSAVIKManager(NetworkParameters aNetworkParameters)
    {
        m_NetworkParameters = aNetworkParameters;

        m_InviteGamePending = new List<IGameDetails>();

        m_MainLobbyChatMessages = new List<ChatHistoryEntry>();
        m_InGameChatMessages = new List<ChatHistoryEntry>();
    }

    //Propeties

    public NetworkParameters NetworkParameters
    {
        get
        {
            return m_NetworkParameters;
        }
    }

    public ServerConnection ServerConnection
    {
        get
        {
            return m_ServerConnection;
        }
    }

    public bool IsLoggedIn
    {
        get
        {
            return m_IsLoggedIn;
        }
    }

    public Persistence Persistence
    {
        get
        {
            return m_Persistence;
        }
    }

    public GameList GameList
    {
        get
        {
            return m_GameList;
        }
    }

    public List<StatusReport> CurrentInProgressUserGameList
    {
        get
        {
            if (m_CurrentUserInProgressGameList == null)
            {
                return new List<StatusReport>();
            }
            return m_CurrentUserInProgressGameList;
        }
    }

    public List<StatusReport> CurrentUserForfeitTimeOutGameList
    {
        get
        {
            if (m_CurrentUserForfeitTimeOutGameList == null)
            {
                return new List<StatusReport>();
            }
            return m_CurrentUserForfeitTimeOutGameList;
        }
    }

    public List<StatusReport> CurrentUserAllGameList
    {
        get
        {
            if (m_CurrentUserGameList == null)
            {
                return new List<StatusReport>();
            }
            return m_CurrentUserGameList;
        }
    }

    public ServerStatisticsRequest ServerStats
    {
        get
        {
            return m_ServerStats;
        }
    }

    public int ConnectedPlayersCount
    {
        get
        {
            if (m_ServerStats != null)
            {
                return m_ServerStats.connected_players;
            }

            return 0;
        }
    }

    public List<ChatHistoryEntry> InGameChatMessages
    {
        get
        {
            return m_InGameChatMessages;
        }
    }

    public ChatHistoryEntry LastInGameChatMessageReceived
    {
        get
        {
            return m_InGameChatMessages[m_InGameChatMessages.Count - 1];
        }
    }

    public List<ChatHistoryEntry> MainLobbyChatMessages
    {
        get
        {
            return m_MainLobbyChatMessages;
        }
    }

    public ChatHistoryEntry LastMainLobbyChatMessageReceived
    {
        get
        {
            if (m_MainLobbyChatMessages != null && m_MainLobbyChatMessages.Count > 0)
            {
                return m_MainLobbyChatMessages[m_MainLobbyChatMessages.Count - 1];
            }
            else
            {
                return new ChatHistoryEntry();
            }
        }
    }

    public event Action<EErrorNordadex> OnErrorNordadex;

    public event Action OnGameEnded;

    public event Action OnReceiveFriendListOnlineEvent;

    public event Action OnReceiveIgnoreListOnlineEvent;

    public event Action OnReceiveGameListEvent;

    public event Action<IGameDetails, Player> OnReceiveGameInvite;

    public event Action<ErrorCode> OnErrorEvent;

    public event Action OnRestAPIAccessTokenChanged;

    public event Action OnRestAPIAuthenticationSucess;

    public event Action<String, String> OnRestAPIAccountCreationSucess;

    public event Action<ApiResponseUser> OnRestAPIFindUserSucess;

    public event Action OnRestAPIFindUserFailed;

    public AuthenticationTokens TokensRestAPI
    {
        get
        {
            return m_TokensRestAPI;
        }
    }

    public int TokenIsPublic
    {
        get
        {
            if (HasAccesToken)
            {
                if (m_TokensRestAPI.scope == "public")
                {
                    return 1;
                }

                return 0;
            }

            return -1;
        }
    }

    public string AccesToken
    {
        get
        {
            if (HasAccesToken && !string.IsNullOrEmpty(m_TokensRestAPI.access_token))
            {
                return m_TokensRestAPI.access_token;
            }

            return string.Empty;
        }
    }

    public string RefreshToken
    {
        get
        {
            if (HasAccesToken && !string.IsNullOrEmpty(m_TokensRestAPI.refresh_token))
            {
                return m_TokensRestAPI.refresh_token;
            }

            return string.Empty;
        }
    }

    public bool HasAccesToken
    {
        get
        {
            if (m_TokensRestAPI != null)
            {
                return !string.IsNullOrEmpty(m_TokensRestAPI.access_token) || !string.IsNullOrEmpty(m_TokensRestAPI.refresh_token);
            }

            return false;
        }
    }

    public bool IsInMainLobby
    {
        get
        {
            return m_IsInMainLobby;
        }
    }

    public bool IsGameStarted
    {
        get
        {
            return m_IsGameStarted;
        }
    }

    public bool IsWaitingForStartPrivateGame
    {
        get
        {
            return m_IsWaitForStartPrivateGame;
        }

        set
        {
            Debug.Log("VELSAVIKManager::IsWaitingForStartPrivateGame SET " + value);

            m_IsWaitForStartPrivateGame = value;
        }
    }

    public bool HasUserLoginInfos
    {
        get
        {
            return !string.IsNullOrEmpty(m_Login) && !string.IsNullOrEmpty(m_Password);
        }
    }

    public string GetLogin
    {
        get
        {
            return m_Login;
        }
    }

    //Methods

    public void Init()
    {
        m_ServerConnection = new ServerConnection(m_NetworkParameters);

        m_RestAPI = new RestAPI(m_NetworkParameters);
		
        m_Persistence = new Persistence();
		
        m_ServerConnection.LogPacketEnabled = MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog;
		
        AsmoLogger.LogLevel = MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog ? MonoSingleton<ApplicationManager>.Instance.Configuration.NordadexLogger : AsmoLogger.Severity.Fatal;

        m_IsLoggedIn = false;

		m_SendingState = false;

        m_CurrentUserForfeitTimeOutGameList = new List<StatusReport>();
        m_CurrentUserInProgressGameList = new List<StatusReport>();

        ServerConnection_RegisterEvents();
        RestAPI_RegisterEvents();
    }

    public void Dispose()
    {
        ServerConnection_UnregisterEvents();
        RestAPI_UnregisterEvents();

        ExitMainLobby();
		
        if (m_ServerConnection != null)
        {
            m_ServerConnection.Disconnect();
            m_ServerConnection.Dispose();
        }
        m_NetworkParameters = null;
		
        if (m_InviteGamePending != null)
        {
            m_InviteGamePending.Clear();
        }

        if (m_MainLobbyChatMessages != null)
        {
            m_MainLobbyChatMessages.Clear();
        }

        if (m_InGameChatMessages != null)
        {
            m_InGameChatMessages.Clear();
        }

        m_InviteGamePending = null;
        m_MainLobbyChatMessages = null;
        m_InGameChatMessages = null;
		
        if (m_TokensRestAPI != null)
        {
            m_TokensRestAPI.access_token = string.Empty;
            m_TokensRestAPI.refresh_token = string.Empty;
            m_TokensRestAPI.scope = string.Empty;
            m_TokensRestAPI.expires_in = 0;

            m_TokensRestAPI = null;
        }
    }

    //Events calls Online/GameServer --------
    private void ServerConnection_RegisterEvents()
    {
        if (m_ServerConnection != null)
        {
            m_ServerConnection.ConnectedToServerEvent += ConnectedToServerEvent;
            m_ServerConnection.DisconnectedFromServerEvent += DisconnectedFromServerEvent;
			
             m_ServerConnection.AsyncConnectedEvent += AsyncConnectedEvent;
             m_ServerConnection.AsyncConnectionErrorEvent += AsyncConnectionErrorEvent;
            m_ServerConnection.CantReconnectToServerEvent += CantReconnectToServerEvent;

            m_ServerConnection.GameStatusReportEvent += GameStatusReportEvent;
            m_ServerConnection.ActionRequiredEvent += ActionRequiredEvent;
            m_ServerConnection.GameAbortedEvent +=GameAbortedEvent;
            m_ServerConnection.PlayerReplacedEvent += PlayerReplacedEvent;
            m_ServerConnection.PlayerTimeoutEvent += PlayerTimeoutEvent;
            m_ServerConnection.ClientDataEvent += ReceiveMessage;
			
            m_ServerConnection.LobbyExitedEvent += OnMainLobbyLeave;
            m_ServerConnection.LobbyEnteredEvent += OnMainLobbyJoined;
			
            m_ServerConnection.LobbyGameListEvent += OnReceiveGameList;
            m_ServerConnection.LobbyGameCreatedEvent += OnLobbyCreated;
            m_ServerConnection.LobbyNewPlayerEvent += OnPlayerJoinSuccess;
            m_ServerConnection.LobbyJoinDeniedEvent += OnPlayerJoinFail;
            m_ServerConnection.LobbyPlayerLeftGameEvent += OnPlayerLeave;
			
            m_ServerConnection.LobbyPlayerListEvent += OnReceivePlayerInMainLobby;
            m_ServerConnection.LobbyPlayerInfoEvent += OnReceiveLobbyPlayerInfo;
            m_ServerConnection.PlayerInfoEvent += OnPlayerInfoEvent;
            m_ServerConnection.PlayerPresenceUpdatedEvent += OnPlayerPresenceUpdate;
			
            m_ServerConnection.AsyncBuddyPresencePartialUpdateEvent += OnFriendPresenceUpdate;
			
            m_ServerConnection.GameStatusReportAllEvent += OnReceiveUserGameList;
			
            m_ServerConnection.InvitationAnsweredEvent += OnInviteAnswer;
			
            m_ServerConnection.AsyncBuddyAddedEvent += OnFriendAdded;
            m_ServerConnection.AsyncBuddyListContentEvent += OnReceiveFriendList;
			
            m_ServerConnection.AsyncIgnoreAddedEvent += OnIgnoreAdded;
            m_ServerConnection.AsyncIgnoreListContentEvent += OnReceiveIgnoreList;
            m_ServerConnection.AsyncIgnoreRemovedEvent += OnIgnoreRemoved;
			
            m_ServerConnection.AsyncBuddyRemovedEvent += OnFriendRemoved;
			
            m_ServerConnection.GameCreatedEvent += OnGameCreatedEvent;
			
            m_ServerConnection.GameForfeitedEvent += OnGameForfeitedEvent;
            m_ServerConnection.GameOutcomeEvent += GameOutcomeEvent;

            m_ServerConnection.ClocksStatusEvent += OnClocksStatusEvent;
			
            m_ServerConnection.ClientChatEvent += ReceiveChatMessage;
            m_ServerConnection.ClientChatBlockedEvent += ReceiveChatBlockedMessage;
            m_ServerConnection.ClientChatHistoryEvent += ReceiveAllChatMessage;
			
            m_ServerConnection.ServerStatisticsEvent += OnReceiveServerStats;
			
            m_ServerConnection.ErrorEvent += OnServerError;
        }
    }

    private void ServerConnection_UnregisterEvents()
    {
        if (m_ServerConnection != null)
        {
            m_ServerConnection.ConnectedToServerEvent -= ConnectedToServerEvent;
            m_ServerConnection.DisconnectedFromServerEvent -= DisconnectedFromServerEvent;
				
            m_ServerConnection.AsyncConnectedEvent -= AsyncConnectedEvent;
            m_ServerConnection.AsyncConnectionErrorEvent -= AsyncConnectionErrorEvent;
            m_ServerConnection.CantReconnectToServerEvent -= CantReconnectToServerEvent;

            m_ServerConnection.GameStatusReportEvent -= GameStatusReportEvent;
            m_ServerConnection.ActionRequiredEvent -= ActionRequiredEvent;
            m_ServerConnection.GameAbortedEvent -= GameAbortedEvent;
            m_ServerConnection.PlayerReplacedEvent -= PlayerReplacedEvent;
            m_ServerConnection.PlayerTimeoutEvent -= PlayerTimeoutEvent;
            m_ServerConnection.ClientDataEvent -= ReceiveMessage;

            m_ServerConnection.LobbyExitedEvent -= OnMainLobbyLeave;
            m_ServerConnection.LobbyEnteredEvent -= OnMainLobbyJoined;

            m_ServerConnection.LobbyGameListEvent -= OnReceiveGameList;
            m_ServerConnection.LobbyGameCreatedEvent -= OnLobbyCreated;
            m_ServerConnection.LobbyNewPlayerEvent -= OnPlayerJoinSuccess;
            m_ServerConnection.LobbyJoinDeniedEvent -= OnPlayerJoinFail;
            m_ServerConnection.LobbyPlayerLeftGameEvent -= OnPlayerLeave;

            m_ServerConnection.LobbyPlayerListEvent -= OnReceivePlayerInMainLobby;
            m_ServerConnection.LobbyPlayerInfoEvent -= OnReceiveLobbyPlayerInfo;
            m_ServerConnection.PlayerInfoEvent -= OnPlayerInfoEvent;
            m_ServerConnection.PlayerPresenceUpdatedEvent -= OnPlayerPresenceUpdate;

            m_ServerConnection.AsyncBuddyPresencePartialUpdateEvent -= OnFriendPresenceUpdate;

            m_ServerConnection.GameStatusReportAllEvent -= OnReceiveUserGameList;

            m_ServerConnection.InvitationAnsweredEvent -= OnInviteAnswer;

            m_ServerConnection.AsyncBuddyAddedEvent -= OnFriendAdded;
            m_ServerConnection.AsyncBuddyListContentEvent -= OnReceiveFriendList;

            m_ServerConnection.AsyncIgnoreAddedEvent -= OnIgnoreAdded;
            m_ServerConnection.AsyncIgnoreListContentEvent -= OnReceiveIgnoreList;
            m_ServerConnection.AsyncIgnoreRemovedEvent -= OnIgnoreRemoved;

            m_ServerConnection.AsyncBuddyRemovedEvent -= OnFriendRemoved;

            m_ServerConnection.GameCreatedEvent -= OnGameCreatedEvent;

            m_ServerConnection.GameForfeitedEvent -= OnGameForfeitedEvent;
            m_ServerConnection.GameOutcomeEvent -= GameOutcomeEvent;

            m_ServerConnection.ClocksStatusEvent -= OnClocksStatusEvent;

            m_ServerConnection.ClientChatEvent -= ReceiveChatMessage;
            m_ServerConnection.ClientChatBlockedEvent -= ReceiveChatBlockedMessage;
            m_ServerConnection.ClientChatHistoryEvent -= ReceiveAllChatMessage;

            m_ServerConnection.ServerStatisticsEvent -= OnReceiveServerStats;
			
            m_ServerConnection.ErrorEvent -= OnServerError;

            m_ServerConnection.UnsubscribePresenceServiceRequest();
        }
    }

    private void RestAPI_RegisterEvents()
    {
        if (m_RestAPI != null)
        {
            m_RestAPI.ErrorEvent += RestAPI_ErrorEvent;
            m_RestAPI.RequestTimedOutEvent += RestAPI_RequestTimedOutEvent;

            m_RestAPI.ConnectionSuccessEvent += RestAPI_ConnectionSuccessEvent;

            m_RestAPI.AccountCreatedEvent += RestAPI_AccountCreatedEvent;
            m_RestAPI.AccountCreationErrorEvent += RestAPI_AccountCreationErrorEvent;

            m_RestAPI.AuthenticationErrorEvent += RestAPI_AuthenticationErrorEvent;
            m_RestAPI.AuthenticationSuccessEvent += RestAPI_AuthenticationSuccessEvent;
			
            m_RestAPI.EmailFoundEvent += RestAPI_EmailFoundEvent;
            m_RestAPI.EmailNotFoundEvent += RestAPI_EmailNotFoundEvent;
			
            m_RestAPI.LoginFoundEvent += RestAPI_LoginFoundEvent;
            m_RestAPI.LoginNotFoundEvent += RestAPI_LoginNotFoundEvent;
			
            m_RestAPI.LostPasswordEmailSentEvent += RestAPI_LostPasswordEmailSentEvent;
            m_RestAPI.LostPasswordErrorEvent += RestAPI_LostPasswordErrorEvent;

            m_RestAPI.AchievementUnlockedListEvent += RestAPI_AchievementUnlockedListEvent;
            m_RestAPI.AchievementErrorUnlockedListEvent += RestAPI_AchievementErrorUnlockedListEvent;
            m_RestAPI.AwardUnlockSuccessEvent += RestAPI_AwardUnlockSuccessEvent;
            m_RestAPI.AwardUnlockFailEvent += RestAPI_AwardUnlockFailEvent;
            m_RestAPI.AwardRemovedSuccessEvent += RestAPI_AwardRemovedSuccessEvent;

            m_RestAPI.OnPutScoreOnLeaderboardSucessEvent += RestAPI_PutScoreOnLeaderboardSucessEvent;
            m_RestAPI.OnPutScoreOnLeaderboardFailEvent += RestAPI_PutScoreOnLeaderboardFailEvent;
            m_RestAPI.OnGetScoreOnLeaderboardSucessEvent += RestAPI_GetScoreOnLeaderboardSucessEvent;
            m_RestAPI.OnGetScoreOnLeaderboardFailEvent += RestAPI_GetScoreOnLeaderboardFailEvent;

            m_RestAPI.OnGameRanksSucessEvent += RestAPI_OnGameRanksSucessEvent;
            m_RestAPI.OnGameRanksFailEvent += RestAPI_OnGameRanksFailEvent;
            m_RestAPI.OnUserRankSucessEvent += RestAPI_OnUserRankSucessEvent;
            m_RestAPI.OnUserRankFailEvent += RestAPI_OnUserRankFailEvent;

            m_RestAPI.OnGetGameDataSuccessEvent += RestAPI_OnGetGameDataSuccessEvent;
            m_RestAPI.OnGetGameDataFailEvent += RestAPI_OnGetGameDataFailEvent;

            m_RestAPI.OnPostGameDataSuccessEvent += RestAPI_OnPostGameDataSuccessEvent;
            m_RestAPI.OnPostGameDataFailEvent += RestAPI_OnPostGameDataFailEvent;

            m_RestAPI.OnGetUrlAvatarSucess += RestAPI_OnGetUrlAvatarSucess;
            m_RestAPI.OnGetUrlAvatarFail += RestAPI_OnGetUrlAvatarFail;
        }
    }

    private void RestAPI_UnregisterEvents()
    {
        if (m_RestAPI != null)
        {
            m_RestAPI.ErrorEvent -= RestAPI_ErrorEvent;
            m_RestAPI.RequestTimedOutEvent -= RestAPI_RequestTimedOutEvent;

            m_RestAPI.ConnectionSuccessEvent -= RestAPI_ConnectionSuccessEvent;

            m_RestAPI.AccountCreatedEvent -= RestAPI_AccountCreatedEvent;
            m_RestAPI.AccountCreationErrorEvent -= RestAPI_AccountCreationErrorEvent;

            m_RestAPI.AuthenticationErrorEvent -= RestAPI_AuthenticationErrorEvent;
            m_RestAPI.AuthenticationSuccessEvent -= RestAPI_AuthenticationSuccessEvent;

            m_RestAPI.EmailFoundEvent -= RestAPI_EmailFoundEvent;
            m_RestAPI.EmailNotFoundEvent -= RestAPI_EmailNotFoundEvent;

            m_RestAPI.LoginFoundEvent -= RestAPI_LoginFoundEvent;
            m_RestAPI.LoginNotFoundEvent -= RestAPI_LoginNotFoundEvent;

            m_RestAPI.LostPasswordEmailSentEvent -= RestAPI_LostPasswordEmailSentEvent;
            m_RestAPI.LostPasswordErrorEvent -= RestAPI_LostPasswordErrorEvent;

            m_RestAPI.AchievementUnlockedListEvent -= RestAPI_AchievementUnlockedListEvent;
            m_RestAPI.AchievementErrorUnlockedListEvent -= RestAPI_AchievementErrorUnlockedListEvent;
            m_RestAPI.AwardRemovedSuccessEvent -= RestAPI_AwardRemovedSuccessEvent;
            m_RestAPI.AwardUnlockSuccessEvent -= RestAPI_AwardUnlockSuccessEvent;
            m_RestAPI.AwardUnlockFailEvent -= RestAPI_AwardUnlockFailEvent;

            m_RestAPI.OnPutScoreOnLeaderboardSucessEvent -= RestAPI_PutScoreOnLeaderboardSucessEvent;
            m_RestAPI.OnPutScoreOnLeaderboardFailEvent -= RestAPI_PutScoreOnLeaderboardFailEvent;
            m_RestAPI.OnGetScoreOnLeaderboardSucessEvent -= RestAPI_GetScoreOnLeaderboardSucessEvent;
            m_RestAPI.OnGetScoreOnLeaderboardFailEvent -= RestAPI_GetScoreOnLeaderboardFailEvent;

            m_RestAPI.OnGetUrlAvatarSucess -= RestAPI_OnGetUrlAvatarSucess;
            m_RestAPI.OnGetUrlAvatarFail -= RestAPI_OnGetUrlAvatarFail;
        }
    }

    //Actions from the interface Online/GameServer  --------

    public void ConnectToRestAPI()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectToRestAPI");
        }
        if (HasAccesToken)
        {
            return;
        }

        m_RestAPI.Connect();
    }

    public void ConnectUserToAccount()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectUserToAccount");
        }
        if (!HasAccesToken)
        {
            if (OnErrorNordadex != null)
            {
                EventManager.Instance.QueueEvent(OnErrorNordadex, EErrorNordadex.RestAPI_AppConnectionFailed);
            }

            return;
        }

        if (!string.IsNullOrEmpty(m_TokensRestAPI.access_token))
        {
            m_RestAPI.Authentication(m_Login, m_Password);
        }
        else if (!string.IsNullOrEmpty(m_TokensRestAPI.refresh_token))
        {
            m_RestAPI.AuthenticationWithRefreshToken(m_TokensRestAPI.refresh_token);
        }
        else if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("VELSAVIKManager::ConnectUserToAccount access and refresh token are null");
        }
    }

    public void ConnectUserToGameServer()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectUserToGameServer ConnectionState:" + m_ServerConnection.ConnectionState);
        }
        if (m_ServerConnection == null)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectUserToGameServer ServerConnection is null");
            }
            return;
        }
        if (m_Persistence == null) {
            if (ApplicationManager.useDebugLog) {
                Debug.LogWarning(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectUserToGameServer Persistence is null");
            }
            return;
        }

        m_ServerConnection.Connect();
    }

    //Events calls from ServerConnection    --------

    private void ConnectedToServerEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectedToServerEvent ConnectionState:" + m_ServerConnection.ConnectionState);
        }
		
        if (m_ServerConnection.ConnectionState <= ConnectionState.Connected) {
            if (!m_ServerConnection.IsProcessingReconnection) {
                if (ApplicationManager.useDebugLog) {
                    Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectedToServerEvent Authenticate " + m_ServerConnection.IsProcessingReconnection + " " + m_ServerConnection.ConnectionState);
                }
                Authenticate();
            } else if (ApplicationManager.useDebugLog) {
                Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectedToServerEvent IsProcessingReconnection");
            }
        } else if (m_ServerConnection.ConnectionState == ConnectionState.Authenticated) {
            if (ApplicationManager.useDebugLog) {
                Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectedToServerEvent already Authenticated");
            }
        } else if (ApplicationManager.useDebugLog) {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::ConnectedToServerEvent WaitingAuthentication");
        }
    }

    private void DisconnectedFromServerEvent()
    {
        if (Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::DisconnectedFromServerEvent");
        }

        m_Persistence.Session = null;
        m_Persistence.ConnectedPlayer = null;

        m_IsLoggedIn = false;

        m_IsInMainLobby = false;

        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnDisconnectedFromServerEvent, new object[]{});
    }

    private void AsyncConnectedEvent(AsyncConnectedRequest asyncConnectedRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " DEBUG_ROBIN_LOGIN VELSAVIKManager::AsyncConnected ROBIN_APP_PAUSE : asyncConnectedRequest.session = " + asyncConnectedRequest.session.id + " player.w_w_w_id = " + asyncConnectedRequest.player.w_w_w_id);
        }

        m_Persistence.Session = asyncConnectedRequest.session;
        m_Persistence.ConnectedPlayer = asyncConnectedRequest.player;

        m_IsLoggedIn = true;
		
        UpdateFriends_Ignores();
		
        MonoSingleton<NordadexManager>.Instance.ForceRefreshResumeGameList();
        JoinMainLobby();
		
        SubscribeServerStats(true);
		
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAsyncConnectedEvent, new object[]{});
    }

    private void AsyncConnectionErrorEvent(AsyncConnectionErrorRequest asyncConnectionErrorRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::AsyncConnectionError");
        }
        m_IsLoggedIn = false;
        
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(string.Format(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::AsyncConnectionError User connection error : {0}", asyncConnectionErrorRequest.code));
        }
        if (OnErrorNordadex != null)
        {
            EventManager.Instance.QueueEvent(OnErrorNordadex, EErrorNordadex.GameServer_ConnectionFailed);
        }
    }

    private void CantReconnectToServerEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN VELSAVIKManager::CantReconnectToServerEvent");
        }
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnCantReconnectToServerEvent, new object[]{});
    }

    public void UpdateFriends_Ignores()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::UpdateFriends_Ignores");
        }

        GetFriendList();
		
        GetIgnoreList();
    }

    private void Authenticate()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN ONLINE VELSAVIKManager::Authenticate on specifique plateform");
        }

        com.zenmerix.game.push.Devices.Type pushProvider = com.zenmerix.game.push.Devices.Type.GCM;
        byte[] pushToken = null;

#if UNITY_IOS && !UNITY_EDITOR
		pushProvider = com.zenmerix.game.push.Devices.Type.APNS;
		pushToken = OneSignalManager.m_pushToken; 
#else
        pushProvider = com.zenmerix.game.push.Devices.Type.GCM;
        pushToken = OneSignalManager.m_pushToken;
#endif   // #if UNITY_IOS && !UNITY_EDITOR

        if (!string.IsNullOrEmpty(m_TokensRestAPI?.access_token))
        {
            if (ApplicationManager.useDebugLog) {
                Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN DEBUG_ROBIN_LOGIN VELSAVIKManager::Authenticate, Auth using token");
            }
            m_ServerConnection.AuthenticateUserByToken(m_Login, m_TokensRestAPI.access_token, pushProvider, pushToken);

        }
        else if (!string.IsNullOrEmpty(m_TokensRestAPI?.refresh_token))
        {
            if (ApplicationManager.useDebugLog) {
                Debug.Log(Time.frameCount + "DEBUG_ROBIN_LOGIN DEBUG_ROBIN_LOGIN VELSAVIKManager::Authenticate, Auth using refresh token");
            }
            
            m_ServerConnection.AuthenticateUserByToken(m_Login, m_TokensRestAPI.refresh_token, pushProvider, pushToken);
        }
        else
        {
            m_ServerConnection.AuthenticateUser(m_Login, m_Password, m_Persistence.Session, pushProvider, pushToken);
        }
    }

    public void SetUserInfos(string userName, string password)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::SetUserInfos");
        }

        m_Login = userName;

        m_Password = password;
    }

    public void SetTokenInfos(string aAccessToken, string aRefreshToken, string aScope)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::SetTokenInfos");
        }
    }

    public void Logout()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::Logout");
        }

        ExitMainLobby(true);
        
        m_InvitationStatusPending = false;
    }

    public void CreateAccount(string aUserLogin, string aUserMail, string aPassword, bool aNewsletter)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::CreateAccount");
        }

        SetUserInfos(aUserLogin, aPassword);

        m_RestAPI.CreateAccount(AccesToken, aUserLogin, aPassword, aUserMail, aNewsletter);
    }

    public void SearchAccount(string aAccount, bool aIsEmail)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("VELSAVIKManager::SearchAccount " + aAccount);
        }
        if (aIsEmail)
        {
            m_RestAPI.SearchByEmail(m_TokensRestAPI.access_token, aAccount);
        }
        else
        {
            m_RestAPI.SearchByLogin(m_TokensRestAPI.access_token, aAccount,false);
        }
    }

    //Events calls from RestAPI

    private void RestAPI_AuthenticationSuccessEvent(AuthenticationTokens obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_AuthenticationSuccessEvent");
        }

        if (m_TokensRestAPI != null && obj.access_token != null && m_TokensRestAPI.access_token != obj.access_token)
        {
            m_TokensRestAPI = obj;
            if (OnRestAPIAccessTokenChanged != null)
            {
                EventManager.Instance.QueueEvent(OnRestAPIAccessTokenChanged);
            }
        }

        m_RestApiAuthenticationError = false;
        if (OnRestAPIAuthenticationSucess != null)
        {
            EventManager.Instance.QueueEvent(OnRestAPIAuthenticationSucess);
        }
    }

    private void RestAPI_AuthenticationErrorEvent(string obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_AuthenticationErrorEvent");
        }

        m_RestApiAuthenticationError = true;

        if (OnErrorNordadex != null)
        {
            EventManager.Instance.QueueEvent(OnErrorNordadex, EErrorNordadex.RestAPI_UserConnectionFailed);
        }
    }

    private void RestAPI_AccountCreationErrorEvent(ApiResponseError error)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("VELSAVIKManager::RestAPI_AccountCreationErrorEvent");
        }
        EErrorNordadex account_creation_error = EErrorNordadex.RestAPI_UserCreationFailed;
        if (error.status != 500)
        {
            if (error.error_code.Contains("API001"))
            {
                account_creation_error = EErrorNordadex.Email_Invalid_Format;
            }
            else if (error.error_code.Contains("API006"))
            {
                if (error.error_description.Contains("Password"))
                {
                    account_creation_error = EErrorNordadex.Password_Too_Weak;
                }
                else if (error.error_description.Contains("invalid"))
                {
                    account_creation_error = EErrorNordadex.Username_Too_Short;
                }
                else
                {
                    account_creation_error = EErrorNordadex.Username_Must_Be_Set;
                }
            }
            else if (error.error_code.Contains("API011"))
            {
                account_creation_error = EErrorNordadex.Email_Already_Registered;
            }
            else if (error.error_code.Contains("API013"))
            {
                account_creation_error = EErrorNordadex.Username_Already_Taken;
            }
        }
        if (OnErrorNordadex != null)
        {
			EventManager.Instance.QueueEvent(OnErrorNordadex, account_creation_error);
        }
    }

    private void RestAPI_AccountCreatedEvent(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("VELSAVIKManager::RestAPI_AccountCreatedEvent");
        }
        if (OnRestAPIAccountCreationSucess != null)
        {
            EventManager.Instance.QueueEvent(OnRestAPIAccountCreationSucess, m_Login, m_Password);
        }
    }

    private void RestAPI_EmailNotFoundEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("VELSAVIKManager::RestAPI_EmailNotFoundEvent");
        }

        RestAPI_UserNotFound();
    }

    private void RestAPI_EmailFoundEvent(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("VELSAVIKManager::RestAPI_EmailFoundEvent");
        }

        OnRestAPIFindUserSucess.SafeInvoke(obj);
    }

    private void RestAPI_ConnectionSuccessEvent(AuthenticationTokens obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_ConnectionSuccessEvent");
        }
        m_TokensRestAPI = obj;

        m_RestApiConnectionFailed = false;

        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnRestAPIConnected, new object[]{});
    }

    private void RestAPI_LostPasswordEmailSentEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("VELSAVIKManager::RestAPI_LostPasswordEmailSentEvent");
        }
    }

    private void RestAPI_LoginNotFoundEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_LoginNotFoundEvent");
        }

        RestAPI_UserNotFound();
    }

    private void RestAPI_LoginFoundEvent(ApiResponseUser obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_LoginFoundEvent");
        }

        OnRestAPIFindUserSucess.SafeInvoke(obj);
    }

    public void RestAPI_UserNotFound()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG_ROBIN_LOGIN VELSAVIKManager::RestAPI_UserNotFound");
        }
        
        OnRestAPIFindUserFailed.SafeInvoke();
    }

    //Public methods with actions

    public void JoinMainLobby()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::JoinMainLobby");
        }

        if (!m_IsLoggedIn || m_IsInMainLobby)
        {
            return;
        }

        IsWaitingForStartPrivateGame = false;

        m_IsInMainLobby = true;

        m_ServerConnection.EnterLobbyRequest();
    }

    private void OnMainLobbyJoined(LobbyEnteredRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "VELSAVIKManager::OnMainLobbyJoined");
        }

        GetAllChatMessage(false);
    }

    private void OnMainLobbyLeave(LobbyExitedRequest obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "ONLINE VELSAVIKManager::OnMainLobbyLeave " + m_IsGameStarted);
        }

        if (m_ShouldDisconnectAfterLeaveLobby && m_ServerConnection != null)
        {
            m_ServerConnection.Disconnect();
        }
    }

    public void ExitMainLobby(bool aShouldDisconnect = false)
    {
        m_ShouldDisconnectAfterLeaveLobby = aShouldDisconnect;
        
        if (!m_IsLoggedIn || !m_IsInMainLobby)
        {
            return;
        }

        m_IsInMainLobby = false;

        if (m_ServerConnection != null)
        {
            m_ServerConnection.ExitLobbyRequest();
        }
    }

    private void OnReceivePlayerInMainLobby(List<SmallPlayer> aPlayerInMainLobby)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.RemoveMainLobbyPlayer(aPlayerInMainLobby);

        for (int i = 0; i < aPlayerInMainLobby.Count; i++)
        {
            if (MonoSingleton<NordadexManager>.Instance.GameInfo.GetMainLobbyPlayer(aPlayerInMainLobby[i].w_w_w_id) != null)
            {
                MonoSingleton<NordadexManager>.Instance.GameInfo.GetMainLobbyPlayer(aPlayerInMainLobby[i].w_w_w_id).SetSmallVELSAVIKPlayer(aPlayerInMainLobby[i]);
            }
            else
            {
                MonoSingleton<NordadexManager>.Instance.GameInfo.AddMainLobbyPlayer(aPlayerInMainLobby[i].w_w_w_id);

                GetPlayerInMainLobbyInfo(aPlayerInMainLobby[i].w_w_w_id);
            }
        }
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnUpdateMainLobbyPlayerList, new object[]{});
    }

    private void GetPlayerInMainLobbyInfo(int aWWWId)
    {
        m_ServerConnection.AskPlayerInfoRequest(aWWWId);
    }

    public void ForceUpdateProfileInfo(int aWwwId)
    {
        if (Persistence.ConnectedPlayer != null)
        {
            m_ServerConnection.AskPlayerInfoRequest(aWwwId);
        }
    }

    private void OnReceiveLobbyPlayerInfo(LobbyPlayerInfoRequest aRequest)
    {
        if (aRequest.player == null)
        {
            return;
        }
        NordadexPlayer playerToUpdate = MonoSingleton<NordadexManager>.Instance.GameInfo.GetMainLobbyPlayer(aRequest.player.w_w_w_id);
        if (playerToUpdate == null)
        {
            return;
        }
        playerToUpdate.SetVELSAVIKPlayer(aRequest.player);
    }

    private void OnPlayerInfoEvent(PlayerInfoRequest aInfo)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("DEBUG VELSAVIKManager::OnPlayerInfoEvent " + aInfo.player.name);
            Debug.Log("DEBUG VELSAVIKManager::OnPlayerInfoEvent " + aInfo.player.rank_score);
            Debug.Log("DEBUG VELSAVIKManager::OnPlayerInfoEvent " + aInfo.player.karma);
        }
    }

    public void JoinLobby(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::JoinLobby:" + aGameId);
        }

        if (!m_IsLoggedIn)
        {
            return;
        }

        m_ServerConnection.LobbyJoinGameRequest(aGameId, string.Empty);
    }

    private void OnLobbyCreated(LobbyGameCreatedRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::OnLobbyCreated:" + aRequest.game.game_id);
        }

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            m_Persistence.CurrentGameDetails = aRequest.game;
            m_Persistence.ConnectedPlayer = GetPlayerWithWWWId(m_Persistence.ConnectedPlayer.w_w_w_id);
        }
        else
        {
            Debug.LogError("VELSAVIKManager::OnLobbyCreated ConnectedPlayer is null");
        }

        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnLobbyCreated, new object[]{});
    }

    private void OnPlayerJoinSuccess(LobbyNewPlayerRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::OnPlayerJoinSuccess:" + aRequest.game.game_id);
        }

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            m_Persistence.CurrentGameDetails = aRequest.game;
            if (aRequest.joining_player == m_Persistence.ConnectedPlayer.w_w_w_id)
            {
                GetAllChatMessage(true);
                MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnLobbyJoined, new object[]{m_Persistence.CurrentGameDetails.configuration.max_players});

                m_Persistence.ConnectedPlayer = GetPlayerWithWWWId(m_Persistence.ConnectedPlayer.w_w_w_id);
                MonoSingleton<GameManager>.Instance.GameInfo.IsRanked = aRequest.game.configuration.rated;
                for (int i = 0; i < aRequest.game.players.Count; i++)
                {
                    LaunchPlayerJoinEvent(aRequest.game.players[i].id);
                }
            }
            else
            {
                LaunchPlayerJoinEvent(GetPlayerWithWWWId(aRequest.joining_player).id);
            }
        }
        else
        {
            Debug.LogError("VELSAVIKManager::OnPlayerJoinSucess ConnectedPlayer is null");

            LobbyJoinDeniedRequest aDeniedRequest = new LobbyJoinDeniedRequest();
            aDeniedRequest.cause = LobbyJoinDeniedRequest.JoinError.Other;
            aDeniedRequest.game_id = aRequest.game.game_id;

            MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerJoinLobbyDenied, new object[]{aDeniedRequest.cause});
        }
    }

    private void OnPlayerJoinFail(LobbyJoinDeniedRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::OnPlayerJoinFail:" + aRequest.game_id);
        }
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerJoinLobbyDenied, new object[]{aRequest.cause});
    }

    private void OnPlayerLeave(LobbyPlayerLeftGameRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::OnPlayerLeave: " + aRequest.game.game_id);
        }
        
        m_Persistence.CurrentGameDetails = aRequest.game;
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerLeftLobby, new object[]{aRequest.leaving_player.w_w_w_id});
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            if (aRequest.leaving_player.w_w_w_id != Persistence.ConnectedPlayer.w_w_w_id)
            {
                for (int i = 0; i < aRequest.game.players.Count; i++)
                {
                    LaunchPlayerJoinEvent(aRequest.game.players[i].id);
                }
                Persistence.ConnectedPlayer = GetPlayerWithWWWId(Persistence.ConnectedPlayer.w_w_w_id);
            }
            else
            {
                Persistence.CurrentGameDetails = null;
            }
        }
        else
        {
            Debug.LogError("VELSAVIKManager::OnPlayerLeave ConnectedPlayer is null");
        }
    }

    public void QuitLobbyOrGame()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::QuitLobbyOrGame");
        }

        if (!MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline || !MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
        {
            return;
        }

        if (!m_IsLoggedIn)
        {
            return;
        }

        if (m_Persistence.CurrentGameDetails == null)
        {
            return;
        }

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::QuitLobbyOrGame");
        }

        m_InGameChatMessages.Clear();

        if (m_IsGameStarted)
        {
            switch (Persistence.CurrentGameDetails.configuration.game_mode)
            {
                case GameConfiguration.GameMode.SYNCHRONOUS:
                    m_ServerConnection.SwitchedToGameRequest(null);
                    break;
                case GameConfiguration.GameMode.RESUMABLE:
                    m_ServerConnection.SwitchedToGameRequest(null);
                    m_ServerConnection.LeaveSyncGameRequest(Persistence.CurrentGameDetails.game_id);
                    break;
            }
        }
        else
        {
            if (m_Persistence.CurrentGameDetails.configuration.@private)
            {
                if (m_InviteGameCreatedId > 0)
                {
                    Forfeit();
                }
                else
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " <color=red>ONLINE VELSAVIKManager::QuitLobbyOrGame Leave Private game lobby</color>");
                    }
                    switch (Persistence.CurrentGameDetails.configuration.game_mode)
                    {
                        case GameConfiguration.GameMode.SYNCHRONOUS:
                            m_ServerConnection.SwitchedToGameRequest(null);
                            break;
                        case GameConfiguration.GameMode.RESUMABLE:
                            m_ServerConnection.LeaveSyncGameRequest(Persistence.CurrentGameDetails.game_id);
                            break;
                    }
                }
            }
            else
            {
                m_ServerConnection.LobbyLeaveGameRequest(m_Persistence.CurrentGameDetails.game_id);
            }
        }

        IsWaitingForStartPrivateGame = false;

        m_IsGameStarted = false;

        Persistence.CurrentGameDetails = null;
    }

    private void OnReceiveGameList(GameList aGameList)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::OnReceiveGameList game count:" + aGameList.games.Count);
        }

        m_GameList = aGameList;
        if (OnReceiveGameListEvent != null)
        {
            EventManager.Instance.QueueEvent(OnReceiveGameListEvent);
        }
    }

    private void LaunchPlayerJoinEvent(int aLocalPlayerId)
    {
        Player player = GetPlayerWithLocalId(aLocalPlayerId);

        if (player != null)
        {
            MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerJoinedLobby, new object[]{GetPlayerWithLocalId(aLocalPlayerId)});
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VELSAVIKManager :: LaunchPlayerJoinEvent WARNING : Cannot find this local player... aLocalPlayerId = " + aLocalPlayerId);
            }
        }
    }

    //test server stats

    private void SubscribeServerStats(bool aSubscribe)
    {
        m_ServerConnection.AskServerStatisticsRequest(aSubscribe);
    }

    private void OnReceiveServerStats(ServerStatisticsRequest aInfo)
    {
        m_ServerStats = aInfo;
    }

    //Private game mode
    public bool AmIOwnerOfCurrentPrivateGame()
    {
        if (Persistence.ConnectedPlayer != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.configuration.@private)
        {
            CarcGameConfigurationData data = (CarcGameConfigurationData)(MonoSingleton<GameManager>.Instance.GameInfo.ExtractGameData(Persistence.CurrentGameDetails.configuration));
            return data.PrivateGameCreator == Persistence.ConnectedPlayer.w_w_w_id;
        }
        
        return false;
    }

    public void CreateInvitationGame(List<int> aPlayerWWWIdList, GameConfiguration.GameMode aGameMode,int aMinKarma,int aMinRank, int aGameClock)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::CreateInvitationGame");
        }

        if (!m_IsLoggedIn)
        {
            return;
        }

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
        {
            return;
        }
        GameConfiguration gameConfig = new GameConfiguration();

        gameConfig.name = String.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LOBBY_BROWSER_GAME_NAME"), Persistence.ConnectedPlayer.name);



        gameConfig.min_players = aPlayerWWWIdList.Count;
        gameConfig.max_players = aPlayerWWWIdList.Count;

        gameConfig.first_player = 1; //private game always creator

        gameConfig.min_karma = aMinKarma;
        gameConfig.min_rankscore = aMinRank;

        gameConfig.@private = true;

        gameConfig.rated = MonoSingleton<GameManager>.Instance.GameInfo.IsRanked;

        gameConfig.timeout = aGameClock;

        gameConfig.lurkable = false;

        gameConfig.game_mode = aGameMode;

        CarcGameConfigurationData localGameData = (CarcGameConfigurationData)(MonoSingleton<NordadexManager>.Instance.GameInfo.GetGameData());
        localGameData.PrivateGameCreator = Persistence.ConnectedPlayer.w_w_w_id;
        gameConfig.data = ByteConverter.ObjectToByteArray(localGameData);

        m_WaitingForPlayersAccept = aPlayerWWWIdList.Where(id => id != 0).ToList();
        m_PrivateGame_PlayersWhoAccepted = new List<int>();

        m_ServerConnection.CreateInvitationGame(gameConfig, aPlayerWWWIdList);
    }

    public bool HasCreatedInviteGame()
    {
        return m_InviteGameCreatedId != 0;
    }

    private bool HasCreatedInviteGame(long aGameId)
    {
        return m_InviteGameCreatedId == aGameId;
    }

    public void AcceptGameInvite(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::AcceptGameInvite game: " + aGameId);
        }

        IsWaitingForStartPrivateGame = true;

        MonoSingleton<GameManager>.Instance.AccepteInvitePrivateGame(aGameId);
    }

    public void DeclineGameInvite(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::DeclineGameInvite game: " + aGameId);
        }
        m_LastInviteGameReceive = 0;
        m_InvitationStatusPending = false;
        
        m_ServerConnection.DeclineInvitation(aGameId);
    }

    public bool IsCurrentGame(long aGameId)
    {
        if (Persistence == null || Persistence.CurrentGameDetails == null || MonoSingleton<NordadexManager>.Instance.GameInfo == null || !MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
        {
            return false;
        }

        return aGameId == Persistence.CurrentGameDetails.game_id;
    }

    public void CheckPrivateGameStatus()
    {
        if (m_InviteGameCreatedId != 0)
        {
            GetUpdatedGameData(m_InviteGameCreatedId);
        }
    }

    private void OnInviteAnswer(InvitationAnsweredRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::OnInviteAnswer game: " + aRequest.game_id);
        }

        if (aRequest.accept && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            m_WaitingForPlayersAccept.Remove(aRequest.invitee.w_w_w_id);
            m_PrivateGame_PlayersWhoAccepted.Add(aRequest.invitee.id);
            
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(string.Format("{0} ONLINE VELSAVIKManager::OnInviteAnswer player accepted : id = {1}, name = {2}", Time.frameCount, aRequest.invitee.id, aRequest.invitee.name));
            }
            if (aRequest.invitee.w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id)
            {
                for (int i = 0; i < m_InviteGamePending.Count; i++)
                {
                    if (m_InviteGamePending[i].game_id != aRequest.game_id)
                    {
                        continue;
                    }
                    Persistence.CurrentGameDetails = m_InviteGamePending[i];
                    m_InviteGamePending.RemoveAt(i);
                    break;
                }
                for (int i = 0; i < Persistence.CurrentGameDetails.players.Count; i++)
                {
                    LaunchPlayerJoinEvent(Persistence.CurrentGameDetails.players[i].id);
                }
            }
            else
            {
                if (m_LastInviteGameReceive == aRequest.game_id && !m_InvitationStatusPending)
                {
                    LaunchPlayerJoinEvent(aRequest.invitee.id);
                }
            }
            m_InvitationStatusPending = false;
            if (m_WaitingForPlayersAccept.Count == 0)
            {
                MonoSingleton<NordadexManager>.Instance.GameInfo.GameState.NextPlayers = Persistence.CurrentGameDetails.players.Select(x => x.id).ToList();
                
				m_IsGameStarted = true;
				
                MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnMatchMakingLobbyFull, new object[]{});
                
                if (!HasCreatedInviteGame(aRequest.game_id))
                {
                    return;
                }

                if (!IsFirstPresentPlayer())
                {
                    return;
                }

                m_InviteGameCreatedId = 0;
                m_LastInviteGameReceive = 0;
                
                m_WaitingForPlayersAccept = null;
            }
        }
        else
        {
            m_WaitingForPlayersAccept = null;

            RemoveInviteGameFromListDisplayedPopup(aRequest.game_id);
			
			m_IsGameStarted = false;

            m_InviteGameCreatedId = 0;
            m_LastInviteGameReceive = 0;
            m_InvitationStatusPending = false;

            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnDeclineInvite, new object[]{aRequest});
        }
    }

    private List<int> GetWaitingForPlayerAcceptList(Player aInviter, IGameDetails aGameDetails)
    {
        var playerList = new List<int>();
        for (int i = 0; i < aGameDetails.players.Count; i++)
        {
            var player = aGameDetails.players[i];
            if (player == aInviter || player.is_bot)
            {
                continue;
            }

            playerList.Add(player.w_w_w_id);
        }
        return playerList;
    }

    public void RemoveInviteGameFromListDisplayedPopup(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::RemoveInviteGameFromListDisplayedPopup Game:" + aGameId);
        }

        if (m_PrivateInviteDisplayed != null)
        {
            if (m_PrivateInviteDisplayed.Contains(aGameId))
            {
                m_PrivateInviteDisplayed.Remove(aGameId);
            }
        }
        else
        {
            m_PrivateInviteDisplayed = new List<long>();
        }
    }

    public void CreateGame(int aPlayerCount, GameConfiguration.GameMode aGameMode, int aMinKarma,int aMinRank, int aGameClock)
    {
        if (!m_IsLoggedIn)
        {
            return;
        }
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
        {
            return;
        }

        GameConfiguration gameConfig = new GameConfiguration();

        gameConfig.name = String.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LOBBY_BROWSER_GAME_NAME"), Persistence.ConnectedPlayer.name);

        gameConfig.min_players = aPlayerCount;
        gameConfig.max_players = aPlayerCount;

        gameConfig.first_player = 1;

        gameConfig.min_karma = aMinKarma;
        gameConfig.min_rankscore = aMinRank;

        gameConfig.@private = false;

        gameConfig.rated = MonoSingleton<GameManager>.Instance.GameInfo.IsRanked;

        gameConfig.timeout = aGameClock;

        gameConfig.lurkable = false;
		
        gameConfig.game_mode = aGameMode;

        CarcGameConfigurationData localGameData = (CarcGameConfigurationData)(MonoSingleton<NordadexManager>.Instance.GameInfo.GetGameData());
        localGameData.PrivateGameCreator = -1;
        gameConfig.data = ByteConverter.ObjectToByteArray(localGameData); 

        string aLobbyData = string.Empty;

        m_ServerConnection.CreateOnlineGame(gameConfig, aLobbyData);
    }
	
    public int GetGameAvailabeSlot(GameDetails aGameDetails)
    {
        return aGameDetails.configuration.max_players - aGameDetails.players.Count;
    }

    public ECannotJoinReason CanJoin(GameDetails aGameDetails)
    {
        if (Persistence.ConnectedPlayer == null)
        {
            return ECannotJoinReason.NotConnected;
        }

        if (Persistence.ConnectedPlayer.karma < aGameDetails.configuration.min_karma)
        {
            return ECannotJoinReason.NotEnoughKarma;
        }

        if (Persistence.ConnectedPlayer.rank_score < aGameDetails.configuration.min_rankscore)
        {
            return ECannotJoinReason.NotEnoughRank;
        }

        if (GetGameAvailabeSlot(aGameDetails) == 0)
        {
            return ECannotJoinReason.GameFull;
        }

        if (aGameDetails.configuration.min_rankscore > 0 && Persistence.ConnectedPlayer.nb_games < 20)
        {
            return ECannotJoinReason.NotEnoughGamePlayed;
        }

        return ECannotJoinReason.None;
    }

    public void RejoinGame(StatusReport aGame)
    {
        if (ApplicationManager.useDebugLog)
        {
            if (aGame != null)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::RejoinGame online:" + aGame.game_id);
            }
            else
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::RejoinGame Local");
            }
        }

        if (!MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
        {
            return;
        }

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
        {
            return;
        }
        
        // ADD Player in Game info
        for (int i = 0; i < aGame.players.Count; i++)
        {
            if (ApplicationManager.useDebugLog)
            {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG AGENT ResumeListGame::OnReceiveAUserGameEvent add player " + aGame.players[i].name);
            }

            CarcPlayer player = new CarcPlayer(aGame.players[i]);


            bool playerTimeout = false;

            for (int j = 0; j < aGame.clock.Count; j++)
            {
                if (aGame.clock[j].player_id == aGame.players[i].id)
                {
                    if (aGame.clock[j].clock.remaining <= 0)
                    {
                        playerTimeout = true;

                        break;
                    }
                }
            }

            if (aGame != null && (aGame.forfeiters.Contains(aGame.players[i].id) || aGame.left_players.Contains(aGame.players[i].id) || playerTimeout))
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer().id != aGame.players[i].id)
                {
                    player.Agent = new AIAgent(EAILevel.Medium);
                }
                else
                {
                    player.Agent = new HumanAgent();
                }
            }
            else
            {
                player.Agent = new HumanAgent();
            }

            MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(player, player.LocalPlayerID);
        }
        Persistence.CurrentGameDetails = aGame;
        MonoSingleton<GameManager>.Instance.GameInfo.IsRanked = aGame.configuration.rated;
		Persistence.ConnectedPlayer = GetPlayerWithWWWId(m_Persistence.ConnectedPlayer.w_w_w_id);
        MonoSingleton<NordadexManager>.Instance.GameInfo.RejoinGameData = aGame;
        
        m_IsGameStarted = true;
        
        switch (aGame.configuration.game_mode)
        {
            case GameConfiguration.GameMode.SYNCHRONOUS:
                m_ServerConnection.SwitchedToGameRequest(aGame.game_id);
                break;
            case GameConfiguration.GameMode.RESUMABLE:
                m_ServerConnection.SwitchedToGameRequest(aGame.game_id);
                m_ServerConnection.ResumeSyncGameRequest(aGame.game_id);
                break;
        }
    }
	
    private void OnGameCreatedEvent(GameCreatedRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("ONLINE VELSAVIKManager::OnGameCreatedEvent InvitedBy:" + aRequest.invited_by + " GameId:" + aRequest.details.game_id);
        }

        MonoSingleton<NordadexManager>.Instance.StartCoroutine(GameCreationCoroutine(aRequest.details, aRequest.invited_by));
    }

    private void CreateGameFromPendingInvitation(StatusReport aStatusReport)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::CreateGameFromPendingInvitation Game:" + aStatusReport.game_id);
        }

        MonoSingleton<NordadexManager>.Instance.StartCoroutine(GameCreationCoroutine(aStatusReport, aStatusReport.invitation.invited_by));
    }

    private IEnumerator GameCreationCoroutine(IGameDetails aGameDetails, int aInviterId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::GameCreationCoroutine Game:" + aGameDetails.game_id + "invited by:" + aInviterId);
        }
        yield return new WaitForEndOfFrame();

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
        {
            Debug.LogError("VELSAVIKManager::GameCreationCoroutine");

            yield break;
        }

        m_InviteGamePending.Add(aGameDetails);

        if (aInviterId != 0)
        {
            Player aInviter = GetPlayerWithLocalId(aInviterId, aGameDetails);
            m_LastInviteGameReceive = aGameDetails.game_id;
            if (Persistence.ConnectedPlayer.w_w_w_id == aInviter.w_w_w_id)
            {
                Persistence.CurrentGameDetails = aGameDetails;
                m_Persistence.ConnectedPlayer = GetPlayerWithWWWId(m_Persistence.ConnectedPlayer.w_w_w_id);
                m_InviteGameCreatedId = aGameDetails.game_id;

                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnLobbyCreated, new object[]{});
                
                for (int i = 0; i < Persistence.CurrentGameDetails.players.Count; i++)
                {
                    if (Persistence.CurrentGameDetails.players[i].is_bot)
                    {
                        LaunchPlayerJoinEvent(Persistence.CurrentGameDetails.players[i].id);
                    }
                }
                
                 ServerConnection.SwitchedToGameRequest(aGameDetails.game_id);
            }
            else
            {
                if (m_PrivateInviteDisplayed == null)
                {
                    m_PrivateInviteDisplayed = new List<long>();
                }
                if (!m_PrivateInviteDisplayed.Contains(aGameDetails.game_id))
                {
                    m_PrivateInviteDisplayed.Add(aGameDetails.game_id);
                    
                    m_WaitingForPlayersAccept = GetWaitingForPlayerAcceptList(aInviter, aGameDetails);
                    m_PrivateGame_PlayersWhoAccepted = new List<int>();
                    
                    m_InvitationStatusPending = true;
                    
                    if (OnReceiveGameInvite != null)
                    {
                        OnReceiveGameInvite.Invoke(aGameDetails, aInviter);
                    }
                }
                else
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.Log(Time.frameCount + " VELSAVIKManager::GameCreationCoroutine already receive this invite");
                    }
                }
            }
        }
        else
        {
            Persistence.CurrentGameDetails = aGameDetails;
            m_Persistence.ConnectedPlayer = GetPlayerWithWWWId(m_Persistence.ConnectedPlayer.w_w_w_id);

            //Send to server that i'm ready to start game
            m_IsGameStarted = true;
            m_ServerConnection.SwitchedToGameRequest(aGameDetails.game_id);
            MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnMatchMakingLobbyFull, new object[]{});
        }
    }

    public void UpdatePlayerInfoAndClock()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::UpdatePlayerInfoAndClock");
        }
        if (!MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline || !m_IsLoggedIn)
        {
            return;
        }

        m_UpdatePlayerClock = true;

        m_ServerConnection.WhatsNewPussycat();
        m_ServerConnection.GetClocksRequest(Persistence.CurrentGameDetails.game_id);
    }

    public void UpdatePlayerClock()
    {
        if (!m_IsLoggedIn || !MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
        {
            return;
        }

        if (Persistence != null && Persistence.CurrentGameDetails != null)
        {
            m_ServerConnection.GetClocksRequest(Persistence.CurrentGameDetails.game_id);
        }
    }

    public void UpdatePlayerClock(long game_id)
    {
        if (!MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline || !m_IsLoggedIn)
        {
            return;
        }
        
        m_ServerConnection.GetClocksRequest(game_id);
    }

    public void GetUpdatedGameData(long aGameId)
    {
        if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::GetUpdatedGameData status:" + aGameId);
        }
        if (m_IsLoggedIn)
        {
            m_ServerConnection.WhatsNewPussycat(aGameId);
        }
    }

    private void OnReceiveUserGameList(List<StatusReport> aGameList)
    {
        if (aGameList.Count == 0)
        {
            return;
        }

        if (m_UpdatePlayerClock)
        {
            for (int i = 0; i < aGameList.Count; i++)
            {
                if (Persistence.CurrentGameDetails != null && aGameList[i].game_id != Persistence.CurrentGameDetails.game_id)
                {
                    continue;
                }
            }
            m_UpdatePlayerClock = false;
        }

        m_CurrentUserGameList = aGameList;
        UpdateGameList();
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnReceiveUserGameList, new object[]{});
    }

    private bool AreStartupEventsPresent(StatusReport aCurGame)
    {
        if (aCurGame.data != null && aCurGame.data.Length > 0)
        {
            using (Stream byteStream = new MemoryStream(aCurGame.data))
            {
                GameStateBase gameState = null;
                gameState = (GameStateBase)((TypeModel)MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.GameDataModel).Deserialize(byteStream, gameState, typeof(GameStateBase));
                int alreadyPickedNumber = 0;
                for (int i = 0; i < gameState.Events.Count; i++)
                {
                    if (gameState.Events[i] is PickedColorEvent)
                    {
                        alreadyPickedNumber++;
                        continue;
                    }
                }
                
                return (aCurGame.players.Count == alreadyPickedNumber);
            }
        }
        return false;
    }

    private void UpdateGameList()
    {
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
        {
            return;
        }

        m_CurrentUserForfeitTimeOutGameList.Clear();
        m_CurrentUserInProgressGameList.Clear();
        for (int i = 0; i < m_CurrentUserGameList.Count; i++)
        {
            StatusReport _report = m_CurrentUserGameList[i];
            if (_report.status == GameStatus.IN_PROGRESS)
            {
                if (!AreStartupEventsPresent(_report))
                {
                    continue;
                }
                
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::UpdateGameList game:" + _report.game_id + " GameStatus.IN_PROGRESS ");
                }

                for (int j = 0; j < _report.players.Count; j++)
                {
                    
                    if (_report.players[j].w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id)
                    {
                        bool _isForfeiter = false;
                        for (int k = 0; k < _report.forfeiters.Count; k++)
                        {
                            if (_report.players[j].id == _report.forfeiters[k])
                            {
                                _isForfeiter = true;
                                break;
                            }
                        }
                        
                        if (!_isForfeiter)
                        {
                            int id = _report.players[j].id;
                            
                            for (int k = 0; k < _report.clock.Count; k++)
                            {
                                if (_report.clock[k].player_id == id)
                                {
                                    if (_report.clock[k].clock.remaining <= 0)
                                    {
                                        m_CurrentUserForfeitTimeOutGameList.Add(_report);
                                    }
                                    else
                                    {
                                        m_CurrentUserInProgressGameList.Add(_report);
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else if (_report.status == GameStatus.WAITING_INVITATION && !m_InvitationStatusPending)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::UpdateGameList game:" + _report.game_id + " GameStatus.WAITING_INVITATION ");
                }

                for (int j = 0; j < _report.players.Count; j++)
                {
                    if (_report.players[j].w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id)
                    {
                        bool _isConfirmed = false;
                        for (int k = 0; k < _report.invitation.confirmation.Count; k++)
                        {
                            if (_report.players[j].id == _report.invitation.confirmation[k].player_id)
                            {
                                _isConfirmed = true;
                                break;
                            }
                        }
                        if (!_isConfirmed)
                        {
                            m_InvitationStatusPending = true;
                            
                            if (ApplicationManager.useDebugLog)
                            {
                                Debug.Log("VELSAVIKManager :: UpdateGameList : Received an invite. Creating invitation popup!");
                            }
                            
                            CreateGameFromPendingInvitation(_report);
                        }
                        break;
                    }
                }
            }
        }
    }

    private void ActionRequiredEvent(ActionRequiredRequest actionRequiredRequest)
    {
        if (m_SendingState)
        {
			m_SendingState = false;
			
            return;
        }

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("ONLINE ROBIN_PRIVATE_START VELSAVIKManager::ActionRequiredEvent");
        }

        if (Persistence == null)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ONLINE ROBIN_PRIVATE_START VELSAVIKManager::ActionRequiredEvent Persistence == null");
            }

            return;
        }

        if (Persistence.CurrentGameDetails == null)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ONLINE ROBIN_PRIVATE_START VELSAVIKManager::ActionRequiredEvent Persistence.CurrentGameDetails == null");
            }

            return;
        }

        if (ApplicationManager.useDebugLog)
        {
            string ids = string.Empty;
            for (int i = 0; i < actionRequiredRequest.next_player_ids.Count; i++)
            {
                ids += " -" + actionRequiredRequest.next_player_ids[i];
            }
            Debug.Log(" VELSAVIKManager::ActionRequiredEvent " + ids);
        }
        if (MonoSingleton<NordadexManager>.Instance.AppWaitReconnectionToServerDuringOnlineGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ONLINE ROBIN_PRIVATE_START VELSAVIKManager::ActionRequiredEvent AppWaitReconnectionToServerDuringOnlineGame");
            }

            return;
        }

        if (Persistence.CurrentGameDetails.game_id == actionRequiredRequest.game_id)
        {
            MonoSingleton<NordadexManager>.Instance.GameInfo.WillBeMyTurn = true;
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG VELSAVIKManager::ActionRequiredEvent WillBeMyTurn is now true");
            }
            MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerTurn, new object[]{false});
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ONLINE ROBIN_PRIVATE_START VELSAVIKManager::ActionRequiredEvent for other GameID --cur:" + Persistence.CurrentGameDetails.game_id + " request:" + actionRequiredRequest.game_id);
            }
        }
    }

    public void EndTurn(int aPlayersId, GameState aGameState)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("ONLINE VELSAVIKManager::EndTurn player:" + aPlayersId);
        }

        MonoSingleton<NordadexManager>.Instance.GameInfo.MyTurn = false;

        m_ServerConnection.CommitAction(Persistence.CurrentGameDetails.game_id, aPlayersId, aGameState.NextPlayers, aGameState.GetBaseState());
    }

    public void SendStateToServer(GameState aGameState)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::SendStateToServer");
        }

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            int whoIsSendng = aGameState.NextPlayers.First();
            if (whoIsSendng != Persistence.ConnectedPlayer.id)
            {
                return;
            }
            m_SendingState = true;
            m_ServerConnection.CommitAction(Persistence.CurrentGameDetails.game_id, whoIsSendng, aGameState.NextPlayers, aGameState.GetBaseState());
        }
        else
        {
            Debug.LogError("VELSAVIKManager::SendStateToServer ConnectedPlayer is null");
        }
    }

    private void GameAbortedEvent(GameAbortedRequest gameAbortedRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::GameAbortedEvent Game:" + gameAbortedRequest.game_id);
        }
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnGameAborted, new object[]{gameAbortedRequest.game_id});
    }

    private void OnGameForfeitedEvent(GameForfeitedRequest gameForfeitedRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::OnGameForfeitedEvent Game:" + gameForfeitedRequest.game_id);
        }

        if (gameForfeitedRequest.game_id == m_LastInviteGameReceive)
        {
            m_InviteGameCreatedId = 0;
            m_LastInviteGameReceive = 0;
            m_InvitationStatusPending = false;
            m_WaitingForPlayersAccept = null;

            RemoveInviteGameFromListDisplayedPopup(gameForfeitedRequest.game_id);

            InvitationAnsweredRequest _ans = new  InvitationAnsweredRequest();

            Player _invitee = new Player();
            if (Persistence != null && Persistence.CurrentGameDetails != null)
            {
                _invitee = Persistence.CurrentGameDetails.players[0];
            }
            else if (!string.IsNullOrEmpty(m_LastInviterName))
            {
                _invitee.name = m_LastInviterName;
            }

            _ans.invitee = _invitee;
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnDeclineInvite, new object[]{_ans});
        }

        // If player enter private game and timeout, lobby has been forfeitted so he's lobby is closed and send to menu
        if (IsWaitingForStartPrivateGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::OnGameForfeitedEvent Game:" + gameForfeitedRequest.game_id + " Cancel private Lobby");
            }

            m_InviteGameCreatedId = 0;

            m_LastInviteGameReceive = 0;
            m_InvitationStatusPending = false;
            
            m_WaitingForPlayersAccept = null;

            RemoveInviteGameFromListDisplayedPopup(gameForfeitedRequest.game_id);

            IsWaitingForStartPrivateGame = false;

            MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");

            MonoSingleton<GameManager>.Instance.CleanPrivateListener(); //in case of another invit pending

            MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() {EScreen.OShow});

            //Show detail of reason
            if (Persistence != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == gameForfeitedRequest.game_id)
            {
                for (int i = 0; i < Persistence.CurrentGameDetails.players.Count; i++)
                {
                    if (Persistence.CurrentGameDetails.players[i].id == gameForfeitedRequest.player_id)
                    {
                        //PLAYER CANCEL THE INVITATION
                        string popupMessage = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_GENERIC_DECLINE_INVITE"));

                        GenericPopup.Show(popupMessage, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, null);
                    }
                }
            }

            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Home, EScreen.Undefined);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Loading, EScreen.Undefined, false);
        }
    }

    private void PlayerReplacedEvent(PlayerReplacedRequest playerReplacedRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent Game:" + playerReplacedRequest.game_id);
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent Player:" + playerReplacedRequest.player_id);
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent Become robot:" + playerReplacedRequest.become_robot);
        }

        if (Persistence != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == playerReplacedRequest.game_id)
        {
            NordadexPlayer playerFromApp = MonoSingleton<NordadexManager>.Instance.GameInfo.GetMyOnlinePlayer();
            if (playerFromApp == null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent no found my player");
                }
                return;
            }
            
            if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && !playerReplacedRequest.become_robot)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.UpdatePlayerPresence(MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerByLocalId(playerReplacedRequest.player_id), playerReplacedRequest.become_robot ? EPlayerPresence.ABSENT : EPlayerPresence.IN_GAME);
            }
            
            if (playerFromApp.LocalPlayerID == playerReplacedRequest.player_id)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent no found  player " + playerReplacedRequest.player_id);
                }
                return;
            }
            
            if ((MonoSingleton<NordadexManager>.Instance.GameInfo.GetPlayerByLocalId(playerReplacedRequest.player_id).Agent.PlayerType == EPlayerType.AI && playerReplacedRequest.become_robot) || (MonoSingleton<NordadexManager>.Instance.GameInfo.GetPlayerByLocalId(playerReplacedRequest.player_id).Agent.PlayerType == EPlayerType.Human && !playerReplacedRequest.become_robot))
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerReplacedEvent  player " + playerReplacedRequest.player_id +" not need change type for "+(playerReplacedRequest.become_robot?"AI":"Human"));
                return;
            }
            
            
            EPlayerType newType = playerReplacedRequest.become_robot ? EPlayerType.AI : EPlayerType.Human;
            MonoSingleton<NordadexManager>.Instance.GameInfo.ChangePlayerAgent(playerReplacedRequest.player_id, newType);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: PlayerReplacedEvent : Nothing to do with this event PlayerReplacedEvent because we are not in the corresponding game id.");
            }
        }
    }

    private void PlayerTimeoutEvent(PlayerTimeoutRequest playerTimeoutRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::PlayerTimeoutEvent Game:" + playerTimeoutRequest.game_id);
        }

        if (Persistence != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == playerTimeoutRequest.game_id)
        {
            MonoSingleton<NordadexManager>.Instance.GameInfo.WillBeMyTurn = true;
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG VELSAVIKManager::PlayerTimeoutEvent WillBeMyTurn is now true");
            }
            MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPlayerTurn, new object[]{true});
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: PlayerTimeoutRequest : Nothing to do with this event PlayerTimeoutRequest because we are not in the corresponding game id.");
            }
        }
    }

    private void GameOutcomeEvent(GameOutcomeRequest gameOutcomeRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::GameOutcomeEvent Game:" + gameOutcomeRequest.game_id);
        }

        if (Persistence != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == gameOutcomeRequest.game_id && Persistence.ConnectedPlayer != null)
        {
            if (OnGameEnded != null)
            {
                EventManager.Instance.QueueEvent(OnGameEnded);
            }

            if (ApplicationManager.useDebugLog)
            {
                for (int i = 0; i < gameOutcomeRequest.ranking_update.Count; i++)
                {
                    Debug.Log(gameOutcomeRequest.ranking_update[i].player_id);
                    Debug.Log(gameOutcomeRequest.ranking_update[i].old_rank_score);
                    Debug.Log(gameOutcomeRequest.ranking_update[i].new_rank_score);
                }
            }
            m_ServerConnection.GameOutcomeConfirmationRequest(Persistence.CurrentGameDetails.game_id, GetPlayerWithWWWId(Persistence.ConnectedPlayer.w_w_w_id).id);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VELSAVIKManager :: GameOutcomeEvent : Nothing to do with this event GameOutcomeRequest because we are not in the corresponding game id.");
            }
        }
    }

    public void Forfeit()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::Forfeit");
        }

        Forfeit(m_Persistence.CurrentGameDetails.game_id);
    }

    public void Forfeit(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::Forfeit Game" + aGameId);
        }
        if (!m_IsLoggedIn)
        {
            return;
        }

        m_InviteGameCreatedId = 0;

        m_LastInviteGameReceive = 0;
        
        m_InvitationStatusPending = false;
        
        m_IsGameStarted = false;

        m_ServerConnection.GameForfeitRequest(aGameId);

        Persistence.CurrentGameDetails = null;
    }

    public void GameOver(List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> orderedPlayersAndScore, GameStateBase aGameState, bool aIsRanked)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::GameOver");
        }

        if (orderedPlayersAndScore == null)
        {
            return;
        }

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::GameOver ranked game: " + aIsRanked);
            for (int i = 0; i < orderedPlayersAndScore.Count; i++)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager::GameOver position:" + (i + 1) + " LoacalID:" + orderedPlayersAndScore[i].Item1 + " Score:" + orderedPlayersAndScore[i].Item2);
            }
        }
        m_ServerConnection.GameOverRequest(m_Persistence.CurrentGameDetails.game_id, orderedPlayersAndScore, aGameState, aIsRanked);
    }
    void OnClocksStatusEvent(ClocksStatusRequest obj)
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnClocksStatus, new object[] {obj});

    }

    //Events calls from GameServer only games methods

    public void SendMessage(List<int> aPlayersId, RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage)
    {
        Debug.Log("ONLINE VELSAVIKManager::SendMessage " + aMessage.MessageType);
        if (aPlayersId.Count == 0)
        {
            return;
        }
        m_ServerConnection.MultiCastDataRequest(Persistence.CurrentGameDetails.game_id, aPlayersId, aMessage);
    }

    private void ReceiveMessage(ClientDataRequest clientDataRequest)
    {
        //Il faut déserialiser les données recues
        if (clientDataRequest.data != null && clientDataRequest.data.Length > 0)
        {
            RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage = null;

            using (Stream byteStream = new MemoryStream(clientDataRequest.data))
            {
                aMessage = (RentaBex.WelviNor.Allalor.Domain.Message.Message)((TypeModel)m_ServerConnection.GameDataModel).Deserialize(byteStream, aMessage, typeof (RentaBex.WelviNor.Allalor.Domain.Message.Message));
            }
			
            if (Persistence != null && Persistence.CurrentGameDetails != null && Persistence.CurrentGameDetails.game_id == clientDataRequest.game_id)
            {
                MonoSingleton<NordadexManager>.Instance.GameInfo.GameState.ReceiveMessage(aMessage);
            }
            else
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: ReceiveMessage WARNING : Received a message for another game");
                    if (Persistence == null)
                    {
                        Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: ReceiveMessage WARNING : Persistence == null");
                    }
                    else
                    {
                        if (Persistence.CurrentGameDetails == null)
                        {
                            Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: ReceiveMessage WARNING : Persistence.CurrentGameDetails = null");
                        }
                        else if (Persistence.CurrentGameDetails.game_id != clientDataRequest.game_id)
                        {
                            Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " VELSAVIKManager :: ReceiveMessage WARNING : CurrentGameDetails.game_id:" + Persistence.CurrentGameDetails.game_id + " clientDataRequest.game_id:" + clientDataRequest.game_id);
                        }
                    }
                }
            }
        }
    }

    public void AddFriend(int aWWWId)
    {
        m_ServerConnection.AddBuddy(aWWWId);
    }

    public void RemoveFriend(int aWWWId)
    {
        m_ServerConnection.RemoveBuddy(aWWWId);
    }

    private void OnFriendAdded(AsyncBuddyAddedRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.AddFriend(aRequest.added_buddy, true);

        RemoveIgnore(aRequest.added_buddy.w_w_w_id);
    }

    private void OnFriendRemoved(AsyncBuddyRemovedRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.RemoveFriend(aRequest.removed_buddy.player_id);

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnFriendChanged, new object[]{});
    }

    public void AddIgnore(int aWWWId)
    {
        m_ServerConnection.AddToIgnore(aWWWId);
    }

    public void RemoveIgnore(int aWWWId)
    {
        m_ServerConnection.RemoveFromIgnore(aWWWId);
    }

    private void OnIgnoreAdded(AsyncIgnoreAddedRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.AddIgnore(aRequest.added_ignore);

        RemoveFriend(aRequest.added_ignore.w_w_w_id);
    }

    private void OnIgnoreRemoved(AsyncIgnoreRemovedRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.RemoveIgnore(aRequest.removed_ignore.player_id);

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnIgnoreChanged, new object[]{});
    }

    public bool GetFriendList()
    {
        if (!m_IsLoggedIn)
        {
            return false;
        }

        m_ServerConnection.AsyncBuddyListRequest();

        return true;
    }

    private void OnReceiveFriendList(AsyncBuddyListContentRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.ClearFriendList();

        for (int i = 0; i < aRequest.buddies.player.Count; i++)
        {
            MonoSingleton<NordadexManager>.Instance.GameInfo.AddFriend(aRequest.buddies.player[i], false);
        }

        m_ServerConnection.RegisterPresenceRequest(aRequest.buddies.player.Select(p => p.w_w_w_id).ToList());
        m_ServerConnection.SubscribePresenceServiceRequest();

        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnReceiveFriendList, new object[]{});
    }

    public bool GetIgnoreList()
    {
        if (!m_IsLoggedIn)
        {
            return false;
        }

        m_ServerConnection.AsyncIgnoreListRequest();

        return true;
    }

    private void OnReceiveIgnoreList(AsyncIgnoreListContentRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.ClearIgnoreList();

        for (int i = 0; i < aRequest.ignores.player.Count; i++)
        {
            MonoSingleton<NordadexManager>.Instance.GameInfo.AddIgnore(aRequest.ignores.player[i]);
        }

        m_ServerConnection.RegisterPresenceRequest(aRequest.ignores.player.Select(p => p.w_w_w_id).ToList());
        m_ServerConnection.SubscribePresenceServiceRequest();

        if (OnReceiveIgnoreListOnlineEvent != null)
        {
            OnReceiveIgnoreListOnlineEvent.Invoke();
        }
    }

    private void OnPlayerPresenceUpdate(PlayerPresenceUpdateRequest playerPresenceUpdateRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            if (m_Persistence.CurrentGameDetails != null)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate Current Game:" + m_Persistence.CurrentGameDetails.game_id);
            }
            else
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate Current Game: no game");
            }
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate Update  Game:" + playerPresenceUpdateRequest.game_id);
            for (int i = 0; i < playerPresenceUpdateRequest.absent.Count; i++)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate ABSENT:" + playerPresenceUpdateRequest.absent[i]);
            }
            for (int i = 0; i < playerPresenceUpdateRequest.present.Count; i++)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate PRESENT:" + playerPresenceUpdateRequest.present[i]);
            }
            for (int i = 0; i < playerPresenceUpdateRequest.in_game.Count; i++)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate IN GAME:" + playerPresenceUpdateRequest.in_game[i]);
            }
        }

        if (m_Persistence.CurrentGameDetails == null || m_Persistence.CurrentGameDetails.game_id != playerPresenceUpdateRequest.game_id)
        {
            return;
        }

        MonoSingleton<NordadexManager>.Instance.GameInfo.UpdatePlayerPresence(playerPresenceUpdateRequest.absent, playerPresenceUpdateRequest.present, playerPresenceUpdateRequest.in_game);

        if (m_InviteGameCreatedId == playerPresenceUpdateRequest.game_id && !m_IsGameStarted)
        {
            for (int i = 0; i < m_PrivateGame_PlayersWhoAccepted.Count; i++)
            {
                if (!playerPresenceUpdateRequest.in_game.Contains(m_PrivateGame_PlayersWhoAccepted[i]))
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.Log(Time.frameCount + " ONLINE VELSAVIKManager::OnPlayerPresenceUpdate player not present:" + m_PrivateGame_PlayersWhoAccepted[i]);
                    }

                    QuitLobbyOrGame();

                    MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");

                    MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() {EScreen.Home, EScreen.OShow});
                    MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.Loading, EScreen.Undefined, null, false);

                    return;
                }
            }
        }
    }

    private void OnFriendPresenceUpdate(AsyncBuddyPresencePartialUpdateRequest aRequest)
    {
        MonoSingleton<NordadexManager>.Instance.GameInfo.UpdateFriendPresence(aRequest.absent, aRequest.present);
    }

    public void SendChatMessage(string aMessage, bool aInGame)
    {
        if (aInGame)
        {
            if (Persistence.CurrentGameDetails != null)
            {
                m_ServerConnection.MultiCastChatRequest(aMessage, Persistence.CurrentGameDetails.game_id);
            }
        }
        else
        {
            m_ServerConnection.MultiCastChatRequest(aMessage, null);
        }
    }

    private void ReceiveChatBlockedMessage(ClientChatBlockedRequest aRequest)
    {
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            if (aRequest.sender.w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id)
            {
                GenericPopup.Show("CARC_ERROR_CHAT_BANNED_SWEAR", ELocalizationSection.Error_msg, "CARC_ERROR_DATA_CRUSH_TITLE_WARNING", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
            }
        }
        else
        {
            Debug.LogError("VELSAVIKManager:ReceiveChatBlockedMessage ConnectedPlayer is null");
        }
    }

    private void ReceiveChatMessage(ClientChatRequest aRequest)
    {
        ChatHistoryEntry entry = new ChatHistoryEntry();
        entry.from = aRequest.sender.name;
        entry.text = aRequest.text;
        entry.player_id = aRequest.sender.w_w_w_id;
        entry.timestamp = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;

        if (aRequest.game_id == 0)
        {
            m_MainLobbyChatMessages.Add(entry);
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnLobbyChatMessage, new object[]{entry});
        }
        else if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && aRequest.game_id == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id)
        {
            m_InGameChatMessages.Add(entry);
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnGameChatMessage, new object[]{entry});
        }
    }

    private void GetAllChatMessage(bool aInGame)
    {
        if (aInGame)
        {
            m_ServerConnection.GetChatHistoryRequest(Persistence.CurrentGameDetails.game_id);
        }
        else
        {
            m_ServerConnection.GetChatHistoryRequest(null);
        }
    }

    private void ReceiveAllChatMessage(ClientChatHistoryRequest aRequest)
    {
        if (aRequest.game_id == 0)
        {
            m_MainLobbyChatMessages = aRequest.entry;
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnLobbyChatMessage, new object[]{m_MainLobbyChatMessages.Count > 0 ? m_MainLobbyChatMessages[m_MainLobbyChatMessages.Count - 1] : null});
        }
        else if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && aRequest.game_id == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id)
        {
            m_InGameChatMessages = aRequest.entry;
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnGameChatMessage, new object[]{m_InGameChatMessages.Count > 0 ? m_InGameChatMessages[m_InGameChatMessages.Count - 1] : null});
        }
    }

    public bool IsFirstPresentPlayer()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("ONLINE VELSAVIKManager::IsFirstPresentPlayer");
        }

        if (!m_IsLoggedIn || m_Persistence.CurrentGameDetails == null || Persistence.ConnectedPlayer == null)
        {
            return false;
        }

        Player firstPlayer = null;
        int lowestId = int.MaxValue;
        for (int i = 0; i < m_Persistence.CurrentGameDetails.players.Count; i++)
        {
            Player player = m_Persistence.CurrentGameDetails.players[i];
            if (player.id > lowestId)
            {
                continue;
            }

            if (!MonoSingleton<NordadexManager>.Instance.GameInfo.IsPlayerInGame(player.id))
            {
                continue;
            }

            lowestId = player.id;
            firstPlayer = m_Persistence.CurrentGameDetails.players[i];
        }

        return firstPlayer != null && firstPlayer.w_w_w_id == m_Persistence.ConnectedPlayer.w_w_w_id;
    }

    public Player GetMyPlayer()
    {
        return m_Persistence.ConnectedPlayer;
    }

    public Player GetPlayerWithWWWId(int aWWWId)
    {
        if (!m_IsLoggedIn)
        {
            return null;
        }

        if (m_Persistence != null && m_Persistence.CurrentGameDetails != null)
        {
            for (int i = 0; i < m_Persistence.CurrentGameDetails.players.Count; i++)
            {
                if (m_Persistence.CurrentGameDetails.players[i].w_w_w_id != aWWWId)
                {
                    continue;
                }

                return m_Persistence.CurrentGameDetails.players[i];
            }
        }

        Debug.LogWarning("Player Not Found!");
        return null;
    }

    public Player GetPlayerWithLocalId(int aLocalId, IGameDetails aGameDetails = null)
    {
        if (!m_IsLoggedIn)
        {
            return null;
        }

        if (aGameDetails == null)
        {
            aGameDetails = Persistence.CurrentGameDetails;
        }

        if (aGameDetails == null || aGameDetails.players == null)
        {
            return null;
        }

        for (int i = 0; i < aGameDetails.players.Count; i++)
        {
            if (aGameDetails.players[i].id != aLocalId)
            {
                continue;
            }

            return aGameDetails.players[i];
        }

        Debug.LogWarning("Player Not Found!");
        return null;
    }

    private void OnServerError(ErrorRequest aRequest)
    {
        if (OnErrorEvent != null)
        {
            OnErrorEvent(aRequest.code);
        }

        Debug.LogError("Network error No: " + aRequest.code + " message:  " + aRequest.msg);

        switch (aRequest.code)
        {
            case ErrorCode.BAD_REQUEST:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBadRequest, new object[]{aRequest});
                break;
            case ErrorCode.CURRENT_PLAYER_IS_BOT:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnCurrentPlayerIsBot, new object[]{aRequest});
                break;
            case ErrorCode.DUPLICATE_SESSION:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnDuplicateSession, new object[]{aRequest});
                break;
            case ErrorCode.INVITATION_DENIED:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnInvitationDenied, new object[]{aRequest});
                break;
            case ErrorCode.MAINTENANCE_MODE:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnMaintenanceMode, new object[]{aRequest});
                break;
            case ErrorCode.NOT_YOUR_INVITATION:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnNotYourInvitation, new object[]{aRequest});
                break;
            case ErrorCode.NOT_YOUR_TURN:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnNotYourTurn, new object[]{aRequest});
                break;
            case ErrorCode.PLAYER_ALREADY_IN_LOBBY:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnPlayerAlreadyInLobby, new object[]{aRequest});
                break;
            case ErrorCode.PLAYER_NOT_IN_LOBBY:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnPlayerNotInLobby, new object[]{aRequest});
                break;
            case ErrorCode.TOO_MANY_OFFERS:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTooManyOffers, new object[]{aRequest});
                break;
            case ErrorCode.UNKNOWN_DEVICE_TOKEN:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnUnknowDeviceToken, new object[]{aRequest});
                break;
            case ErrorCode.UNKNOWN_GAME:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnUnknowGame, new object[]{aRequest});
                break;
            case ErrorCode.UNKNOWN_PLAYER:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnUnknowPlayer, new object[]{aRequest});
                break;
            case ErrorCode.WRONG_STATE:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnWrongState, new object[]{aRequest});
                break;
            case ErrorCode.YOU_FORFEITED:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnYouForfeited, new object[]{aRequest});
                break;
            case ErrorCode.YOU_LEFT:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnYouLeft, new object[]{aRequest});
                break;
            case ErrorCode.YOU_RAN_OUT_OF_TIME:
                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnYouRanOutOfTime, new object[]{aRequest});
                break;
        }
    }

    private void RestAPI_ErrorEvent(string obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("VELSAVIKManager::RestAPI_ErrorEvent " + obj);
        }
        if (obj.Contains("main/v2/oauth/token") || obj.Contains("/main/v1/user") || obj.Contains("No response") || obj.Contains("RESTAPI_CONNECTION_FAILED"))
        {
            m_RestApiConnectionFailed = true;

            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnRestAPINoResponse, new object[]{});
        }
    }

    private void RestAPI_RequestTimedOutEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("VELSAVIKManager::RestAPI_RequestTimedOutEvent");
        }
    }

    private void RestAPI_LostPasswordErrorEvent(string obj)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("VELSAVIKManager::RestAPI_LostPasswordErrorEvent " + obj);
        }
    }

    private void GameStatusReportEvent(StatusReport statusReport)
    {
    }

    private void ClientDataEvent(ClientDataRequest clientDataRequest)
    {
    }

    public void RestAPI_RemovecAward(string aAward)
    {
        m_RestAPI.RemoveAward(AccesToken, aAward);
    }

    public void RestAPI_UnlockAward(string aAward)
    {
        m_RestAPI.UnlockAward(AccesToken, aAward);
    }

    public void RestAPI_GetAchievementList(int aPlayerWWWId)
    {
        m_RestAPI.GetAchievement(AccesToken, aPlayerWWWId);
    }

    private void RestAPI_AchievementUnlockedListEvent(List<AwardStructure> aAwardList)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAchievementUnlockedList, new object[]{aAwardList});
    }

    private void RestAPI_AchievementErrorUnlockedListEvent(ApiResponseError aApiResponseError)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAchievementErrorUnlockedList, new object[] {aApiResponseError});
    }

    private void RestAPI_AwardRemovedSuccessEvent(string aAward)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAchievementRemovedSuccess, new object[]{aAward});
    }

    private void RestAPI_AwardUnlockSuccessEvent(string aAward)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAchievementUnlockSuccess, new object[]{});
    }

    private void RestAPI_AwardUnlockFailEvent(string aAward, string aErrorMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnAchievementUnlockFail, new object[]{});
    }

    private void RestAPI_PutScoreOnLeaderboardSucessEvent(int aScore)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPutScoreOnLeaderboardSuccess, new object[]{aScore});
    }

    private void RestAPI_PutScoreOnLeaderboardFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPutScoreOnLeaderboardFail, new object[]{aMessage});
    }

    private void RestAPI_GetScoreOnLeaderboardSucessEvent(OnlineLeaderboardData aData)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, new object[]{aData});
    }

    private void RestAPI_GetScoreOnLeaderboardFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetScoreOnLeaderboardFail, new object[]{aMessage});
    }

    private void RestAPI_OnGameRanksSucessEvent(OnlineRankData aData)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGameRanksSuccess, new object[]{aData});
    }

    private void RestAPI_OnGameRanksFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGameRanksFail, new object[]{aMessage});
    }
	
    private void RestAPI_OnUserRankSucessEvent(OnlineRankData.PlayerRank aData)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnUserRankSuccess, new object[]{aData});
    }

    private void RestAPI_OnUserRankFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnUserRankFail, new object[]{aMessage});
    }

    private void RestAPI_OnGetGameDataSuccessEvent(Dictionary<string, object> aGameGata)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetGameDataSuccess, new object[]{aGameGata});
    }

    private void RestAPI_OnGetGameDataFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetGameDataFail, new object[]{aMessage});
    }

    private void RestAPI_OnPostGameDataSuccessEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPostGameDataSuccess, new object[]{});
    }

    private void RestAPI_OnPostGameDataFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnPostGameDataFail, new object[]{aMessage});
    }

    private void RestAPI_OnGetUserGameDataSuccessEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetUserGameDataSuccess, new object[]{});
    }

    private void RestAPI_OnGetUserGameDataFailEvent(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetUserGameDataFail, new object[]{aMessage});
    }

    public void SendScoreToLeaderboard(List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> aScores)
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::SendScoreToLeaderboard Can not send score to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName + " private token empty");
            }

            RestAPI_PutScoreOnLeaderboardFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::SendScoreToLeaderboard to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
            }

            int score = 0;
            for (int i = 0; i < aScores.Count; i++)
            {
                if (aScores[i].Item1 == GetMyPlayer().w_w_w_id)
                {
                    score = aScores[i].Item2;
                    i = aScores.Count;
                }
            }
            
            
            
            score = Mathf.Max(score,MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.m_MinScore);
            score = Mathf.Min(score,MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.m_MaxScore);
            
            m_RestAPI.PutScoreLeaderboard(TokensRestAPI.access_token, score, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.m_LeaderboardPeriod, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
        }
    }

    public void GetUserScoreToLeaderboard()
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::SendScoreToLeaderboard Can not get score of " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName + " public token empty");
            }

            RestAPI_GetScoreOnLeaderboardFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::GetUserScoreToLeaderboard to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
            }

            m_RestAPI.GetScoreLeaderboard(TokensRestAPI.access_token, GetMyPlayer().w_w_w_id, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.m_LeaderboardPeriod, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
        }
    }

    public void GetAllScoreToLeaderboard()
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::SendScoreToLeaderboard Can not get all scores of " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName + " public token empty");
            }

            RestAPI_GetScoreOnLeaderboardFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::GetAllScoreToLeaderboard to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
            }

            m_RestAPI.GetScoresLeaderboard(TokensRestAPI.access_token, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.m_LeaderboardPeriod, MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
        }
    }

    public void GetGameRanks(string aRanking)
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::SendScoreToLeaderboard Can not get all scores of " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName + " public token empty");
            }

            RestAPI_OnGameRanksFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::GetAllScoreToLeaderboard to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
            }

            bool isRankOfficial = false;
            if (string.IsNullOrEmpty(aRanking) || (aRanking == "provisional"))
            {
                isRankOfficial = true;
            }
			
            m_RestAPI.GetGameRanks(TokensRestAPI.access_token, isRankOfficial);
        }
    }

    public void GetUserRank()
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::SendScoreToLeaderboard Can not get all scores of " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName + " public token empty");
            }

            RestAPI_OnUserRankFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::GetAllScoreToLeaderboard to " + MonoSingleton<ApplicationManager>.Instance.Configuration.Leaderboard.LeaderboardName);
            }

            m_RestAPI.GetUserRank(TokensRestAPI.access_token, GetMyPlayer().w_w_w_id);
        }
    }


    public void GetGameData()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("VELSAVIKManager::GetGameData");
        }
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::GetGameData Can not get all game data with a public token empty");
            }

            RestAPI_OnGetGameDataFailEvent(string.Empty);
        }
        else
        {
            m_RestAPI.GetGameData(TokensRestAPI.access_token);
        }
    }

    // Attention : route disponible uniquement si l'utilsateur est logué avec un credential de type PRIVATE
    public void PostGameData(string aGameData)
    {
        if (TokensRestAPI == null || string.IsNullOrEmpty(TokensRestAPI.access_token) || !TokensRestAPI.scope.Contains("private"))
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("VelsaVikAccountManager::GetGameData Can not get all game data with a public token empty");
            }
            RestAPI_OnPostGameDataFailEvent(string.Empty);
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("VelsaVikAccountManager::GetGameData");
            }

            m_RestAPI.PostGameData(TokensRestAPI.access_token, aGameData);
        }
    }

    
    private void RestAPI_OnGetUrlAvatarSucess(int aWWWId, string aUrlAvatar)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetAvatarUrlSucess, new object[]{aWWWId, aUrlAvatar});
    }

    private void RestAPI_OnGetUrlAvatarFail(int aWWWId)
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnGetAvatarUrlFailed, new object[]{aWWWId});
    }
    
    public void GetUrlAvatar(int aWWWId)
    {
        m_RestAPI.GetAvatar(AccesToken, aWWWId);
    }
}
