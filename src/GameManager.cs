/*
 * Central singleton that drives the game's life cycle. It starts local saves, online rejoins,
 * tutorials and invited private games, tears down a running game before switching, and returns to
 * the menu scene on quit or on server errors. The start paths share one busy flag, IsLoadingGame,
 * which the public entry points check before starting; it is cleared once the new game reports it
 * has started or a path gives up. Online resumes take two steps: a request for fresh game data is
 * sent, then a listener on the user game list event matches each reply against m_GameIDNeedUpdate,
 * allowing a bounded number of replies that lack the game. Connection loss, seen in Update or
 * through global events, aborts a pending online resume, while match errors are routed to
 * ProcessErrorDuringMatch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using allalor.screenmanager;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Singleton component whose Init subscribes to global server events and to the invite callback;
/// Dispose detaches the invite callback.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    
    [SerializeField] public bool m_InternalAILog;

    [SerializeField] public Color[] m_PlayerColor;
    [SerializeField] public float[] m_TileSectionAlphaBlendPerColor;

    // MAX Number of players = 6
    public const int MAX_PLAYERS = 6;
    /// <summary>
    /// Number of user game list replies that may arrive without the requested game before a resume
    /// or private join gives up. With 2, the third reply that lacks the game sends the user back to
    /// the main menu.
    /// </summary>
    public const int MAX_RECEIVE_GAME_UPDATE = 2;
    public EPlayerType[] m_PlayersSetting;
    public EPlayerClockTimeFormat m_DefaultPlayerClockFormat;
    /// <summary>
    /// Game-scene pool, filled in SetGameInstance and emptied at the start of QuitGameCoroutine.
    /// </summary>
    public PoolCreator PoolCreatorGame;
    /// <summary>
    /// Menu pool, filled once in WaitAllManagerIsReady after all managers report ready.
    /// </summary>
    public PoolCreator PoolCreatorMenu;

    [SerializeField] public Color m_RobotSwapActiveColor;
    [SerializeField] public Color m_RobotSwapInactiveColor;
    [SerializeField] public Color m_FriendPresentActiveColor;
    [SerializeField] public Color m_FriendPresentInactiveColor;

    [SerializeField] public Color m_DotOnlineColor;
    [SerializeField] public Color m_DotOfflineColor;

    [SerializeField]  public Color[] m_PlayerPanelBackGroundColor;

    [SerializeField]  public List<int> m_KarmaLevel;

    /// <summary>
    /// Searched linearly by GetExpansionData; the first entry whose m_Expansion matches is
    /// returned.
    /// </summary>
    [SerializeField]  public ExpansionData[] m_ExpansionData;



    // MAX Number of each type of meeple
    public const int MAX_MEEPLE_FOLLOWER_COUNT = 7;
    public const int MAX_MEEPLE_ABBOT_COUNT = 1;
    public const int MAX_MEEPLE_BIG_FOLLOWER_COUNT = 1;
    public const int MAX_MEEPLE_PIG_COUNT = 1;
    public const int MAX_MEEPLE_BUILDER_COUNT = 1;

    public const float ABOVE_TILE_FX_HEIGHT_BIRD_VIEW = 0.5f;
    public const float ABOVE_TILE_FX_HEIGHT_NORMAL_VIEW = 0.1f;

    /// <summary>
    /// Any value above -1 makes SaveLocalGame skip writing, so a round loaded this way never
    /// overwrites the current save file.
    /// </summary>
    public int Cheat_LoadRound = -1;
    public int Cheat_NbMaxTileInGame = 0;
    public int Cheat_IndexRound = 0;

    public const float GAME_ROTATION = 45.0f;
    public const string SAVEGAME_FILENAME = "SaveGame";
    public const string SAVEGAME_PATH = "SaveGame";

    public GameFilter m_InitialGameFilter;
    public GameFilter m_CurrentGameFilter;

    public GameListScreen m_GameListScreen;

    public CarcaTimer m_CarcaTimer;

    /// <summary>
    /// Id of the online game whose data is awaited; -1 means no request is pending. Update and the
    /// disconnect handlers treat any value of 0 or more as a pending request.
    /// </summary>
    private long m_GameIDNeedUpdate = -1;
    /// <summary>
    /// Set by PauseGame and Dispose, cleared by UnPauseGame; read through GamePaused.
    /// </summary>
    bool m_GamePaused = false;

    /// <summary>
    /// Stops ProcessErrorDuringMatch from opening a second error popup while one is shown; each
    /// popup callback clears it.
    /// </summary>
    private bool m_ErrorReloadPopupDisplayed = false;

    /// <summary>
    /// Remaining misses allowed while waiting for the requested game. Each miss decrements it, and
    /// it returns to MAX_RECEIVE_GAME_UPDATE when the wait ends or is aborted.
    /// </summary>
    private int m_NbReceiveGameUpdate = MAX_RECEIVE_GAME_UPDATE;
    /// <summary>
    /// True from the moment the game data request is sent until the first user game list reply is
    /// handled.
    /// </summary>
    bool m_WaitServerAnswer = false;

    protected const string FILE_NAME = "Debug_EventMessage.txt";
    /// <summary>
    /// Backing field of IsLoadingGame; write it through the property so the change is logged.
    /// </summary>
    private bool m_LoadingGame = false;

    public bool GamePaused
    {
        get
        {
            return m_GamePaused;
        }
    }

    /// <summary>
    /// Busy flag shared by every load path. LoadGame, LoadTuto, LoadLHTuto and both resume methods
    /// return early while it is set.
    /// </summary>
    public bool IsLoadingGame
    {
        get
        {
            return m_LoadingGame;
        }
        private set
        {
            m_LoadingGame = value;

            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("GameManager::IsLoadingGame SET = " + m_LoadingGame.ToString());
            }
        }
    }

    /// <summary>
    /// True while loading when an online game id is awaited or GameInfo is flagged online. The
    /// disconnect handlers use it to decide whether a pending resume must be aborted.
    /// </summary>
    public bool IsLoadingOnlineGame
    {
        get
        {
            return IsLoadingGame && (m_GameIDNeedUpdate > -1 || GameInfo.IsOnline == true);
        }
    }


    /// <summary>
    /// Init assigns this same object to NordadexManager, so the Reset calls made by the load paths
    /// change the state both managers read.
    /// </summary>
    public CarcGameInfo GameInfo { get; set; }
    /// <summary>
    /// Set only through SetGameInstance. Many paths check it for null to decide whether a match is
    /// running and must be torn down first.
    /// </summary>
    public GameInstance Game { get; private set; }
    public CameraTarget CamTarget { get; set; }

    /// <summary>
    /// Save entry of the local game being resumed; ResetLocalGameInfo replaces it with a default
    /// struct.
    /// </summary>
    public SaveGameDataManager.SaveGameStruct CurrentLocalGameInfo { get; set; }

    public OnlineVersionChecker OnlineVersionChecker { get; private set; }

    /// <summary>
    /// MonoBehaviour start>
    /// </summary>
    protected override void Init()
    {
        // Created once here. The later load paths reset it in place rather than creating a new
        // one.
        GameInfo = new CarcGameInfo("GameManager");

        MonoSingleton<NordadexManager>.Instance.GameInfo = GameInfo;

        // Invites are not shown directly; OnReceiveGameInvite first runs an online version check.
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveGameInvite += OnReceiveGameInvite;

        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, OnUserIsConnected);

        // These three subscriptions feed the abort logic for a pending online resume; the error
        // event is filtered to connection failures in its handler.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnCantReconnectToServerEvent, OnReconnectedToServerError);
        MonoSingleton<GenericEventManager>.Instance.AddListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, OnReconnectedToServerNordadexError);

        // An aborted game and the three request error codes either end or reload a running match.
        MonoSingleton<GenericEventManager>.Instance.AddListener<long>(EGlobalEvent.OnGameAborted, OnGameAbortedEvent);
        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.async.ErrorRequest>(EGlobalEvent.OnUnknowGame, OnUnknowGame);

        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.async.ErrorRequest>(EGlobalEvent.OnNotYourTurn, OnNotYourTurn);
        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.async.ErrorRequest>(EGlobalEvent.OnWrongState, OnWrongState);

        OnlineVersionChecker = new OnlineVersionChecker();

        // Menu pools are only built once the base readiness wait and one more frame have passed.
        StartCoroutine(WaitAllManagerIsReady());

        // The timer is advanced in Update only while an online game is connected.
        m_CarcaTimer = new CarcaTimer();
        m_CarcaTimer.Start();
    }
    /// <summary>
    /// MonoBehaviour stop>
    /// </summary>
    public void Dispose()
    {
        m_GamePaused = true;

        GameInfo = null;

        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveGameInvite -= OnReceiveGameInvite;
    }

    /// <summary>
    /// Internal logic: wait all singleton of game are Initialized
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        // The base wait comes first, then the end of the frame, and only then is the menu pool
        // filled.
        yield return base.WaitAllManagerIsReady();
        yield return new WaitForEndOfFrame();
        PoolCreatorMenu.InitPool();
    }

    /// <summary>
    /// Resumes a saved local game. The busy flag is set before any work, so a second call during
    /// the load is ignored. If a match is running it is torn down in a coroutine first; otherwise
    /// the save is loaded at once.
    /// </summary>
    public void ResumeLocalGame(SaveGameDataManager.SaveGameStruct aSaveGame)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::ResumeLocalGame ");
        }

        if (IsLoadingGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ResumeLocalGame already loading game");
            }
            return;
        }
        IsLoadingGame = true;
        // Reuses an existing loading screen and attaches one only when none is present.
        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        if (Game != null)
        {
            if (GameInfo.IsOnline)
            {
                // An online match in progress is left on the server side before its scene is torn
                // down.
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            }

            // Cancels every coroutine still running on this component, such as a pending
            // Wait_StartGame or an online data wait, so none of them acts on the game being
            // replaced.
            StopAllCoroutines();
            // The teardown runs as a coroutine because QuitGameCoroutine waits for the game to
            // quit and for the menu scene to load.
            StartCoroutine(DoQuitGameBeforeResumeLocal(aSaveGame));
        }
        else
        {
            OnReadyToResumeLocal(aSaveGame);
        }
    }

    private IEnumerator DoQuitGameBeforeResumeLocal(SaveGameDataManager.SaveGameStruct aSaveGame)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::DoQuitGameBeforeResumeLocal ");
        }

        // EScreen.None stops QuitGameCoroutine from attaching menu screens, because a new game
        // loads right after it.
        yield return StartCoroutine(QuitGameCoroutine(EScreen.None));

        OnReadyToResumeLocal(aSaveGame);
    }

    private void OnReadyToResumeLocal(SaveGameDataManager.SaveGameStruct aSaveGame)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager :: OnReadyToResumeLocal");
        }
        // GameInfo is reset in place before the saved game is recorded and loaded.
        GameInfo.Reset("GameManager");

        CurrentLocalGameInfo = aSaveGame;
        // Recording the save filename lets SaveLocalGame later write back into the same file; with
        // no filename it only logs a warning.
        MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame = aSaveGame.m_StorageFile.FileName;

        // Called directly rather than through LoadGame, because IsLoadingGame is already true and
        // LoadGame would return early.
        Internal_LoadGame();
    }

    /// <summary>
    /// Rejoins an online game by id, using the same guard, loading screen and teardown pattern as
    /// ResumeLocalGame. The game is loaded only after its data comes back from the server.
    /// </summary>
    public void ResumeOnlineGame(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager :: ResumeOnlineGame : aGameId = " + aGameId);
        }

        if (IsLoadingGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("GameManager :: ResumeOnlineGame already loading game");
            }
            return;
        }
        IsLoadingGame = true;

        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        // Clears the local save filename, so SaveLocalGame has no local file to write while this
        // online game is loaded.
        MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame = null;

        if (Game != null)
        {
            if (GameInfo.IsOnline)
            {
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            }

            StopAllCoroutines();
            StartCoroutine(DoQuitGameBeforeResumeOnline(aGameId));
        }
        else
        {
            // With no match running, the data request starts without any teardown.
            StartCoroutine(Wait_RequestOnlineGameData(aGameId));
        }
    }

    IEnumerator DoQuitGameBeforeResumeOnline(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::DoQuitGameBeforeResumeOnline for next game:" + aGameId);
        }

        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.LoadingScreen))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen);
        }

        yield return StartCoroutine(QuitGameCoroutine(EScreen.None));

        // A fixed two-second pause separates the teardown from the new data request.
        yield return new WaitForSeconds(2.0f);

        yield return StartCoroutine(Wait_RequestOnlineGameData(aGameId));
    }

    /// <summary>
    /// Waits one second, marks the request as pending and subscribes to the game list reply, then
    /// asks the server for this game's data. OnReceiveAUserGameEvent handles the reply.
    /// </summary>
    IEnumerator Wait_RequestOnlineGameData(long aGameId)
    {
        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.LoadingScreen))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen);
        }

        if (ApplicationManager.useDebugLog)
        {
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::Wait_RequestOnlineGameData current" + MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
            }
        }

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::Wait_RequestOnlineGameData request" + aGameId);
        }

        yield return new WaitForSeconds(1.0f);

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::Wait_RequestOnlineGameData wait finish");
        }

        // Both fields are set before the request. This lets Update and the disconnect handlers
        // abort the request, and tells the reply handler which id to look for.
        m_WaitServerAnswer = true;
        m_GameIDNeedUpdate = aGameId;
        // The listener is added before GetUpdatedGameData is called; OnReceiveAUserGameEvent
        // removes it once the wait ends.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEvent);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetUpdatedGameData(aGameId);
    }



    /// <summary>
    /// Handles each user game list reply while an online resume waits, looking for
    /// m_GameIDNeedUpdate in the ongoing games. On a miss it stays subscribed and uses up one unit
    /// of m_NbReceiveGameUpdate. Once that count is 0, the next miss sends the user to the main
    /// menu. Trace with MAX_RECEIVE_GAME_UPDATE at 2: the first miss leaves 1, the second leaves 0,
    /// and the third returns to the menu and ends the wait.
    /// </summary>
    private void OnReceiveAUserGameEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::OnReceiveAUserGameEvent");
        }

        if (ApplicationManager.useDebugLog)
        {
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent current" + MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
            }
        }

        com.zenmerix.async.StatusReport aGameStatus = null;

        // Only the ongoing games list is searched here. The private-invite handler searches the
        // full user game list instead.
        for (int i = 0; i < MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing.Count; i++)
        {
            //I find the game that I want
            if (MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing[i].game_id == m_GameIDNeedUpdate)
            {
                aGameStatus = MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing[i];
                break;
            }
        }

        // The first reply clears the waiting flag even when the game is missing.
        // m_GameIDNeedUpdate stays set, so Update and the disconnect handlers still see a pending
        // wait.
        m_WaitServerAnswer = false;

        // No misses left: the user goes back to the friend list and main menu. Execution then
        // falls through to the reset below, which also removes the listener.
        if (aGameStatus == null && m_NbReceiveGameUpdate <= 0)
        {
            if (ApplicationManager.useDebugLog)
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent back to main menu, not receive update from: " + m_NbReceiveGameUpdate);
                }
            }

            List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
            ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
            IsLoadingGame = false;
        }

        // Misses remain: use one and keep listening for the next reply.
        if (aGameStatus == null && m_NbReceiveGameUpdate > 0)
        {
            if (ApplicationManager.useDebugLog)
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent wait next update from: " + m_NbReceiveGameUpdate);
                }
            }

            m_NbReceiveGameUpdate--;
            return;
        }

        // From here on the wait is over, whether the game was found or the misses ran out.
        m_NbReceiveGameUpdate = MAX_RECEIVE_GAME_UPDATE;

        m_GameIDNeedUpdate = -1;

        if (ApplicationManager.useDebugLog && aGameStatus != null)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent receive" + aGameStatus.game_id);
        }

        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEvent);

        if (aGameStatus != null)
        {
            // A game that is over, aborted or not yet started can't be rejoined, so the user
            // returns to the main menu and the busy flag is cleared.
            if (aGameStatus.status == com.zenmerix.async.GameStatus.OVER ||
               aGameStatus.status == com.zenmerix.async.GameStatus.ABORTED ||
                    aGameStatus.status == com.zenmerix.async.GameStatus.NOT_STARTED)
            {

                if (ApplicationManager.useDebugLog)
                {
                    Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager :: OnReceiveAUserGameEvent WARNING! Cannot load this game because the current status is: " + aGameStatus.status.ToString());
                }

                List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
                ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
                IsLoadingGame = false;
            }
            else
            {
                // The game is found and playable. GameInfo is reset and flagged online before the
                // rejoin, and the game scene then loads with IsLoadingGame still set.
                GameInfo.Reset("GameManager");

                GameInfo.IsOnline = true;
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.RejoinGame(aGameStatus);
                Internal_LoadGame();
            }

        }
        else
        {
            // Reached only after the misses ran out; the main menu was already shown above.
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent aGameStatus is Null");
            }
        }
    }

    /// <summary>
    /// Cancels a pending online resume or private join. It removes both reply listeners and the
    /// private join listeners, returns to the main menu, resets the wait state and clears the busy
    /// flag.
    /// </summary>
    public void AbortResumeOnline()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::AbortResumeOnline ");
        }

        CleanPrivateListener();
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEvent);
        List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
        ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
        m_NbReceiveGameUpdate = MAX_RECEIVE_GAME_UPDATE;
        m_GameIDNeedUpdate = -1;
        m_WaitServerAnswer = false;
        // The no-connection popup is shown only when no generic popup is already open, so repeated
        // aborts don't stack popups.
        if (ScreenManager.Instance.GetScreen(EScreen.GenericPopup) == null)
        {
            GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (resultCallback) => {});
        }
        IsLoadingGame = false;
    }

    /// <summary>
    /// Writes the local game state to the current save file. Nothing is written for online games,
    /// when GameInfo is null, or when a cheat round was loaded; an empty filename only logs a
    /// warning.
    /// </summary>
    public void SaveLocalGame(bool aResetSaveGamePath = true)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::SaveLocalGame ");
        }

        if (Cheat_LoadRound <= -1)
        {
            if (GameInfo != null && !GameInfo.IsOnline)
            {
                string aSaveMessage = GameInfo.CarcGameState.GetSaveGameData();
                string aSaveGameFilename = MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame;
                if (!string.IsNullOrEmpty(aSaveGameFilename))
                {
                    // aResetSaveGamePath is passed through unchanged to
                    // IglooSaveGameManager.SaveGame.
                    MonoSingleton<IglooSaveGameManager>.Instance.SaveGame(aSaveGameFilename, aSaveMessage, aResetSaveGamePath);
                }
                else
                {
                    Debug.LogWarning("GameManager :: SaveLocalGame WARNING : Invalid filename, game cannot be saved!");
                }
            }
        }
        else
        {
            Debug.Log("GameManager :: SaveLocalGame no save current game, load with cheat");
        }
    }

    /// <summary>
    /// Accepts an invitation to a private online game. The join success and denial listeners are
    /// registered first. A running local game is saved and then torn down before the game data is
    /// requested.
    /// </summary>
    public void AccepteInvitePrivateGame(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " GameManager :: ResumeOnlineGame : aGameId = " + aGameId);
        }

        // Both listeners stay registered until one of the join handlers or CleanPrivateListener
        // removes them.
        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedPrivateSucess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, OnPlayerJoinedPrivateFailed);

        List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
        ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);

        IsLoadingGame = true;
        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        // Leaves the current online lobby or game, whether or not a game scene is loaded.
        if (GameInfo.IsOnline)
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
        }

        if (Game != null)
        {
            // A running local game is saved before teardown, and its save filename is then cleared
            // so later saves don't write to that file.
            if (!GameInfo.IsOnline)
            {
                SaveLocalGame();
                MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame = null;
            }

            StopAllCoroutines();
            StartCoroutine(DoQuitGameBeforeAcceptePrivateGame(aGameId));
        }
        else
        {
            RequestOnlineGameDataAcceptePrivateGame(aGameId);
        }
    }

    IEnumerator DoQuitGameBeforeAcceptePrivateGame(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE GameManager::DoQuitGameBeforeAcceptePrivateGame:" + aGameId);
        }

        yield return StartCoroutine(QuitGameCoroutine(EScreen.None));

        // The same two-second pause as the online resume path, placed between the teardown and the
        // data request.
        yield return new WaitForSeconds(2.0f);

        RequestOnlineGameDataAcceptePrivateGame(aGameId);
    }

    /// <summary>
    /// Follows the request pattern of Wait_RequestOnlineGameData without the one-second delay, and
    /// registers a separate reply handler.
    /// </summary>
    void RequestOnlineGameDataAcceptePrivateGame(long aGameId)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE GameManager::RequestOnlineGameDataAcceptePrivateGame:" + aGameId);
        }

        m_WaitServerAnswer = true;
        m_GameIDNeedUpdate = aGameId;
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEventForPrivateGame);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetUpdatedGameData(aGameId);
    }

    /// <summary>
    /// Handles user game list replies for an accepted invite. It shares m_GameIDNeedUpdate and the
    /// miss count with the resume handler and follows the same rule: with a count of 2, the third
    /// reply without the game returns the user to the main menu. A game that can still be played
    /// has its players rebuilt locally, then the invitation is accepted on the server.
    /// </summary>
    void OnReceiveAUserGameEventForPrivateGame()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " VELSAVIKManager::OnReceiveAUserGameEventForPrivate status:" + m_GameIDNeedUpdate);
        }

        com.zenmerix.async.StatusReport aGameStatus = null;
        // Cleared before the search, while the resume handler clears it after the search.
        m_WaitServerAnswer = false;

        // Searches the full user game list rather than only the ongoing games.
        for (int i = 0; i < MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentUserAllGameList.Count; i++)
        {
            //I find the game that I want
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentUserAllGameList[i].game_id == m_GameIDNeedUpdate)
            {
                aGameStatus = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentUserAllGameList[i];
                break;
            }
        }

        if (aGameStatus == null && m_NbReceiveGameUpdate <= 0)
        {
            if (ApplicationManager.useDebugLog)
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent back to main menu, not receive update from: " + m_NbReceiveGameUpdate);
                }
            }

            List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
            ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
            IsLoadingGame = false;
        }

        // Misses remain: use one and keep this listener for the next reply.
        if (aGameStatus == null && m_NbReceiveGameUpdate > 0)
        {
            if (ApplicationManager.useDebugLog)
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " SAM_RESUME GameManager::OnReceiveAUserGameEvent wait next update from: " + m_NbReceiveGameUpdate);
                }
            }

            m_NbReceiveGameUpdate--;
            return;
        }

        // The wait is over; the shared miss count and pending id go back to idle.
        m_NbReceiveGameUpdate = MAX_RECEIVE_GAME_UPDATE;

        m_GameIDNeedUpdate = -1;

        // The listener is removed once the wait ends. A missing game stops here, because the main
        // menu was already shown above.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEventForPrivateGame);
        if (aGameStatus == null)
        {
            return;
        }

        // A game that is over, aborted or not started can't be joined, so the user returns to the
        // main menu.
        if (aGameStatus.status == com.zenmerix.async.GameStatus.OVER ||
           aGameStatus.status == com.zenmerix.async.GameStatus.ABORTED ||
                aGameStatus.status == com.zenmerix.async.GameStatus.NOT_STARTED)
        {
            Debug.LogWarning("VELSAVIKManager :: OnReceiveAUserGameEventForPrivate WARNING! Cannot load this game because the current status is: " + aGameStatus.status.ToString());
            List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
            ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
        }
        else
        {
            // GameInfo is reset and flagged online before the players are added to it.
            GameInfo.Reset("GameManager");
            GameInfo.IsOnline = true;

            // Each server player becomes a CarcPlayer and is added to GameInfo in the order of the
            // server's player list.
            for (int i = 0; i < aGameStatus.players.Count; i++)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + " DEBUG AGENT ResumeListGame::OnReceiveAUserGameEvent add players" + aGameStatus.players[i].name);
                }
                CarcPlayer aPlayer = new CarcPlayer(aGameStatus.players[i]);

                bool anAbandon = false;
                // A player counts as having abandoned when any clock entry with their id shows no
                // time left, for example a remaining value of 0 or less.
                for (int j = 0; j < aGameStatus.clock.Count; j++)
                {
                    if (aGameStatus.clock[j].player_id == aGameStatus.players[i].id && aGameStatus.clock[j].clock.remaining <= 0)
                    {
                        anAbandon = true;
                        break;
                    }
                }

                if (aGameStatus != null)
                {

                    // Players who forfeited, left or ran out of time are controlled by a
                    // medium-level AI. The local player, matched by id with GetMyPlayer, always
                    // keeps a human agent.
                    if ((aGameStatus.forfeiters.Contains(aGameStatus.players[i].id) ||
                        aGameStatus.left_players.Contains(aGameStatus.players[i].id) || anAbandon) &&
                        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer().id != aGameStatus.players[i].id)
                    {
                        aPlayer.Agent = new AIAgent(EAILevel.Medium);
                    }
                    else
                    {
                        aPlayer.Agent = new HumanAgent();
                    }
                }
                else
                {
                    aPlayer.Agent = new HumanAgent();
                }

                MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(aPlayer, -1);
            }
            // The server is told to switch to this game before the invitation is accepted.
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.SwitchedToGameRequest(aGameStatus.game_id);

            MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.AcceptInvitation(aGameStatus.game_id);

            // The busy flag is cleared here. The private lobby screen opens when
            // OnPlayerJoinedLobby reaches OnPlayerJoinedPrivateSucess.
            IsLoadingGame = false;
        }
    }


    /// <summary>
    /// Join confirmed. Both join listeners are removed so a later lobby event isn't handled here,
    /// GameInfo is marked private, and the private lobby screen opens with the friend list.
    /// </summary>
    private void OnPlayerJoinedPrivateSucess(com.zenmerix.Player aPlayer)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " ONLINE GameManager::PlayerJoinSuccess InGame Scene:" + (MonoSingleton<GameManager>.Instance.Game != null).ToString());
        }

        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedPrivateSucess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, OnPlayerJoinedPrivateFailed);
        MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate = true;

        List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
        ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MyLobbyScreen_Private, EScreen.MainMenuScreen);

        // The invite for the current game is removed from the list of displayed invite popups, if
        // game details exist.
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveInviteGameFromListDisplayedPopup(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
        }
    }

    /// <summary>
    /// Join denied. The listeners are cleaned up the same way and the user returns to the main
    /// menu; aCause is only logged.
    /// </summary>
    void OnPlayerJoinedPrivateFailed(com.zenmerix.async.LobbyJoinDeniedRequest.JoinError aCause)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.LogError(Time.frameCount + " ONLINE GameManager::OnPlayerJoinedPrivateFailed:" + aCause);
        }

        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedPrivateSucess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, OnPlayerJoinedPrivateFailed);

        List<EScreen> aScreenToKillArray = new List<EScreen>() { EScreen.GenericPopup };
        ScreenManager.Instance.RemoveAllScreen(aScreenToKillArray);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveInviteGameFromListDisplayedPopup(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
        }
    }

    /// <summary>
    /// Removes the three private-invite listeners. AbortResumeOnline calls it so a cancelled join
    /// leaves no handler registered.
    /// </summary>
    public void CleanPrivateListener()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(UnityEngine.Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::CleanPrivateListener ");
        }

        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedPrivateSucess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, OnPlayerJoinedPrivateFailed);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEventForPrivateGame);
    }
    /// <summary>
    /// Public entry for leaving the current game. StopAllCoroutines first cancels any load or wait
    /// running on this component, then the teardown runs toward aScreenToLoad, which defaults to
    /// the main menu.
    /// </summary>
    public void QuitGame(EScreen aScreenToLoad = EScreen.MainMenuScreen)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + " GameManager::QuitGame to " + aScreenToLoad);
        }

        StopAllCoroutines();
        StartCoroutine(QuitGameCoroutine(aScreenToLoad));
    }

    /// <summary>
    /// Tears the game down in a fixed order: loading screen, game pools, the game's own quit
    /// routine, an optional GameInfo reset, the menu scene, the target screens, and finally removal
    /// of the loading screen. With EScreen.None no target screens are attached, so the caller can
    /// load something else next.
    /// </summary>
    IEnumerator QuitGameCoroutine(EScreen aScreenToLoad)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::QuitGameCoroutine ");
        }

        // A newly attached loading screen is given one second before the teardown starts.
        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.LoadingScreen))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen);

            yield return new WaitForSeconds(1);
        }

        if (PoolCreatorGame != null)
        {
            PoolCreatorGame.ClearPools();
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogError("GameManager::QuitGameCoroutine PoolCreatorGame == null");
            }
        }

        if (Game != null)
        {
            // Waits for the game's own quit enumerator to finish before the scene changes.
            yield return Game.QuitGame();
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogError("GameManager::QuitGameCoroutine Game == null");
            }
            yield return new WaitForSeconds(1);
        }

        // GameInfo is reset only when returning to the main menu; any other target leaves it
        // untouched.
        if (aScreenToLoad == EScreen.MainMenuScreen)
        {
            if (GameInfo != null)
            {
                GameInfo.Reset("GameManager");
            }
            else
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.LogError("GameManager::QuitGameCoroutine GameInfo == null");
                }
            }
        }

        // Waits for the menu scene to finish loading before screens are attached to it.
        yield return StartCoroutine(MonoSingleton<GameSceneManager>.Instance.ChangeSceneWithoutTransitionAsync(EScene.MenuScene));

        if (aScreenToLoad != EScreen.None)
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
            // The rules screen is the only target that receives a RuleScreenInfos argument.
            MonoSingleton<ScreenManager>.Instance.AttachScreen(aScreenToLoad, EScreen.None, aScreenToLoad == EScreen.RulesScreen ? new RuleScreenInfos() : null);
        }

        // The loading screen is removed last, once the menu scene and screens are in place.
        if (MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.LoadingScreen))
        {
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.LoadingScreen);
        }
    }

    /// <summary>
    /// Returns the load flag and all online wait state to idle.
    /// </summary>
    public void OnMainMemnu()
    {
        IsLoadingGame = false;
        m_WaitServerAnswer = false;
        m_GameIDNeedUpdate = -1;
        m_NbReceiveGameUpdate = MAX_RECEIVE_GAME_UPDATE;
    }

    /// <summary>
    /// Recovers from a server error during a match. Online, one popup is shown at a time: if a
    /// connected player and a game id above 0 remain, OK reloads that same game; otherwise OK quits
    /// to the main menu. A local match is stopped and saved before its popup, and OK quits. With no
    /// match running, only the main menu is restored.
    /// </summary>
    public void ProcessErrorDuringMatch()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ProcessErrorDuringMatch");
        }

        if (Game != null)
        {
            if (GameInfo.IsOnline)
            {
                if (!m_ErrorReloadPopupDisplayed)
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ProcessErrorDuringMatch display error popup");
                    }

                    m_ErrorReloadPopupDisplayed = true;

                    // A reload needs a connected player, current game details and a game id above
                    // 0; without them the popup can only return to the main menu.
                    if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id > 0)
                    {
                        GenericPopup.Show("CARC_ERROR_GENERIC_RELOAD", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result) =>
                            {
                                if (ApplicationManager.useDebugLog)
                                {
                                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ProcessErrorDuringMatch error popup clicked (connection not lost)");
                                }

                                if(Game != null)
                                {
                                    MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.quit);
                                }

                                // ResumeOnlineGame still finds Game set, so it tears the match
                                // down before requesting that game's data again.
                                ResumeOnlineGame(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
                                m_ErrorReloadPopupDisplayed = false;
                            });
                    }
                    else
                    {
                        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result) =>
                            {
                                if (ApplicationManager.useDebugLog)
                                {
                                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ProcessErrorDuringMatch error popup clicked (lost connection)");
                                }

                                if (Game != null)
                                {
                                    MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.quit);
                                }

                                MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
                                QuitGame();
                                m_ErrorReloadPopupDisplayed = false;
                            });
                    }
                }
            }
            else
            {
                if (Game != null)
                {
                    MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.quit);
                }

                // The local game is saved before the popup appears, so its progress is kept when
                // OK quits.
                SaveLocalGame();
                GenericPopup.Show("CARC_ERROR_DISCONNECT_RETURN_TO_MAIN", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, result =>
                {
                    // A tutorial is told to quit through TutorialManager before the lobby and
                    // scene are left.
                    if (GameInfo.IsTutorial())
                    {
                        TutorialManager.Instance.Quit();
                    }
                    MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
                    QuitGame();
                });
            }
        }
        else
        {
            // With no match running, the screens are cleared and the friend list and main menu are
            // attached again.
            MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.GenericPopup });
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen, EScreen.None, false);
        }
    }

    /// <summary>
    /// Runs every frame. It advances the online clocks while connected, and aborts a pending online
    /// load once the connection or the connected player is lost.
    /// </summary>
    private void Update()
    {
        if (GameInfo != null
            && GameInfo.IsOnline
            && MonoSingleton<ConnectionManager>.Instance.Connected
            && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            // The timer and the clocks advance only while online, connected and signed in; they
            // stop whenever any of these fails.
            m_CarcaTimer.Update();
            GameInfo.DecreaseClock();
        }

        // Checked every frame, but AbortResumeOnline resets m_WaitServerAnswer, m_GameIDNeedUpdate
        // and IsLoadingGame, so it fires once per pending request.
        if (IsLoadingGame && (m_WaitServerAnswer || m_GameIDNeedUpdate >= 0) && 
            (!MonoSingleton<ConnectionManager>.Instance.Connected || MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null))
        {
            AbortResumeOnline();
        }
    }

    /// <summary>
    /// Public entry for starting the game scene from the current GameInfo; ignored while another
    /// load is running.
    /// </summary>
    public void LoadGame()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "  GameManager::LoadGame ");
        }

        if (IsLoadingGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("GameManager::LoadGame already loading game");
            }
            return;
        }

        Internal_LoadGame();
    }

    /// <summary>
    /// Sets the busy flag, leaves the main lobby, makes sure a loading screen is shown and switches
    /// to the game scene. Wait_StartGame then clears the flag once the game has started.
    /// </summary>
    private void Internal_LoadGame()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::Internal_LoadGame ");
        }

        IsLoadingGame = true;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ExitMainLobby(false);

        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        MonoSingleton<GameSceneManager>.Instance.ChangeSceneWithoutTransition(EScene.GameScene);
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.LoadingScreen, EScreen.GenericPopup });

        // The flag stays set until this coroutine sees the game start; StopAllCoroutines in
        // QuitGame or a new resume cancels it.
        StartCoroutine(Wait_StartGame());
    }

    /// <summary>
    /// Polls once per frame, first until SetGameInstance has set Game and then until Game reports
    /// GameStarted. Only then is the game unpaused and IsLoadingGame cleared.
    /// </summary>
    private IEnumerator Wait_StartGame()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::Wait_StartGame ");
        }

        yield return null;
        while (Game == null)
        {
            yield return null;
        }

        while (!Game.GameStarted)
        {
            yield return null;
        }

        // Unpausing here also dispatches OnGamePaused with false to every listener.
        UnPauseGame();

        IsLoadingGame = false;

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::Wait_StartGame Loading end");
        }
    }

    /// <summary>
    /// Same guard as LoadGame, leading to the tutorial scene.
    /// </summary>
    public void LoadTuto()
    {
        if (IsLoadingGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("GameManager::LoadTuto already loading game");
            }
            return;
        }

        Internal_LoadTuto();
    }

    /// <summary>
    /// Same guard as LoadGame, leading to the LHTutoScene.
    /// </summary>
    public void LoadLHTuto()
    {
        if (IsLoadingGame)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("GameManager::LoadLHTuto already loading game");
            }
            return;
        }

        Internal_LoadLHTuto();
    }

    /// <summary>
    /// Unlike Internal_LoadGame, this unpauses and clears the flag right after the scene change is
    /// requested, without waiting for a game instance.
    /// </summary>
    private void Internal_LoadTuto()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::Internal_LoadTuto ");
        }

        IsLoadingGame = true;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ExitMainLobby(false);

        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        MonoSingleton<GameSceneManager>.Instance.ChangeSceneWithoutTransition(EScene.TutoScene);
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.LoadingScreen, EScreen.GenericPopup });

        UnPauseGame();
        IsLoadingGame = false;
    }

    /// <summary>
    /// Same steps as Internal_LoadTuto, with LHTutoScene as the target.
    /// </summary>
    private void Internal_LoadLHTuto()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::Internal_LoadLHTuto ");
        }

        IsLoadingGame = true;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.ExitMainLobby(false);

        allalor.screenmanager.BaseScreen anInstance = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.LoadingScreen);
        if (anInstance == null)
        {
            anInstance = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
        }

        MonoSingleton<GameSceneManager>.Instance.ChangeSceneWithoutTransition(EScene.LHTutoScene);
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.LoadingScreen, EScreen.GenericPopup });

        UnPauseGame();
        IsLoadingGame = false;
    }

    /// <summary>
    /// Replaces the stored save entry with a default struct.
    /// </summary>
    public void ResetLocalGameInfo()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ResetLocalGameInfo ");
        }

        CurrentLocalGameInfo = new SaveGameDataManager.SaveGameStruct();
    }

    /// <summary>
    /// Runs the online version check first. The invite is handled in ValidateInvitation once the
    /// check calls back.
    /// </summary>
    private void OnReceiveGameInvite(com.zenmerix.IGameDetails aGameDetails, com.zenmerix.Player aInvitedBy)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("GameManager::OnReceiveGameInvite by:" + aInvitedBy.name);
        }
        OnlineVersionChecker.HasLatestVersion((success, result) =>
        {
            ValidateInvitation(success, result, aGameDetails, aInvitedBy);
        });
    }

    /// <summary>
    /// Declines the invite and shows the update popup only when the version check succeeded and
    /// reported an older version; a failed check lets the invite through. Otherwise the invite is
    /// declined while a private game is waiting to start, or shown unless a popup for the same game
    /// id is already open.
    /// </summary>
    void ValidateInvitation(bool versionCheckSuccessful, bool hasLatestVersion, com.zenmerix.IGameDetails aGameDetails, com.zenmerix.Player aInvitedBy)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("GameManager::ValidateInvitation by:" + aInvitedBy.name);
        }

        if (versionCheckSuccessful && !hasLatestVersion)
        {
            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogDeep)
            {
                Debug.Log("GameManager::ValidateInvitation versionCheckSuccessful:" + versionCheckSuccessful + " hasLatestVersion:" + hasLatestVersion);
            }
            ShowNeedToUpdatePopup();
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.DeclineGameInvite(aGameDetails.game_id);
        }
        else
        {
            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogDeep)
            {
                Debug.Log("GameManager::ValidateInvitation display Invite");
            }

            bool pPopupAlreadyDisplayedForGame = false;
            if (MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.InvitePopup))
            {
                List<allalor.screenmanager.BaseScreen> aPendingInvitationPopup = MonoSingleton<ScreenManager>.Instance.GetScreens(EScreen.InvitePopup);

                if (aPendingInvitationPopup.Count > 0)
                {
                    for (int i = 0; i < aPendingInvitationPopup.Count; ++i)
                    {
                        // Duplicate check by game id across every open invite popup.
                        if (((UnityEngine.Component)aPendingInvitationPopup[i]).GetComponent<InvitationPopup>().GameId == aGameDetails.game_id)
                        {

                            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogDeep)
                            {
                                Debug.Log("GameManager::ValidateInvitation display Invite for:" + aGameDetails.game_id + " already displayed");
                            }
                            pPopupAlreadyDisplayedForGame = true;
                            break;
                        }
                    }
                }
            }
            // While a private game is waiting to start, new invites are declined even if no popup
            // is open for them.
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsWaitingForStartPrivateGame)
            {
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.DeclineGameInvite(aGameDetails.game_id);
            }
            else if (!pPopupAlreadyDisplayedForGame)
            {
                var aPopup = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.InvitePopup) as InvitationPopup;
                aPopup.SetGameDetails(aGameDetails.configuration, aInvitedBy.name, aGameDetails.game_id, aGameDetails.players.Count);
            }
        }
    }

    /// <summary>
    /// Closes every open invite popup.
    /// </summary>
    public void CancelAllPendingInvitePopup()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::CancelAllPendingInvitePopup ");
        }

        List<BaseScreen> anAllScreenFriendInvitationOpenPopup = ScreenManager.Instance.GetScreens(EScreen.InvitePopup);
        for (int i = 0; i < anAllScreenFriendInvitationOpenPopup.Count; i++)
        {
            anAllScreenFriendInvitationOpenPopup[i].Close();
        }
    }

    /// <summary>
    /// Returns the first configured entry for the expansion, or null when the array is empty or
    /// nothing matches.
    /// </summary>
    public ExpansionData GetExpansionData(EGameVersion aExpansion)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::GetExpansionData " + aExpansion);
        }

        for (int i = 0; i < m_ExpansionData.Length; i++)
        {
            ExpansionData aData = m_ExpansionData[i];

            if (aData.m_Expansion != aExpansion)
            {
                continue;
            }

            return aData;
        }

        return null;
    }

    /// <summary>
    /// Sets Game, which Wait_StartGame polls for, and fills the game pool that QuitGameCoroutine
    /// clears.
    /// </summary>
    public void SetGameInstance(GameInstance aGameInstance)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::SetGameInstance ");
        }

        Game = aGameInstance;
        
        PoolCreatorGame.InitPool();
    }

    #region NETWORK

    /// <summary>
    /// A started online game is quit to the main menu, the stored game details are cleared, and the
    /// no-connection popup is shown.
    /// </summary>
    private void OnCantReconnectToServerEvent()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            Debug.Log("GameManager::OnCantReconnectToServerEvent");
        }

        if (GameInfo.IsOnline && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsGameStarted)
        {
            QuitGame();
            // Reads the online flag through NordadexManager's GameInfo, which Init set to the same
            // object.
            if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
            {
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails = null;
            }
            GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
        }
    }

    #endregion

    /// <summary>
    /// Sets the flag and broadcasts OnGamePaused with true; UnPauseGame does the same with false.
    /// </summary>
    public void PauseGame()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            Debug.Log("GameManager::PauseGame");
        }

        m_GamePaused = true;
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnGamePaused, new object[] { true });
    }

    public void UnPauseGame()
    {
        if (UnityEngine.Debug.isDebugBuild || MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
        {
            Debug.Log("GameManager::UnPauseGame");
        }

        m_GamePaused = false;
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnGamePaused, new object[] { false });
    }


    /// <summary>
    /// Records the purchase and saves the store data at once, then broadcasts
    /// OnBuyNewContentSucess. When aDisplayContent is true the broadcast waits until the popup is
    /// closed; otherwise it is sent immediately.
    /// </summary>
    public void BuyNewContentSucess(EGameVersion aNewContent, bool aDisplayContent)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("<color=grey>GameManager::BuyNewContentSucess: " + aNewContent + "Display unlock: " + aDisplayContent + "</color>");

        IAPStoreData aStoreData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;

        aStoreData.BuyItem(aNewContent);

        MonoSingleton<IglooSaveGameManager>.Instance.SaveIAPStore();

        if (aDisplayContent)
        {
            MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedFirstParty = true;

            string storeItemTitle = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(aNewContent).TitleKey;

            string localizedItemTitleKey = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, storeItemTitle);

            // The localized item title is the single format argument passed to the localized
            // message template.
            string localizedPopupMessage = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_SHOP_POPUP_EXPANSION_PURCHASED_MESSAGE"), localizedItemTitleKey);
            
            GenericPopup.Show(localizedPopupMessage, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, (result) =>
            {
                if (ApplicationManager.useDebugLog)
                    Debug.Log("ShopScreen::OnBuyNewContentSucess hide sucess popup");

                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBuyNewContentSucess, aNewContent);
            });
        }
        else
        {
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBuyNewContentSucess, aNewContent);
        }
    }

    /// <summary>
    /// Store data is left unchanged on failure. The popup text is the localized item title followed
    /// directly by the error text, and the failure event is sent the same way as on success.
    /// </summary>
    public void BuyNewContentFail(EGameVersion aNewContent, bool aDisplayContent)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnBuyNewContentFail");

        if (aDisplayContent)
        {
            MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedFirstParty = false;

            string storeItemTitle = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, MonoSingleton<CarcaStoreDataManager>.Instance.GetItemMobile(aNewContent).TitleKey);
            string downloadErrorExplanation = LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_MAIN_MENU_POPUP_CANNOT_DOWNLOAD_DLC");
            string localizedPopupMessage = storeItemTitle + downloadErrorExplanation;

            GenericPopup.Show(localizedPopupMessage, ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result) =>
            {
                if (ApplicationManager.useDebugLog)
                    Debug.Log("ShopScreen::OnBuyNewContentFail hide error popup");

                MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBuyNewContentFail, aNewContent);
            });
        }
        else
        {
            MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBuyNewContentFail, aNewContent);
        }
    }

    /// <summary>
    /// The enum member's name is used as the localization key; closing the popup does nothing else.
    /// </summary>
    public void ShowNeedToUpdatePopup()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::ShowNeedToUpdatePopup ");
        }

        GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_ONLINE_UPDATE_VERSION.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, result =>
        {
        });
    }

    /// <summary>
    /// Builds the tag used in log lines. An online game with id 42 gives " GameID:42 " and a local
    /// game gives " GameID:Local ". Each missing link in the chain is named in the tag instead of
    /// being dereferenced.
    /// </summary>
    public string GetGameID()
    {
            string lAdd = " GameID:";
            if (MonoSingleton<GameManager>.Instance != null)
            {
                if (MonoSingleton<GameManager>.Instance.GameInfo != null)
                {
                    if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
                    {
                        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence != null)
                        {
                            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
                            {
                                lAdd += MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id;
                            }
                            else
                            {
                                lAdd += "CurrentGameDetails == null";
                            }
                        }
                        else
                        {
                            lAdd += "Persistence == null";
                        }
                    }
                    else
                    {
                        lAdd += "Local";
                    }
                }
                else
                {
                    lAdd += "GameInfo == null";
                }
            }
            else
            {
                lAdd += "GameManager == null";
            }
            return lAdd + " ";
    }

    /// <summary>
    /// Aborts only an online resume that is still waiting for data and hasn't created a game; a
    /// running match is left alone here.
    /// </summary>
    private void OnDisconnectedFromServerEvent()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnDisconnectedFromServerEvent ");
        }

        if (IsLoadingOnlineGame && Game == null && (m_WaitServerAnswer || m_GameIDNeedUpdate >= 0))
        {
            AbortResumeOnline();
        }
    }

    /// <summary>
    /// Same abort rule as OnDisconnectedFromServerEvent; Init registers it for the can't-reconnect
    /// event.
    /// </summary>
    private void OnReconnectedToServerError()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnReconnectedToServerError ");
        }

        if (IsLoadingOnlineGame && Game == null && (m_WaitServerAnswer || m_GameIDNeedUpdate >= 0))
        {
            AbortResumeOnline();
        }
    }

    /// <summary>
    /// Only a game server connection failure is treated as a reconnect error; any other error is
    /// logged and ignored.
    /// </summary>
    private void OnReconnectedToServerNordadexError(EErrorNordadex aError)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnReconnectedToServerNordadexError ");
        }

        if (aError == EErrorNordadex.GameServer_ConnectionFailed)
        {
            OnReconnectedToServerError();
        }
    }

    /// <summary>
    /// With no game running, a connected user sends SwitchedToGameRequest without a game id.
    /// </summary>
    private void OnUserIsConnected()
    {
        if (Game == null)
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.SwitchedToGameRequest();
        }
    }

    /// <summary>
    /// Ignores any other error code. An unknown game while a match runs clears the popups, leaves
    /// the lobby or game, and quits to the main menu.
    /// </summary>
    void OnUnknowGame(com.zenmerix.async.ErrorRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnUnknowGame "+aRequest.code);
        }

        if (aRequest.code != com.zenmerix.async.ErrorCode.UNKNOWN_GAME)
        {
            return;
        }

        if (Game != null)
        {
            MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.GenericPopup, EScreen.GenericInfoPopup });
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            QuitGame();
        }
    }

    /// <summary>
    /// Not-your-turn errors go to ProcessErrorDuringMatch, which may reload the match.
    /// </summary>
    void OnNotYourTurn(com.zenmerix.async.ErrorRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnNotYourTurn " + aRequest.code);
        }

        if (aRequest.code != com.zenmerix.async.ErrorCode.NOT_YOUR_TURN)
        {
            return;
        }

        ProcessErrorDuringMatch();
    }

    /// <summary>
    /// Wrong-state errors are handled the same way as not-your-turn errors.
    /// </summary>
    void OnWrongState(com.zenmerix.async.ErrorRequest aRequest)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnWrongState " + aRequest.code);
        }

        if (aRequest.code != com.zenmerix.async.ErrorCode.WRONG_STATE)
        {
            return;
        }

        ProcessErrorDuringMatch();
    }


    /// <summary>
    /// aGameID is only logged. Whenever a game is running, the popups are cleared, the lobby or
    /// game is left and the user returns to the main menu.
    /// </summary>
    void OnGameAbortedEvent(long aGameID)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameManager::OnGameAbortedEvent "+aGameID);
        }

        if (Game != null)
        {
            MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.GenericPopup, EScreen.GenericInfoPopup });
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            QuitGame();
        }
    }
}
