/*
 * Runs one match in Unity, from setup through play to the end screens and teardown. Start launches
 * InitializeGame, which attaches a loading screen, builds GameFlow, ScoreSystem and the two AI
 * board holders, loads tiles for each enabled game version, initializes the HUD and then shows the
 * first tile; that tile's callback starts the game state. While the match is started, Update ticks
 * GameFlow. Online, Update also refreshes the player clock every five seconds, or asks for a
 * reload after a long loss of connection. Closed regions are queued as (meeple, region) pairs and
 * animated one at a time. The end of the game chains result, victory or tie, achievement and
 * scoreboard screens through callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Eppy;
using NodeEditorFramework;
using com.zenmerix.async;

using allalor.carcassonne.input;


using LorvaTor.TutorialModule;

using allalor.screenmanager;

/// <summary>
/// Setup is split into virtual hooks (CreateAllBaseComponents, LoadGameComponentsCoroutine,
/// OnSetupCompleted, OnDestroy), so a derived class can change any of them while keeping the
/// sequence that InitializeGame runs.
/// </summary>
public class GameInstance : MonoBehaviour
{
	//Game components
	public Board                	Board;
	public ScoreSystem            	ScoreSystem;
	public GameFlow					GameFlow;
	
	/// <summary>
	/// Start allocates each of these arrays with six slots, but nothing in this class fills the
	/// slots.
	/// </summary>
	public MaterialPropertyBlock[]  m_MeepleMaterialPropertyBlocks;
	public MaterialPropertyBlock[]  m_FlagMaterialPropertyBlocks;
	public MaterialPropertyBlock[]  m_RegionViewerSingleMaterialPropertyBlocks;
	/// <summary>
	/// Created with the object, so it exists before Start. Nothing in this class adds or removes
	/// entries.
	/// </summary>
	public Dictionary<string, MaterialPropertyBlock>  m_RegionViewerMultiMaterialPropertyBlocks = new Dictionary<string, MaterialPropertyBlock>();

	public AICanvas 				AICanvas;

	//Prefabs
	public AudioController			AmbientSoundControllerPrefab;

	//HUD
	[HideInInspector]
	public HUDScreen                HUD                     = null;

	/// <summary>
	/// Gates both GameFlow.Update and the online connection checks in Update. It becomes true only
	/// at the end of InitializeGame and false in QuitGame or after a long disconnection.
	/// </summary>
	private bool                    m_GameStarted           = false;
	private bool                    m_EndGameSequenceStarted= false;
	/// <summary>
	/// Hidden Board components used as targets for Board.CreateSoftCopy by GetBoardCopy and
	/// GetBoardGraphCopy. OnDestroy cleans them.
	/// </summary>
	protected Board					m_BoardCopy				= null;
	protected Board					m_BoardGraphCopy		= null;

	// Screen Manager
	private LoadingScreen           m_LoadingScreen         = null;
	private ResultScreen            m_ResultScreen          = null;
	public ScoreboardScreen        m_ScoreboardScreen     	= null;

	//MEEPLE
	public List<Eppy.Tuple<MeepleData, Region>> m_RegionToClose  = new List<Eppy.Tuple<MeepleData, Region>>();
	public bool                     m_IsLastPlayedFXHidden  = false;

	//AI
	public int                      m_NbRegionClose_Temps = 0;

	/// <summary>
	/// Countdown in seconds to the next online player-clock update. InitializeGame resets it to
	/// UPDATE_PLAYER_TIME.
	/// </summary>
	private float                   m_DelayUpdatePlayerClock;
	private const float             UPDATE_PLAYER_TIME = 5.0f;

	/// <summary>
	/// Set by Update after a long disconnection, or by OnReceiveGameList when the server's turn
	/// disagrees with the local one. The next Update consumes it, clears it and calls
	/// GameManager.ProcessErrorDuringMatch.
	/// </summary>
	private bool                    m_NeedToReloadGame = false;
	/// <summary>
	/// 65 seconds of continuous disconnection while online are tolerated before a reload is
	/// requested.
	/// </summary>
	private const float             WAIT_IN_ONLINE_GAME_BROKEN = 60f+5f;
	private float                   m_DelayOnlineGameBrokenBackToMenu = WAIT_IN_ONLINE_GAME_BROKEN;

	/// <summary>
	/// When false, debug logs, sounds and region-viewer refreshes are skipped. The checks in this
	/// file read GameManager.Instance.Game.IsMainThread rather than this field directly.
	/// </summary>
	public bool                     IsMainThread = true;

	public bool GameStarted
	{
		get
		{
			return m_GameStarted;
		}
	}

	//Loading Screen
	public bool m_HasLoadingScreen
	{
		get{ return m_LoadingScreen != null; }
	}

	public bool                     RegionViewerActive  { get; set; }
	/// <summary>
	/// Reports a different screen transition for online and local games. The arrays are allocated
	/// before the instance is registered with GameManager and setup starts. The game-list listener
	/// added here is removed in OnDestroy.
	/// </summary>
	void Start()
	{
		if( GameManager.Instance.GameInfo.IsOnline == true )
		{
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, AmplitudeScreen.InGame, AmplitudeScreen.not_applicable, AmplitudeNavAction.not_applicable );
		}
		else
		{
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, AmplitudeScreen.LoadingLocalGame, AmplitudeScreen.InGame, AmplitudeNavAction.not_applicable );
		}
		m_MeepleMaterialPropertyBlocks              = new MaterialPropertyBlock[6];
		m_FlagMaterialPropertyBlocks                = new MaterialPropertyBlock[6];
		m_RegionViewerSingleMaterialPropertyBlocks  = new MaterialPropertyBlock[6];

		GameManager.Instance.SetGameInstance(this);
		StartCoroutine(InitializeGame());
		if (InputManager.Instance != null)
		{
			InputManager.Instance.UnblockMultitouch();
		}
		GenericEventManager.Instance.AddListener( EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList );
	}

	/// <summary>
	/// Only root regions that are FieldRegion are touched. When the viewer is active, each field is
	/// switched off and then on, so every refresh reapplies it; when inactive, each field gets a
	/// single off call. Off the main thread the call does nothing unless aForceRefresh is true.
	/// </summary>
	public void RefreshRegionViewer(bool aForceRefresh = false)
	{
		if (GameManager.Instance.Game.IsMainThread == false && aForceRefresh == false)
		{
			return;
		}

		List<Region> tListRootRegions = GameManager.Instance.Game.Board.BoardState.GetAllRootRegions();
		for (int i = 0; i < tListRootRegions.Count; i++)
		{
			Region tRegion = tListRootRegions[i];
			// Roads, cities and other region kinds are skipped.
			if (tRegion is FieldRegion == false)
			{
				continue;
			}

			if (RegionViewerActive == true)
			{
				tRegion.ActivateRegionViewer(false, aForceRefresh);
			}

			tRegion.ActivateRegionViewer(RegionViewerActive, aForceRefresh);
		}
	}

	/// <summary>
	/// Every external manager is null-checked or tested for instantiation first, because this can
	/// run while the scene is being torn down. Pools and IntGuid are reset last, after the boards
	/// that may hold pooled objects have been cleaned.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (ScoreSystem != null)
		{
			ScoreSystem.Dispose();
		}

		if (m_RegionToClose != null)
		{
			m_RegionToClose.Clear();
		}

		m_ScoreboardScreen			= null;
		m_ResultScreen 				= null;
		m_LoadingScreen 			= null;

		if (m_BoardCopy != null)
		{
			m_BoardCopy.Clean( );
		}

		if (m_BoardGraphCopy != null)
		{
			m_BoardGraphCopy.Clean( );
		}

		if (DebugRegionManager.Instance != null)
		{
			DebugRegionManager.Instance.Reset();
		}

		if (TileManager.IsInstantiated == true)
		{
			TileManager.Instance.ResetTileManager();
		}

		if (InputManager.Instance != null)
		{
			InputManager.Instance.BlockMultitouch();
		}

		if( GenericEventManager.Instance != null )
		{
			GenericEventManager.Instance.RemoveListener( EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList );
		}

		FastPoolUtil.ClearAllPool();

		IntGuid.Reset();
	}

	/// <summary>
	/// The order matters: components are created first, then tiles and board are loaded, then the
	/// HUD is built from the players, and only then is the game marked started and the first tile
	/// shown. The loading screen stays up until one frame after that.
	/// </summary>
	public IEnumerator InitializeGame()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::InitializeGame");
		}

		m_LoadingScreen = ScreenManager.Instance.GetScreen(EScreen.LoadingScreen) as LoadingScreen;
		// An existing loading screen is reused; a new one is attached and given one frame before
		// heavy work begins.
		if (m_LoadingScreen == null)
		{
			m_LoadingScreen = ScreenManager.Instance.AttachScreen(EScreen.LoadingScreen) as LoadingScreen;
			yield return null;
		}

		CreateAllBaseComponents();

		yield return LoadGameComponentsCoroutine();

		HUD = ScreenManager.Instance.AttachScreen(EScreen.HUDScreen) as HUDScreen;
		// The HUD receives the players in slot-index order and must finish initializing before the
		// match is flagged as started.
		yield return HUD.Initialize(GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToList());

		GC.Collect();
		yield return null;

		///Sound Manager Launch First Sound
		if (SoundManager.IsInstantiated)
			SoundManager.Instance.PlaySound(ESFXs.GameBegins);

		if (SoundManager.IsInstantiated)
			SoundManager.Instance.PlayInGameMusic();
		GameObject.Instantiate( AmbientSoundControllerPrefab, transform );


		AmplitudeManager.Instance.MatchStart();
		AmplitudeManager.Instance.UpdateTimeSessionGamePlay( true );

		yield return null;

		// A scoreboard left over from a previous match is removed before play begins.
		if (ScreenManager.Instance.ScreenExist(EScreen.ScoreboardScreen) == true)
		{
			ScreenManager.Instance.RemoveScreen(EScreen.ScoreboardScreen);
		}

		m_DelayUpdatePlayerClock = UPDATE_PLAYER_TIME;
		// From here on, Update starts ticking GameFlow.
		m_GameStarted = true;

		RegionViewerActive = false;
		// Derived classes run their own setup here, before the first tile appears.
		OnSetupCompleted();

		// The match state starts only in OnFirstTileShowed, after the board finishes showing the
		// first tile, not at this call.
		Board.ShowFirstTile(OnFirstTileShowed);

		yield return null;
		// Removed one frame after ShowFirstTile is requested, so the first tile display begins
		// behind the loading screen.
		ScreenManager.Instance.RemoveScreen(m_LoadingScreen as BaseScreen);
		m_LoadingScreen = null;
	}

	protected virtual void OnSetupCompleted()
	{
	}

	/// <summary>
	/// Callback from Board.ShowFirstTile. It starts the game state and then notifies listeners
	/// through the global OnGameStarted event.
	/// </summary>
	private void OnFirstTileShowed()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::OnFirstTileShowed");
		}
		GameManager.Instance.GameInfo.CarcGameState.StartGame();
		GenericEventManager.Instance.Dispatch(EGlobalEvent.OnGameStarted);
	}

	/// <summary>
	/// Cancelling every tween first stops pending delayed calls, such as meeple abduction
	/// callbacks, from running against a board that is being cleaned. The board is cleaned and
	/// managers unloaded before the screens go, GameFlow is told to quit and dropped, and the
	/// started flag is cleared so Update stops ticking.
	/// </summary>
	public IEnumerator QuitGame(bool aRestartGame = false)
	{
		AmplitudeManager.Instance.UpdateTimeSessionGamePlay( false );

		//Clear all tweens to make sure there are no more delayed calls.
		LeanTween.cancelAll();

		if (Board != null)
		{
			Board.Clean();
		}
		else if (ApplicationManager.useDebugLog)
		{
			Debug.LogError("GameInstance::QuitGame Board == null");
		}

		UnloadAllManagers();
		ScreenManager.Instance.RemoveScreen(HUD);
		if (m_ResultScreen)
		{
			ScreenManager.Instance.RemoveScreen(m_ResultScreen);
			m_ResultScreen = null;
		}

		if (m_ScoreboardScreen)
		{
			ScreenManager.Instance.RemoveScreen(m_ScoreboardScreen);
			m_ScoreboardScreen = null;
		}
		
		if (GameFlow != null)
		{
			GameFlow.OnQuitGame();
			GameFlow = null;
		}
		else if (ApplicationManager.useDebugLog)
		{
			Debug.LogError("GameInstance::QuitGame GameFlow == null");
		}

		m_GameStarted = false;

		yield return UnloadAllInGameBundles(aRestartGame);
		yield return null;
	}

	protected void OnApplicationQuit()
	{
		AmplitudeManager.Instance.UpdateTimeSessionGamePlay( false );
	}

	public bool IsResultScreenShown()
	{
		return (m_ResultScreen != null);
	}

	public bool EndGameSequenceStarted
	{
		get
		{
			return m_EndGameSequenceStarted;
		}
	}

	/// <summary>
	/// Guarded by m_EndGameSequenceStarted, so only the first call starts the coroutine. The flag
	/// is never reset in this class.
	/// </summary>
	public void StartEndOfGameSequence()
	{
		if (m_EndGameSequenceStarted == true)
		{
			return;
		}

		m_EndGameSequenceStarted = true;
		StartCoroutine(EndOfGameSequence());
	}

	/// <summary>
	/// Blocks camera input and switches the HUD to its end state. A local game's save is deleted
	/// because the match is over. After a fixed wait, the result screen is attached; its completion
	/// callback leads to ShowVictoryOrTieScreen.
	/// </summary>
	private IEnumerator EndOfGameSequence()
	{
		ScreenManager.Instance.RemoveScreen(EScreen.TilePreviewScreen);

		GameManager.Instance.CamTarget.DisableUserInput();
		HUD.StartEndPanel();
		HUD.SetupHUDForEndOfGame();

		// delete the savegame if not online
		if (!GameManager.Instance.GameInfo.IsOnline)
		{
			string tMatchId = IglooSaveGameManager.Instance.CurrentSaveGame;
			if (!string.IsNullOrEmpty(tMatchId))
			{
				IglooSaveGameManager.Instance.DeleteSaveGame(tMatchId);
				IglooSaveGameManager.Instance.CurrentSaveGame = null;
			}
		}

		yield return new WaitForSeconds(3.5f);		// wait with camera on the board the time the endScreen slides
		HUD.HideAndDeactivateForEndGame();
		//Notify that we entered the ResultScreen
		m_ResultScreen = ScreenManager.Instance.AttachScreen(EScreen.ResultScreen) as ResultScreen;
		AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, AmplitudeScreen.InGame, EScreen.ResultScreen, AmplitudeNavAction.not_applicable );
		// ShowVictoryOrTieScreen is passed as the completion callback, so the rest of the
		// end-screen chain continues from there.
		StartCoroutine( m_ResultScreen.Initialize( ShowVictoryOrTieScreen ));
	}

	/// <summary>
	/// Jumps from the result screen straight to the achievement chain, bypassing the victory or tie
	/// screen. That also skips its MatchStop analytics call.
	/// </summary>
	public void SkipGameResult()
	{
		ScreenManager.Instance.RemoveScreen( EScreen.ResultScreen );
		AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, EScreen.ResultScreen, EScreen.AchievementUnlockedScreen, AmplitudeNavAction.skip, AmplitudeOtherAction.not_applicable );
		ShowAchievementUnlockedScreen();
	}

	/// <summary>
	/// Exactly one winner shows the victory screen; any other count, zero included, shows the tie
	/// screen. Analytics record a victory if any of the winners is the local player. Example: a
	/// two-way tie that includes the local player shows the tie screen and reports victory.
	/// Dismissing the winner screen moves on to achievements.
	/// </summary>
	private void ShowVictoryOrTieScreen()
	{
		ScreenManager.Instance.RemoveScreen( EScreen.ResultScreen  );
		List<CarcPlayer> tWinners = ScoreSystem.GetWinners();
		WinnerScreen tWinnerScreen = null;
		if(tWinners.Count == 1)
		{
			tWinnerScreen = ScreenManager.Instance.AttachScreen(EScreen.VictoryScreen) as WinnerScreen;
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, EScreen.ResultScreen, EScreen.VictoryScreen, AmplitudeNavAction.not_applicable );
		}
		else
		{
			tWinnerScreen = ScreenManager.Instance.AttachScreen(EScreen.TieScreen) as WinnerScreen;
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, EScreen.ResultScreen, EScreen.TieScreen, AmplitudeNavAction.not_applicable );
		}

		bool myPlayerIsWinner = false;
		for (int it = 0; it < tWinners.Count; ++it)
		{
			if (tWinners[it].IsMeReally())
			{
				myPlayerIsWinner = true;
			}
		}
		if (myPlayerIsWinner)
		{
			AmplitudeManager.Instance.MatchStop( AmplitudeEndGameReason.victory );
		}
		else
		{
			AmplitudeManager.Instance.MatchStop( AmplitudeEndGameReason.defeat );
		}

		tWinnerScreen.Initialize(tWinners);
		tWinnerScreen.ShowScreen( () => {
			ScreenManager.Instance.RemoveScreen( tWinnerScreen );
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, EScreen.ResultScreen, EScreen.AchievementUnlockedScreen, AmplitudeNavAction.not_applicable );
			ShowAchievementUnlockedScreen();
		});

	}


	/// <summary>
	/// Recursive chain: each dismissal removes the first new achievement and calls this method
	/// again. When none remain, it falls through to the scoreboard, so three new achievements give
	/// three screens and then the scoreboard.
	/// </summary>
	private void ShowAchievementUnlockedScreen()
	{
		if(AchievementManager.Instance.HasNewAchievement == false)
		{
			//No new achievement to show, next screen
			AmplitudeManager.Instance.ScreenDisplay( AmplitudeContext.game, EScreen.AchievementUnlockedScreen, EScreen.ScoreboardScreen, AmplitudeNavAction.skip, AmplitudeOtherAction.not_applicable );
			ShowScoreboardScreen();
			return;
		}

		ScreenManager.Instance.RemoveScreen(EScreen.ResultScreen);

		AchievementUnlockedScreen tUnlockScreen = null;

		tUnlockScreen = ScreenManager.Instance.AttachScreen(EScreen.AchievementUnlockedScreen) as AchievementUnlockedScreen;
		AchievementData tAchievement = AchievementManager.Instance.GetFirtsNewAchievement;
		AmplitudeManager.Instance.AchievementUnlock( tAchievement.m_Type );
		// The banner color is looked up in GameManager.m_PlayerColor using the profile's
		// favorite-color index.
		tUnlockScreen.Initialize(tAchievement.m_NameId, tAchievement.m_Icon, GameManager.Instance.m_PlayerColor[IglooSaveGameManager.Instance.DataProfile.m_FavoriteColor]);
			
		tUnlockScreen.ShowScreen( () => 
			{
				ScreenManager.Instance.RemoveScreen( tUnlockScreen );
				AchievementManager.Instance.RemoveFirtsNewAchievement();
				ShowAchievementUnlockedScreen();
			});
	}

	private void ShowScoreboardScreen()
	{
		AmplitudeManager.Instance.PlayerScore();
		m_ScoreboardScreen = ScreenManager.Instance.AttachScreen(EScreen.ScoreboardScreen) as ScoreboardScreen;
		// Players are sorted by descending total score from ScoreSystem before display, so the
		// leader comes first. Players with equal scores keep their slot order, because
		// OrderByDescending is a stable sort.
		m_ScoreboardScreen.Initialize(GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.OrderByDescending(p => ScoreSystem.GetPlayerTotalScore(((CarcPlayer)p))).Cast<CarcPlayer>().ToList(), ScoreSystem);
	}

	private IEnumerator UnloadAllInGameBundles(bool aRestartGame = false)
	{
		yield break;
	}

	/// <summary>
	/// GameFlow is created and initialized before managers are reset. The game state is then
	/// filled, first from local save data when offline and then from the binary state. ScoreSystem
	/// is built last, so it sees the final player list.
	/// </summary>
	protected virtual void CreateAllBaseComponents()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::CreateAllBaseComponents");
		}

		//Component Creation
         GameFlow = new GameFlow();
         GameFlow.Initialize();

        // Clears tile-manager state and input listeners left from a previous match before new data
        // is loaded.
        UnloadAllManagers();

        // Both AI board holders are recreated here on every setup.
        GameObject tGameObjectBoardCopy = new GameObject("BoardCopyAI");
        m_BoardCopy = tGameObjectBoardCopy.AddComponent<Board>();
        GameObject tGameObjectBoardGraphCopy = new GameObject("BoardGraphCopyAI");
		m_BoardGraphCopy = tGameObjectBoardGraphCopy.AddComponent<Board>();

		GameManager.Instance.GameInfo.SetIsTutorial(false);

		if (GameManager.Instance.GameInfo.IsOnline == false)
		{
			// Only a local game that has saved data is restored here; a new local game or an
			// online game skips this step.
			if (GameManager.Instance.CurrentLocalGameInfo.m_Data != null)
			{
				GameManager.Instance.GameInfo.FillGameStateFromData(GameManager.Instance.CurrentLocalGameInfo.m_Data.m_GameData);
			}
		}
	
		
		// update savegame after server state has been applied
		GameManager.Instance.GameInfo.CheckFillGameStateFromBinary();

		ScoreSystem = new ScoreSystem(GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToList());
	}

	/// <summary>
	/// Used both at setup and at quit. It assumes TileManager and InputManager instances exist,
	/// unlike OnDestroy, which checks them first.
	/// </summary>
	protected void UnloadAllManagers()
	{
		TileManager.Instance.ResetTileManager();
		InputManager.Instance.ClearAllListeners();
	}

	/// <summary>
	/// Recreates the holder if it was destroyed, then returns whatever Board.CreateSoftCopy builds
	/// into it. Callers get the copy, not the holder.
	/// </summary>
	public Board GetBoardCopy()
	{
		if( m_BoardCopy == null )
		{
			GameObject go = new GameObject("BoardCopyAI");
			m_BoardCopy = go.AddComponent<Board>();
		}
		return Board.CreateSoftCopy( m_BoardCopy );
	}

	public Board GetBoardGraphCopy()
	{
		if( m_BoardGraphCopy == null )
		{
			GameObject go = new GameObject("BoardGraphCopyAI");
			m_BoardGraphCopy = go.AddComponent<Board>();
		}
		
		return Board.CreateSoftCopy( m_BoardGraphCopy );
	}

	/// <summary>
	/// Walks indices 0 to 5, treats each as an EGameVersion and loads that version's tile instances
	/// when its flag is set. Example: if only flags 0 and 2 are set, two tile sets are loaded in
	/// that order. Tutorial tiles are added when a tutorial manager exists, and the board is
	/// initialized last, after every tile set is loaded.
	/// </summary>
	protected virtual IEnumerator LoadGameComponentsCoroutine()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::LoadGameComponentsCoroutine");
		}

		//Load Expansions GameObjects
		for (int i = 0; i < 6; ++i)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::LoadGameComponentsCoroutine Has " + (EGameVersion)i + " expansion?");
			}
			if (GameManager.Instance.GameInfo.GameVersions.HasFlag(i) == true)
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::LoadGameComponentsCoroutine Load " + (EGameVersion)i + " expansion");
				}
				yield return TileManager.Instance.LoadTileMapTilesInstances((EGameVersion)i);
			}
		}

		if (LHTutorialManager.Instance != null)
		{
			yield return TileManager.Instance.LoadTutorialSpecialTiles();
		}
		
		TileManager.Instance.SetTypeTileLeft(true);

		yield return Board.Initialize();
	}

	/// <summary>
	/// The reload request is handled at the top of the frame after it was raised, so the frame that
	/// raised it never acts on it.
	/// </summary>
	private void Update()
	{
		if (m_NeedToReloadGame)
		{
			m_NeedToReloadGame = false;
			GameManager.Instance.ProcessErrorDuringMatch();
		}

		if (m_GameStarted)
		{
			GameFlow.Update();
		}

		// Healthy online play resets the disconnection timer every frame. The clock decreases by
		// deltaTime until it drops below zero, then the player clock is pushed and the countdown
		// restarts at 5 seconds, so updates arrive roughly every 5 seconds.
		if (m_GameStarted == true && GameManager.Instance.GameInfo.IsOnline && ConnectionManager.Instance.Connected == true && NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
		{
			m_DelayOnlineGameBrokenBackToMenu = WAIT_IN_ONLINE_GAME_BROKEN;
			if (m_DelayUpdatePlayerClock < 0.0f)
			{
				NordadexManager.Instance.VelsavikManager.UpdatePlayerClock();
				m_DelayUpdatePlayerClock = UPDATE_PLAYER_TIME;
			}
			else
			{
				m_DelayUpdatePlayerClock -= Time.deltaTime;
			}
		}
		else if (m_GameStarted == true && GameManager.Instance.GameInfo.IsOnline && !m_NeedToReloadGame)
		{
			if (ConnectionManager.Instance.Connected == false || NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
			{
				if (m_DelayOnlineGameBrokenBackToMenu <= 0.0f)
				{
					m_NeedToReloadGame = true;
					m_DelayOnlineGameBrokenBackToMenu = WAIT_IN_ONLINE_GAME_BROKEN;
					m_GameStarted = false;
				}
				else
				{
					m_DelayOnlineGameBrokenBackToMenu -= Time.deltaTime;
				}
			}
			else
			{
				m_DelayOnlineGameBrokenBackToMenu = WAIT_IN_ONLINE_GAME_BROKEN;
			}
		}
	}

	
    /// <summary>
    /// Resets the queue in place, or recreates it if it was nulled.
    /// </summary>
    public void ClearRegionToAnimClose()
    {
    	if (ApplicationManager.useDebugLog == true && GameManager.Instance.Game.IsMainThread == true)
    	{
    		Debug.Log("DEBUG GameInstance::ClearRegionToAnimClose");
    	}

    	if (m_RegionToClose != null)
        {    
        	m_RegionToClose.Clear();
        }
        else
        { 
        	m_RegionToClose = new List<Eppy.Tuple<MeepleData, Region>>();
		}
    }

    /// <summary>
    /// Duplicate pairs are not filtered. Each added pair becomes one animation step in
    /// StartAnimPointsCloseRegion.
    /// </summary>
    public void AddRegionToAnimClose(MeepleData aMeeple, Region aRegion)
    {
    	if (ApplicationManager.useDebugLog == true && GameManager.Instance.Game.IsMainThread == true)
    	{
    		Debug.Log("DEBUG GameInstance::AddRegionToAnimClose");
    	}

    	if (m_RegionToClose == null)
    	{
    		ClearRegionToAnimClose();
    	}

    	m_RegionToClose.Add(new Eppy.Tuple<MeepleData, Region>(aMeeple, aRegion));
    }

	/// <summary>
	/// Frame-polled state machine: waitAnimFX blocks the loop until the current step's callback
	/// increments indexAnim. The shared closure over indexAnim makes steps run strictly one after
	/// another. Count is reread on every pass, so entries added during playback are also animated.
	/// The queue is not cleared here.
	/// </summary>
	public IEnumerator StartAnimPointsCloseRegion(Action aAllPointsDistributed)
	{
		if (ApplicationManager.useDebugLog == true && GameManager.Instance.Game.IsMainThread == true)
		{
			Debug.Log("DEBUG GameInstance::StartAnimPointsCloseRegion");
		}
		yield return new WaitForEndOfFrame();

		bool waitAnimFX = false;
		int indexAnim = 0;
		// Maps a region GUID to the local player IDs whose score was already shown there. Example:
		// region 5 with two meeples of player 1 and one of player 2 shows score FX for the first
		// player-1 meeple, none for the second, and one for player 2.
		Dictionary<int, List<int>> tOwnerTreated = new Dictionary<int, List<int>>();
		bool tIsOwnerAlreadyTreated = false;
		while (indexAnim < m_RegionToClose.Count)
		{
			if (waitAnimFX == false)
			{
				yield return new WaitForEndOfFrame();

				waitAnimFX = true;
				tIsOwnerAlreadyTreated = false;
				// The camera moves to the meeple's slot first. The ownership check and FX start
				// only in the move's completion callback.
				GameManager.Instance.CamTarget.StartAutoMove(m_RegionToClose[indexAnim].Item1.MeepleSlot.transform.position, () =>
				{
					if(tOwnerTreated.ContainsKey(m_RegionToClose[indexAnim].Item2.GUID) == true &&
						tOwnerTreated[m_RegionToClose[indexAnim].Item2.GUID].Contains(m_RegionToClose[indexAnim].Item1.Owner.LocalPlayerID) == true)
					{
						tIsOwnerAlreadyTreated = true;
					}

					if (m_RegionToClose[indexAnim].Item1 == null)
					{
						Debug.LogError("MeepleData is null");
					}

					if (m_RegionToClose[indexAnim].Item1.MeepleObject == null)
					{
						Debug.LogError("MeepleObject is null");
					}

					if (m_RegionToClose[indexAnim].Item2 == null)
					{
						Debug.LogError("Region is null");
					}

					// The last argument is false when this owner was already scored in this
					// region. The meeple is still removed, but no points animation is shown.
					ShowMeepleNScoreFX(m_RegionToClose[indexAnim].Item1, m_RegionToClose[indexAnim].Item2, () => 
					{
						// The owner is recorded only after the FX completes, so the next queued
						// meeple sees it.
						if (tOwnerTreated.ContainsKey(m_RegionToClose[indexAnim].Item2.GUID) == false)
						{
							tOwnerTreated.Add(m_RegionToClose[indexAnim].Item2.GUID, new List<int>());
							tOwnerTreated[m_RegionToClose[indexAnim].Item2.GUID].Add(m_RegionToClose[indexAnim].Item1.Owner.LocalPlayerID);
						}
						else if (tOwnerTreated[m_RegionToClose[indexAnim].Item2.GUID].Contains(m_RegionToClose[indexAnim].Item1.Owner.LocalPlayerID) == false)
						{
							tOwnerTreated[m_RegionToClose[indexAnim].Item2.GUID].Add(m_RegionToClose[indexAnim].Item1.Owner.LocalPlayerID);
						}

						waitAnimFX = false;
						indexAnim++;
					}, !tIsOwnerAlreadyTreated);
				});
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}

		yield return new WaitForEndOfFrame();
		aAllPointsDistributed.SafeInvoke();
	}
    
    /// <summary>
    /// The m_FullInGameAnim setting picks between two paths. Without it, the meeple is returned to
    /// its owner and pooled at once, the score FX spawns, and aAnimCompleted runs synchronously.
    /// With it, the meeple animates away first, and the score FX follows on a separate 0.5 second
    /// timer that does not wait for the meeple tween.
    /// </summary>
    public void ShowMeepleNScoreFX(MeepleData aMeeple, Region aRegion, Action aAnimCompleted, bool aShowScoreAnimation = true)
    {
    	if (ApplicationManager.useDebugLog == true && GameManager.Instance.Game.IsMainThread == true)
    	{
    		Debug.Log("DEBUG GameInstance::ShowMeepleNScoreFX");
    	}

    	if (!IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim)
    	{
    		aMeeple.Owner.ReturnMeepleToPlayer(aMeeple);

			// Any exception from pooling the object, such as a NullReferenceException when
			// MeepleObject is already null, is swallowed, so scoring and the completion callback
			// still run.
			try
			{
				if (ApplicationManager.useDebugLog == true)
				{
					Debug.Log("DEBUG BUG_DESYNC_MEEPLE GameInstance::ShowMeepleNScoreFX 1 MeepleObject returns to Pool");
				}

				GameManager.Instance.PoolCreatorGame.ReturnObject(aMeeple.MeepleObject.gameObject);
    			aMeeple.MeepleObject = null;
			}
			catch (Exception e)
			{
				if (ApplicationManager.useDebugLog == true)
				{
    				Debug.LogWarning("GameInstance :: ShowMeepleNScoreFX WARNING : e = " + e);
				}
            }

			if (aShowScoreAnimation)
			{
				// Region owners get -1 passed to SpawnPointFX, and meeples of other players get 0.
				List<CarcPlayer> tRegionOwners = aRegion.GetRegionOwners();
				if(tRegionOwners.Contains(aMeeple.Owner))
				{
					//This is our meeple, so we get points
					aRegion.SpawnPointFX(aMeeple, -1);
				}
				else
				{
					//OpponentMeeple. Player will gain nothing
					aRegion.SpawnPointFX(aMeeple, 0);
				}
			}
			aAnimCompleted.SafeInvoke();
    	}
		else
		{
			if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread == true)
			{
				Debug.Log("DEBUG GameInstance::OnRegionClose Start Animation Meeple");
			}

			if (aMeeple.MeepleObject.gameObject != null)
			{
				// The bounce animator is switched off so it does not fight the abduction tween for
				// the transform.
				GameManager.Instance.Game.GetComponent<MeepleAnimManager>().SetActiveAnimator(aMeeple.MeepleObject.gameObject.GetComponent<MeepleBounce>(), false);
			}

			LeanTween.delayedCall(0, () =>
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log("GameInstance::OnRegionClose LeanTween.delayedCall " + aRegion.GUID);
				}

				// In normal view the meeple rises 10 units; in bird view it grows by 5 on each
				// axis instead.
				if (GameManager.Instance.CamTarget.IsBirdView == false)
				{
					LeanTween.move(aMeeple.MeepleObject.gameObject, aMeeple.MeepleObject.gameObject.transform.position + Vector3.up * 10.0f, TileManager.Instance._TileDropAnimParam._MeepleAbductionTime).setEase(TileManager.Instance._TileDropAnimParam._MeepleAlienAbductionCurve).setOnComplete(() =>
					{
						if (ApplicationManager.useDebugLog)
						{
							Debug.Log("GameInstance::OnRegionClose LeanTween.move " + aRegion.GUID);
						}

						aMeeple.Owner.ReturnMeepleToPlayer(aMeeple);
						if (ApplicationManager.useDebugLog == true)
						{
							Debug.Log("DEBUG BUG_DESYNC_MEEPLE GameInstance::ShowMeepleNScoreFX 2 MeepleObject returns to Pool");
						}

						GameManager.Instance.PoolCreatorGame.ReturnObject(aMeeple.MeepleObject.gameObject);
						aMeeple.MeepleObject = null;

						aAnimCompleted.SafeInvoke();
					});
				}
				else
				{
					LeanTween.scale(aMeeple.MeepleObject.gameObject, aMeeple.MeepleObject.gameObject.transform.localScale + Vector3.one * 5.0f, TileManager.Instance._TileDropAnimParam._MeepleAbductionTime).setEase(TileManager.Instance._TileDropAnimParam._MeepleAlienAbductionCurve).setOnComplete(() =>
					{
						if (ApplicationManager.useDebugLog)
						{
							Debug.Log("GameInstance::OnRegionClose LeanTween.move " + aRegion.GUID);
						}

						aMeeple.Owner.ReturnMeepleToPlayer(aMeeple);
						// The scale is restored before pooling, so the reused object does not keep
						// the enlarged size.
						aMeeple.MeepleObject.gameObject.transform.localScale = Vector3.one;
						if (ApplicationManager.useDebugLog == true)
						{
							Debug.Log("DEBUG BUG_DESYNC_MEEPLE GameInstance::ShowMeepleNScoreFX 3 MeepleObject returns to Pool");
						}

						GameManager.Instance.PoolCreatorGame.ReturnObject(aMeeple.MeepleObject.gameObject);
						aMeeple.MeepleObject = null;

						aAnimCompleted.SafeInvoke();
					});
				}
			});


			if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread == true)
			{
				Debug.Log("DEBUG GameInstance::OnRegionClose Start Animation Score");
			}

			if (aShowScoreAnimation)
			{
				LeanTween.delayedCall(0.5f, () =>
				{
					List<CarcPlayer> tRegionOwners = aRegion.GetRegionOwners();
					if(tRegionOwners.Contains(aMeeple.Owner))
					{
						//This is our meeple, so we get points
						aRegion.SpawnPointFX(aMeeple, -1);
					}
					else
					{
						//OpponentMeeple. Player will gain nothing
						aRegion.SpawnPointFX(aMeeple, 0);
					}
				});
			}
    	}
    	
        // The completion sound plays only on the main thread, for the local human player's meeple
        // and not while a game is loading. It plays when the animation starts, not when it ends.
        if(GameManager.Instance.Game.IsMainThread == true && aMeeple.Owner.IsMe() == true && aMeeple.Owner.Agent.PlayerType == EPlayerType.Human && SoundManager.IsInstantiated && GameManager.Instance.GameInfo.CarcGameState.IsLoading == false)
            SoundManager.Instance.PlaySound(ESFXs.FeatureCompleted);
    }

	/// <summary>
	/// Handler for the server's in-progress game list. A reload is flagged when the server says it
	/// is the local player's turn, the local current player is someone else, and no game events are
	/// pending. That means the client missed a turn event; Update then processes the reload.
	/// </summary>
	private void OnReceiveGameList()
	{
		if( m_NeedToReloadGame==false && GameStarted && NordadexManager.Instance.VelsavikManager.Persistence.CurrentGameDetails != null )
		{
			List<StatusReport> tInProgressUserGameList = NordadexManager.Instance.VelsavikManager.CurrentInProgressUserGameList;
			for( int i=0 ; i<tInProgressUserGameList.Count ; ++i )
			{
				if( tInProgressUserGameList[i].game_id == NordadexManager.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id
					&& tInProgressUserGameList[i].active_player == tInProgressUserGameList[i].next_player_ids[0]
					&& GameManager.Instance.GameInfo.GetMyOnlinePlayer() != null 
					&& GameManager.Instance.GameInfo.GetMyOnlinePlayer().LocalPlayerID == tInProgressUserGameList[i].active_player
					&& GameManager.Instance.GameInfo.CurrentPlayer != null 
					&& GameManager.Instance.GameInfo.CurrentPlayer.LocalPlayerID != tInProgressUserGameList[i].next_player_ids[0]
					&& GameManager.Instance.GameInfo.GameState.AllGameEventDone == true
					&& GameManager.Instance.GameInfo.GameState.HasGameEventTemp == false )
				{
					if(ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " GameInstance::OnReceiveGameList player has missed an event, reload game");
					}
					m_NeedToReloadGame = true;
				}
			}
		}
	}
}
