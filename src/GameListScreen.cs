/*
 * Shows the online games the player can join, one row per game, and sends the player on to the
 * create, join, filter, profile, leaderboard and chat screens. UpdateGameList keeps the rows
 * matched to the game list held by the VelsavikManager. It runs at Start, on each
 * OnReceiveGameListEvent and from Show. It adds or refreshes rows by game_id and destroys rows
 * whose game has left the list. It then updates the online player count, hides rows through
 * ApplyFilter and ExpansionAvailable, and finally decides whether quick play is enabled. Quick
 * play registers the join success and denial handlers just before JoinLobby, and they are removed
 * on denial and in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using allalor.screenmanager;
using com.zenmerix;
using com.zenmerix.async;
using System.Linq;
using TMPro;

public class GameListScreen : BaseScreen
{
	public CanvasGroup m_CanvasGroup;

	public GameObject m_GameListPrefab;
	public Transform m_GameListParent;

	public AutoLocalizationTMP m_PlayerCount;
	public AutoLocalizationTMP m_PlayerConnectedText;

	public Button m_QuickPlayButton;

	[SerializeField] private PlayerAvatar m_Avatar;

	/// <summary>
	/// Holds the rows that are currently instantiated, at most one per game_id. Only UpdateGameList
	/// adds or removes entries, and the other methods read each row's GameDetail.
	/// </summary>
	List<GameListGame> m_GameList = new List<GameListGame>();
	/// <summary>
	/// The filter popup receives this object in OnFilterClick, and Show replaces it. ApplyFilter is
	/// the only reader.
	/// </summary>
	GameFilter m_GameFilter = new GameFilter();

	/// <summary>
	/// Starts at -1, which no real player count can equal, so the first UpdateGameList always
	/// writes the count label. After that the label is rewritten only when the count changes.
	/// </summary>
	int m_PreviousFramePlayerInLobbyCount = -1;

    void Start()
    {
		EventSystem.current.pixelDragThreshold = DragThresholdUtility.GetOptimalDragThreshold();

		// Subscribed here and removed in OnDestroy, so the rows refresh whenever game list data
		// arrives while this screen exists.
		MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveGameListEvent += UpdateGameList;
		m_Avatar.InitMyAvatar(true);
		// Builds rows from the list already cached, without waiting for the next event.
		UpdateGameList();
		StartCoroutine(Wait_CleanScreen());
	}

	protected override void CleanScreen()
	{
		base.CleanScreen();

		// Attaches the background first if it is missing, so it is among the screens kept by the
		// removal below.
		if (!ScreenManager.Instance.ScreenExist(EScreen.BackGround))
		{
			ScreenManager.Instance.AttachScreen(EScreen.BackGround);
		}

		// Removes every screen except the background, the main menu, this screen and the generic
		// notification popup.
		ScreenManager.Instance.RemoveAllScreen(new List<EScreen>(){EScreen.BackGround, EScreen.MainMenuScreen, EScreen.GameListScreen, EScreen.GenericNotificationPopup});
	}

	public void LockMasterCanvas(bool aLock)
	{
		m_CanvasGroup.interactable = !aLock;
	}

	protected override void OnDestroy()
	{
		m_Avatar.Reset();
		base.OnDestroy();

		// The singletons may already be destroyed at shutdown, so each one is checked before
		// unsubscribing.
		if (MonoSingleton<NordadexManager>.Instance != null)
		{
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveGameListEvent -= UpdateGameList;
		}
		
		if(MonoSingleton<GenericEventManager>.Instance != null)
		{
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);
		}
	}

	public void OnQuickMatchClick()
	{
		if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
		{
			// With no rows there is nothing to join, and no analytics event is sent.
			if(m_GameList.Count == 0)
			{
				return;
			}

			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.MatchmakingLobbyScreen, AmplitudeNavAction.quickplay);

			List<GameDetails> lGameList = new List<GameDetails>();

			for(int i = 0; i < m_GameList.Count; i++)
			{
				GameListGame lGame = m_GameList[i];
				// Every row is a candidate here, including rows hidden by the filter or by
				// ExpansionAvailable; only CanJoin excludes a game.
				if(MonoSingleton<NordadexManager>.Instance.VelsavikManager.CanJoin(lGame.GameDetail) != ECannotJoinReason.None)
				{
					continue;
				}

				lGameList.Add(m_GameList[i].GameDetail);
			}

			if(lGameList.Count == 0)
			{
				return;
			}

			// OrderBy sorts ascending and is stable, so the game with the fewest available slots
			// is joined first. For example, games with 3, 1 and 2 slots become 1, 2, 3, and the
			// game with 1 slot is chosen.
			lGameList = lGameList.OrderBy(g => MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetGameAvailabeSlot(g)).ToList();

			// Each handler is removed before it is added again, so a repeated click replaces the
			// earlier registration instead of adding a second one.
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);
			MonoSingleton<GenericEventManager>.Instance.AddListener<Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
			MonoSingleton<GenericEventManager>.Instance.AddListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);
			// Only the first sorted game is tried. The outcome arrives later through
			// PlayerJoinSuccess or PlayerJoinFailed.
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.JoinLobby(lGameList[0].game_id);
		}
		else
		{
			LostConnection();
		}
	}

	public void OnCreateGameClick()
	{
		if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
		{
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.CreateGamePopup, AmplitudeNavAction.create_match);
	
			CreateGamePopup lPopup = ScreenManager.Instance.AttachScreen(EScreen.CreateGamePopup) as CreateGamePopup;
			// The popup reports the chosen privacy through this callback, and the callback checks
			// the connection again before navigating.
			lPopup.OnCreateGameCallback = OnCreateGameCallback;
		}
		else
		{
			LostConnection();
		}
	}

	void OnCreateGameCallback(bool aIsPrivate)
	{
		if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
		{
			if(aIsPrivate)
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateGamePopup, EScreen.CreateGameLobbyScreen, AmplitudeNavAction.private_game);
			}
			else
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateGamePopup, EScreen.CreateGameLobbyScreen, AmplitudeNavAction.public_game);
			}
			ShowScreenAndCloseCurrent(EScreen.CreateGameLobbyScreen, true, aIsPrivate, true);
		}
		else
		{
			LostConnection();
		}
	}

	public void OnFilterClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.CustomizeGamePopup, AmplitudeNavAction.create_match);
		// The popup receives this screen and the live filter. This screen stays inactive until
		// Show reactivates it with a filter.
		object[] lParams = new object[2];
		lParams[0] = this;
		lParams[1] = m_GameFilter;
		ScreenManager.Instance.AttachScreen(EScreen.CustomizeGamePopup, EScreen.None, lParams);
		this.gameObject.SetActive(false);
	}

	public void OnBackClick()
	{
		OnSecureClick(() =>{
			// The canvas is locked before navigating so that clicks made during the transition
			// have no effect. The player goes to the previous screen when one can be restored, and
			// otherwise to the home screen.
			LockMasterCanvas(true);
			if(CanComeBackToLastScreen())
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, GetLastScreen(), AmplitudeNavAction.back);
				ShowLastScreenAndCloseCurrent();
			}
			else
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.HomeScreen, AmplitudeNavAction.back);
				ShowScreenAndCloseCurrent(EScreen.HomeScreen);
			}
		});
	}

	public void OnProfileClick()
	{
		if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
		{
			OnSecureClick(() => 
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.RankingScreen, AmplitudeNavAction.profile);
				ShowScreenAndCloseCurrent(EScreen.RankingScreen, EScreen.GameListScreen, null, true);
			});
		}
		else
		{
			LostConnection();
		}
	}

	public void OnLeaderboardClick()	{
		if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
		{
			OnSecureClick(() =>
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.LeaderboardScreen, AmplitudeNavAction.leaderboard);
				ShowScreenAndCloseCurrent(EScreen.LeaderboardScreen, EScreen.GameListScreen, null, true);
			});
		}
		else
		{
			LostConnection();
		}
	}

	public void OnChatClick()
	{
	  if(MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
	  {
		  OnSecureClick(() => 
		  {
			  // The chat lobby opens only after the login popup reports success. On failure or
			  // cancel, inputs are unlocked so the screen stays usable.
			  LoginPopup.ShowLoginPopup(success => {
				  if (success) {
					  MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListScreen, EScreen.MatchmakingLobbyScreen, AmplitudeNavAction.chat);
					  // Attaches the matchmaking lobby in chat mode with this screen as its
					  // previous screen, then removes this screen.
					  MatchmakingLobbyScreen lScreen = ScreenManager.Instance.AttachScreen(EScreen.MatchmakingLobbyScreen, EScreen.GameListScreen, null, true) as MatchmakingLobbyScreen;
					  lScreen.SetIsChat();
					  ScreenManager.Instance.RemoveScreen(this);
				  }
				  else {
					  UnlockInputs();
					  Debug.LogError ("Login failed or canceled");
				  }
			  });
		  });			
	  }
	  else
	  {
		  LostConnection();
	  }
	}

	public void Show(GameFilter aGameFilter)
	{
		// Reactivates the screen hidden by OnFilterClick and rebuilds the rows with the new
		// filter.
		m_GameFilter = aGameFilter;
		this.gameObject.SetActive(true);
		UpdateGameList();
	}

	void UpdateGameList()
	{
		GameList lList = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GameList;

		// Check for new game or refresh
		for(int i = 0; i < lList.games.Count; i++)
		{
			GameDetails lGameDetail = lList.games[i];
			// Rows are matched by game_id, so an existing row is reused and only its GameDetail is
			// replaced. A game seen for the first time gets a new prefab instance, and
			// ParentScreen is set only then.
			GameListGame lGameListGame = FindGameListObj(lGameDetail.game_id);
			if(lGameListGame == null)
			{
				GameObject lGameObj = Instantiate(m_GameListPrefab);
				lGameObj.transform.SetParent(m_GameListParent);
				// SetParent keeps the world transform by default, so scale and position are reset
				// to put the row at the parent's origin at unit scale.
				lGameObj.transform.localScale = Vector3.one;
				lGameObj.transform.localPosition = Vector3.zero;

				lGameListGame = lGameObj.GetComponent<GameListGame>();
				m_GameList.Add(lGameListGame);
				lGameListGame.ParentScreen = this;
			}

			lGameListGame.GameDetail = lGameDetail;
		}
	
		// Clean old game
		for(int i = 0; i < m_GameList.Count; i++)
		{
			GameListGame lGameListGame = m_GameList[i];
			bool lIsFind = false;
			for(int n = 0; n < lList.games.Count; n++)
			{
				// Null entries never match. A row whose game_id is absent from the new list gets
				// no match and is destroyed.
				if(lList.games[n] == null || lList.games[n].game_id != lGameListGame.GameDetail.game_id)
				{
					continue;
				}

				lIsFind = true;
				break;
			}

			if(!lIsFind)
			{
				m_GameList.Remove(lGameListGame);
				Destroy(lGameListGame.gameObject);
				// Steps back after the removal so the element that shifted into slot i is still
				// checked. For example, removing index 2 of 5 moves the old index 3 to index 2,
				// which the next pass then tests.
				i--;
			}
		}

		//Display player in lobby;
		MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = true;
		int lPlayerInLobbyCount = MonoSingleton<NordadexManager>.Instance.AmountOnlinePlayers;
		if (m_PreviousFramePlayerInLobbyCount != lPlayerInLobbyCount)
		{
			m_PreviousFramePlayerInLobbyCount = lPlayerInLobbyCount;
			m_PlayerCount.SetNewKey(lPlayerInLobbyCount.ToString());
		}

		MainMenuScreen.SetPlayerOnlineCount(m_PlayerConnectedText, true);
		
		// Refresh display with filter
		ApplyFilter();

		// Runs after ApplyFilter, so rows that need an expansion the player has not bought end up
		// inactive whatever the filter decided.
		ExpansionAvailable();

		// Update Quickplay button
		m_QuickPlayButton.interactable = false;
		// Quick play is enabled only if some row is active and its join button is interactable, so
		// it reflects both the filter and the expansion check.
		for(int i = 0; i < m_GameList.Count; i++)
		{
			if(m_GameList[i].gameObject.activeSelf && m_GameList[i].m_JoinBtn.interactable)
			{
				m_QuickPlayButton.interactable = true;
				break;
			}
		}
	}

	/// <summary>
	/// Tests each row against the filter in a fixed order. A row is hidden at the first test it
	/// fails and shown only if it passes them all.
	/// </summary>
	void ApplyFilter()
	{
		for(int i = 0; i < m_GameList.Count; i++)
		{
			GameListGame lGame = m_GameList[i];
			// A max player value of 1 disables this test. Otherwise games with more max_players
			// than the filter allows are hidden; with a filter of 4, a 5-player game is hidden and
			// a 3-player game is kept.
			if(m_GameFilter.m_MaxPlayerCount != 1 && m_GameFilter.m_MaxPlayerCount < lGame.GameDetail.configuration.max_players)
			{
				lGame.UpdateDisplay(false);
				continue;
			}

			// A value of 0 disables this test. A value of 1 hides HotSwappable games, and a value
			// of 2 hides RobotsOnly games.
			if
			(
				m_GameFilter.m_RobotHotSwap != 0 && 
				(
					(m_GameFilter.m_RobotHotSwap == 1 && lGame.GameDetail.configuration.game_mode == GameConfiguration.GameMode.HotSwappable) ||
					(m_GameFilter.m_RobotHotSwap == 2 && lGame.GameDetail.configuration.game_mode == GameConfiguration.GameMode.RobotsOnly)
				)
			)
			{
				lGame.UpdateDisplay(false);
				continue;
			}

			// A value of 0 disables this test. A value of 1 keeps only games with a positive
			// min_rankscore, and a value of 2 keeps only games whose min_rankscore is 0.
			if
			(
				m_GameFilter.m_RankedGame != 0 && 
				(
					(m_GameFilter.m_RankedGame == 1 && lGame.GameDetail.configuration.min_rankscore == 0) ||
					(m_GameFilter.m_RankedGame == 2 && lGame.GameDetail.configuration.min_rankscore > 0)
				)
			)
			{
				lGame.UpdateDisplay(false);
				continue;
			}

			// Hides games whose min_karma is at or below a nonzero filter value. With a filter of
			// 3, a game with min_karma 3 is hidden and one with 4 is kept.
			if(m_GameFilter.m_MinimumKarma != 0 && m_GameFilter.m_MinimumKarma >= lGame.GameDetail.configuration.min_karma)
			{
				lGame.UpdateDisplay(false);
				continue;
			}

			var lGameData = MonoSingleton<GameManager>.Instance.GameInfo.ExtractGameData(lGame.GameDetail.configuration) as CarcGameConfigurationData;
			// The AND keeps only the requested bits the game has, so the game passes only if it
			// has every requested bit. A filter of 0b0110 against a game with 0b0010 gives 0b0010,
			// which differs from the filter, so the game is hidden.
			if(m_GameFilter.m_GameExpansion.FlagValue != 0 && (m_GameFilter.m_GameExpansion.FlagValue & lGameData.GameVersions) != m_GameFilter.m_GameExpansion.FlagValue)
			{
				lGame.UpdateDisplay(false);
				continue;
			}

			lGame.UpdateDisplay(true);
		}
	}

	/// <summary>
	/// Decodes each row's configuration bytes and checks every version bit other than None against
	/// the purchase store.
	/// </summary>
	void ExpansionAvailable()
	{
		CarcGameConfigurationData lGameData = null;
		for(int i = 0; i < m_GameList.Count; i++)
		{
			lGameData = m_GameList[i].GameDetail.configuration.data.ByteArrayToObject<CarcGameConfigurationData>();

		 	MaskFlag lFlag = new MaskFlag();
		 	lFlag.FlagValue = lGameData.GameVersions;

			foreach (EGameVersion lE in Enum.GetValues(typeof (EGameVersion)))
			{
     			if(lE == EGameVersion.None || !lFlag.HasFlag((int)lE))
				{
					continue;
				}

    			// A single version that has not been bought is enough to deactivate the row; later
    			// versions only repeat the same SetActive(false).
    			if (!MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(lE))
    			{
					// Dont show this game, we can't join it
					m_GameList[i].gameObject.SetActive(false);
    			}
			}
		}
	}

	/// <summary>
	/// Searches linearly by game_id and returns the first match, or null, which UpdateGameList
	/// treats as a new game.
	/// </summary>
	GameListGame FindGameListObj(long aGameId)
	{
		for(int i = 0; i < m_GameList.Count; i++)
		{
			GameListGame lGameList = m_GameList[i];
			if(lGameList.GameDetail.game_id != aGameId)
			{
				continue;
			}

			return lGameList;
		}

		return null;
	}

    private void PlayerJoinSuccess(Player aPlayer)
    {
		// The joined-lobby event is raised for any player, so only the local player's own join
		// opens the matchmaking lobby screen.
		if (!MonoSingleton<GameManager>.Instance.GameInfo.IsMyPlayer(aPlayer))
		{
			// Not my player
			return;
		}

		ShowScreenAndCloseCurrent(EScreen.MatchmakingLobbyScreen, true, null, true);
    }

	/// <summary>
	/// Only logs the cause and unsubscribes both handlers, so the list stays as it is and the next
	/// quick-play click registers them again.
	/// </summary>
	private void PlayerJoinFailed(LobbyJoinDeniedRequest.JoinError aCause)
	{
		Debug.LogError("JOIN FAILED :" + aCause);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);
	}

	public override void LostConnection()
	{
		base.LostConnection();

		// After the base handling, a no-connection popup is shown. Confirming it goes back through
		// OnBackClick unless the main menu screen already exists.
		GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result) => 
		{
			if(!ScreenManager.Instance.ScreenExist(EScreen.MainMenuScreen))
			{
				OnBackClick();
			}
		});
	}

	/// <summary>
	/// Returns the quick play state last set by UpdateGameList.
	/// </summary>
	public bool UnitTest_CanQuickPlay()
	{
		return m_QuickPlayButton.IsInteractable();
	}
}
