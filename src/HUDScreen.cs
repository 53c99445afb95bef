/*
 * Drives the in-game heads-up display: per-player score panels, tile and meeple controls, chat,
 * the remaining-tiles popup, the compass and the reconnection popup. Initialize builds one
 * HUDPlayer per entry in the game's turn order, then subscribes to score and current-player
 * events, and to chat and connection events when the game is online. DetachListeners undoes those
 * subscriptions at end of game or on destruction. A turn switches between a tile phase (ShowTile)
 * and a meeple phase (ShowMeeple), tracked by m_DisplayHudTile, and player choices reach the game
 * flow through ChooseMeepleType, CancelPlaceMeeple and ConfirmPlacement. Most button handlers
 * ignore input while the game state is loading or while the HUD camera is disabled, and Update
 * keeps that camera off until loading ends.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using allalor.screenmanager;
using RentaBex.Common.Plugin.Utils.Extensions;
using UnityEngine.Assertions;
using com.zenmerix.async;
using com.zenmerix;

public class HUDScreen : BaseScreen 
{
	#region field
	//BUTONS
	[Header("BUTTON")]
	public List<Button> MeepleButtons;
	public Button PauseButton;
	public Button AcceptTilePlacementButton;

	public GameObject ConfirmButton;
	public GameObject CancelButton;
	public GameObject TileButton;

	public GameObject BirdViewButton; 
	public GameObject MenuButton; 
	public GameObject ResumeButton; 
	public GameObject ChatButton;
	public GameObject FieldViewButton;

	[Header("BIRD VIEW")]
	[SerializeField]
	private Toggle mBirdViewToggle = null;

	[Header("CAMERA")]
	[SerializeField]
	private Camera mCamera = null;

	[Header("OTHERS")]
	public GameObject MeepleParent;
	public GameObject MeepleDispensorParent;
	public GameObject ChatNotif;
	public GameObject GameListNotif;
	public HudResumeGame HudResumeGame;

	[SerializeField]
	private PanelController		m_LastChatMessagePanel	= null;

	[SerializeField]
	private LastChatMessage		m_LastChatMessage		= null;

	public Animator YourTurnPanel;

	[SerializeField]
	private AutoLocalizationTMP m_YourTurnText;

	public Animator EndGamePanel;

	/// <summary>
	/// Key of the tile shown in the HUD, stored by PlaceUITile(int, bool) so that
	/// OnPressHidePopupTilesLeft can show the same tile again; -1 until a tile has been placed.
	/// </summary>
	private int m_UITileKey = -1;

	/// <summary>
	/// Meeple type currently chosen in the dispenser; it also selects which MeeplePlacedObj entry
	/// is shown, filled or emptied.
	/// </summary>
	public EMeepleType SelectedType;

	public GameObject					HUDPlayersContainer;
	public GameObject					HUDPlayerPrefab;
	/// <summary>
	/// Built in Initialize and null before it; methods that loop over it (RemoveCurrentPlayerFXs,
	/// OnCurrentPlayerChanged, the thinking animations) expect Initialize to have run.
	/// </summary>
	private Dictionary<CarcPlayer, HUDPlayer> HUDPlayers;

	public GameObject					TilePlacement;

	public Button						CheckmarkBtn;
	public Image						CheckmarkImage;

	public CanvasGroup					CanvasGroup;
	public CanvasGroup					BackButtonCanvasGroup;

	private Tile						m_UITile;

	public TextMeshProUGUI				TilesRemainingTxt;
	public TextMeshProUGUI				TilesInGameTxt;
	/// <summary>
	/// Set by AddMessage and consumed by OnScrollBarValueChanged, so the chat scrollbar is reset
	/// once per new message instead of on every scroll.
	/// </summary>
	private bool m_MessageWasJustAdded = false;

	public Image						MeepleDispensorBackground;
	public Animator						MeepleDispensorAnimator;
	public List<MeepleDispensorImage>	MeepleDispensorImages;

	/// <summary>
	/// Indexed by (int)SelectedType; null entries are allowed and are skipped by DisplayMeeple,
	/// OnPlaceMeeple and OnRemoveMeeple.
	/// </summary>
	public MeeplePlacement[]			MeeplePlacedObj;

	[Header("CHAT")]
	public Scrollbar	m_ChatScrollBar;
	public TextMeshProUGUI	m_ChatTex;
	public TMP_InputField	m_ChatInput;
	public PanelController			m_ChatPanel;

	public PopupTilesLeft	m_PopupTilesLeft;

	public HudCompass	m_Compass;

	public Toggle		m_ShowRegionToggle;
	public Button		m_TileRemainingListButton;

	public GameObject	m_WaitConnectionLoading;

	[Header("TUTORIAL")]
	public GameObject m_TutoArrowScore;
	public GameObject m_TutoArrowTile;
	public GameObject m_TutoArrowTileRemainning;
	public GameObject m_TutoArrowMeepleCount;
	public GameObject m_TutoGameBlocker;
	public GameObject m_TutoHand;
	public GameObject m_ConfirmButtonAnchor;
	public GameObject m_FieldButtonAnchor;

	public GameObject m_CanvasTilePreview;

	/// <summary>
	/// Animator bool parameter names used by the meeple dispenser animator; they must match the
	/// parameters defined on that animator.
	/// </summary>
	private const string SHOW_DISPENSOR_VAR_NAME = "ShowDispensor";
	private const string DISABLE_DISPENSOR_VAR_NAME = "DisableMeeples";
	private const string LOC_ID_NEXT_PLAYER_TURN_OWN = "CARC_HUD_INGAME_CHANGE_TURN_OWN";
	private const string LOC_ID_NEXT_PLAYER_TURN_OTHER = "CARC_HUD_INGAME_CHANGE_TURN_OTHER";

	/// <summary>
	/// True during the tile phase (ShowTile) and false during the meeple phase or after end of
	/// game; the tiles-left popup reads it to decide whether TilePlacement should be toggled.
	/// </summary>
	private bool m_DisplayHudTile = false;

	/// <summary>
	/// Last player received through OnCurrentPlayerChanged; the cancel and confirm buttons use it
	/// to refresh the compass score.
	/// </summary>
	private CarcPlayer m_CurrentPlayer = null;

	/// <summary>
	/// Fired at the end of every OnPressMeepleBtn call, including presses that reselect the type
	/// already chosen.
	/// </summary>
	public System.Action OnMeepleSelected = null;

	[SerializeField]
	private PlayerAvatar m_PlayerAvatar = null;

	public Camera HUDCamera { get { return mCamera; } }

	/// <summary>
	/// Countdown in seconds for the reconnection popup; a negative value means disarmed.
	/// OnDisplayWaitConnection arms it at 75 and OnHideWaitConnection sets it back to -1.
	/// </summary>
	private float mFailsafeTimer = -1.0f;

	/// <summary>
	/// Pending coroutine that deactivates the reconnection popup after its out animation; kept so a
	/// new disconnection can cancel it.
	/// </summary>
	private Coroutine m_HideConnectionPopupCoroutine = null;

	#endregion

	#region monobehaviour

	protected override void OnDestroy()
	{
		// The pause screen is attached on top of this HUD, so it is removed here to avoid leaving
		// it behind after the HUD is gone.
		if (ScreenManager.Instance != null && ScreenManager.Instance.ScreenExist (EScreen.PauseScreen))
		{
			ScreenManager.Instance.RemoveScreen(EScreen.PauseScreen);
		}

		DetachListeners();

		base.OnDestroy ();

	}

	protected override void Update()
	{
		base.Update ();

		// Enter or keypad Enter sends the chat input from anywhere in the HUD; OnSendChatClick
		// ignores text that is empty after trimming.
		if( Input.GetKeyUp( KeyCode.Return ) || Input.GetKeyUp( KeyCode.KeypadEnter ) )
		{
			OnSendChatClick();
		}

		// Avoid turning the HUD camera on too soon
		if (GameManager.Instance != null && GameManager.Instance.GameInfo != null && GameManager.Instance.GameInfo.CarcGameState != null
			&& GameManager.Instance.Game != null)
		{
			// Re-evaluated every frame: the camera is enabled exactly when a game and its state
			// exist and the state is no longer loading.
			SetActiveCameraHUD(!GameManager.Instance.GameInfo.CarcGameState.IsLoading);
		}
		else
		{
			SetActiveCameraHUD(false);
		}

		// Failsafe: if no reconnection event arrives within the armed time, the popup is hidden
		// and the match is handled as failed. For example, after arming at 75, the countdown
		// reaches 0 after about 75 seconds of frames and this branch runs once, since
		// OnHideWaitConnection resets the timer to -1.
		if(mFailsafeTimer >= 0.0f)
		{
			mFailsafeTimer -= Time.deltaTime;
			if(mFailsafeTimer <= 0.0f)
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log(Time.frameCount + "HudScreen::Update");
				}
				OnHideWaitConnection();
				GameManager.Instance.ProcessErrorDuringMatch();
			}
		}
	}

	#endregion

	#region screen Callback
	/// <summary>
	/// Coroutine that builds the HUD for a new game; the caller must run it with StartCoroutine.
	/// The aPlayers argument is not read: the panels come from GameState.NextPlayers, so the panels
	/// follow the turn order.
	/// </summary>
	public IEnumerator Initialize(List<CarcPlayer> aPlayers)
	{
		// The camera starts off and the reconnection popup is hidden, so no stale UI from a
		// previous game shows while the panels are rebuilt.
		SetActiveCameraHUD(false);

		OnHideWaitConnection();

		HUDPlayers = new Dictionary<CarcPlayer, HUDPlayer> ();

		//delete all HUDPlayers
		foreach (Transform child in HUDPlayersContainer.transform)
		{
			Destroy(child.gameObject);
		}

		for (int i = 0; i < GameManager.Instance.GameInfo.GameState.NextPlayers.Count; ++i)
		{
			int tIndex = GameManager.Instance.GameInfo.GameState.NextPlayers[i];

			CarcPlayer tPlayerRef = GameManager.Instance.GameInfo.GetPlayerByLocalId(tIndex) as CarcPlayer;

			GameObject newObj = GameObject.Instantiate(HUDPlayerPrefab) as GameObject;
			// Yielding a non-null object makes Unity resume the coroutine on the next frame, so
			// each player panel costs one frame.
			yield return newObj;
			newObj.transform.SetParent(HUDPlayersContainer.transform);
			newObj.transform.SetAsLastSibling();
			newObj.transform.localScale = Vector3.one;
			RectTransform rt = newObj.GetComponent<RectTransform>();
			// Only the z of the anchored position is reset to 0, which keeps the new panel in the
			// canvas plane after reparenting.
			rt.anchoredPosition3D = new Vector3(rt.anchoredPosition3D.x, rt.anchoredPosition3D.y, 0f);
			HUDPlayer hudPlayer = newObj.GetComponent<HUDPlayer>() as HUDPlayer;
			hudPlayer.SetPlayer(tPlayerRef) ;
			HUDPlayers.Add(tPlayerRef, hudPlayer);
		}

		// Total and remaining counters both start at the board's total tile count.
		SetTotalNumberOfTiles(GameManager.Instance.Game.Board.TotalGameTiles);
		SetRemainingNumberOfTiles(GameManager.Instance.Game.Board.TotalGameTiles);

		// Listeners are attached only after HUDPlayers is filled, because the score and
		// current-player handlers look players up in it.
		AttachListeners();

		SetMeeples();

		ShowTile();

		ShowConfirm(false);

		m_Compass.SetCompass(GameManager.Instance.CamTarget.CameraGamePlay);

		// Chat
		InitChat();

		// The region toggle and the remaining-tiles button are enabled only when the matching game
		// option is on; their handlers check the same options again.
		m_ShowRegionToggle.interactable = GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields);
		m_TileRemainingListButton.interactable = GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.TileRemainingList);

		// Restores the saved 2D camera preference by switching the bird view toggle on; it is
		// never switched off here.
		if (IglooSaveGameManager.Instance.DataGamePrefs.m_2DCameraActivated) {
			mBirdViewToggle.isOn = true;
		}

		if (HudResumeGame == null)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.LogError("HUDScreen::Initialize HudResumeGame ref is null");
			}
		}

		// On screens wider than 16:9, every meeple button except the one at index 0 gets a fixed
		// 75 by 75 layout size.
		float aspectRatio = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
		if (aspectRatio > 1.7777778f)
		{
			for (int i = 1; i < MeepleButtons.Count; ++ i)
			{
				LayoutElement lt = MeepleButtons[i].GetComponent<LayoutElement>();
                lt.minWidth = 75f;
                lt.minHeight = 75f;
                lt.preferredWidth = 75f;
                lt.preferredHeight = 75f;
            }
		}
	}

	/// <summary>
	/// In a unit-test run, the test manager can switch on the field display and the bird view at
	/// the first tile; the screen cleanup coroutine then starts in every case.
	/// </summary>
	public void FirstTilePlaced()
	{
		if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted) {
			if (MonoSingleton<UnitTestManager>.Instance.DisplayField) 
			{
				OnPressRegionViewerBtn ();
			}
			if (MonoSingleton<UnitTestManager>.Instance.UseBirdView) 
			{
				OnBirdViewpressed ();
			}
		}

		StartCoroutine(Wait_CleanScreen());
	}



	protected override void CleanScreen()
	{
		base.CleanScreen ();
		// - Le screen de background devrait etre présent avant la fenetre du jeu, attention a ne pas 2 fois le BG
		if (!ScreenManager.Instance.ScreenExist (EScreen.BackGround))
		{
			// Attached with the HUD as the reference screen only if it is not already present.
			ScreenManager.Instance.AttachScreen (EScreen.BackGround, EScreen.HUDScreen, null,true);
		}

		// Removes the loading and tutorial screens that may still be open when the game starts.
		ScreenManager.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.GameLoader, EScreen.FakeGameBG, EScreen.TutorialVictoryScreen, EScreen.TutorialScreen });
	}

	public void StartEndPanel()
	{
		// The end panel appears through its animator trigger "Show" and plays the chat-open sound
		// when the sound manager exists.
		EndGamePanel.SetTrigger("Show");

		if (MonoSingleton<SoundManager>.Instance)
		{
			MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.ChatOpen);
		}
	}

	/// <summary>
	/// Locks the HUD for end of game while leaving it visible: input is blocked, menu buttons are
	/// disabled, current-player highlights and the tiles-left popup are cleared and event handlers
	/// are removed.
	/// </summary>
	public void SetupHUDForEndOfGame()
	{
		DisableRegionViewer();

		// Setting blocksRaycasts and interactable to false on the group stops every control under
		// it from taking clicks.
		CanvasGroup.blocksRaycasts = CanvasGroup.interactable = false;

		m_DisplayHudTile = false;

		ResumeButton.GetComponent<Button>().interactable = false;
		ChatButton.GetComponent<Button>().interactable = false;
		MenuButton.GetComponent<Button>().interactable = false;

		RemoveCurrentPlayerFXs();

		OnPressHidePopupTilesLeft();
		DetachListeners();
	}

	/// <summary>
	/// Same as SetupHUDForEndOfGame, but it also hides the HUD (alpha 0) and the tile placement
	/// area, and does not close the tiles-left popup.
	/// </summary>
	public void HideAndDeactivateForEndGame()
	{
		DisableRegionViewer();

		CanvasGroup.alpha = 0;
		CanvasGroup.blocksRaycasts = CanvasGroup.interactable = false;

		TilePlacement.SetActive(false);

		m_DisplayHudTile = false;

		ResumeButton.GetComponent<Button>().interactable = false;
		ChatButton.GetComponent<Button>().interactable = false;
		MenuButton.GetComponent<Button>().interactable = false;

		RemoveCurrentPlayerFXs();

		DetachListeners();
	}

	private void AttachListeners()
	{
		// Chat and connection events are network events, so they are only subscribed in online
		// games.
		if (GameManager.Instance.GameInfo.IsOnline == true)
		{
			MonoSingleton< GenericEventManager >.Instance.AddListener<ChatHistoryEntry>(EGlobalEvent.OnGameChatMessage, OnReceiveInGameChatMessage);
			MonoSingleton< GenericEventManager >.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisplayWaitConnection );
			MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAsyncConnectedEvent, OnHideWaitConnection);
		}

		GameManager.Instance.Game.ScoreSystem.OnPlayerScoreModified += OnPlayerScoreModified;
		// Two handlers are added on the current-player event: one updates the panel highlights and
		// the other runs the your-turn popup and compass logic.
		GameManager.Instance.GameInfo.OnCurrentPlayerChanged += OnCurrentPlayerChanged;

		GameManager.Instance.GameInfo.OnCurrentPlayerChanged += OnNewPlayerTurn;
	}

	private void DetachListeners()
	{
		// Removing a handler that was never added is a no-op for C# events, so this can run even
		// when AttachListeners did not.
		if (GameManager.Instance.Game != null)
        {
			if (GameManager.Instance.Game.ScoreSystem != null)
			{
                GameManager.Instance.Game.ScoreSystem.OnPlayerScoreModified -= OnPlayerScoreModified;
			}
			if (GameManager.Instance.GameInfo != null)
			{
                GameManager.Instance.GameInfo.OnCurrentPlayerChanged -= OnCurrentPlayerChanged;
			}
			GameManager.Instance.GameInfo.OnCurrentPlayerChanged -= OnNewPlayerTurn;
		}

		if (MonoSingleton<GenericEventManager>.Instance != null)
        {
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<ChatHistoryEntry>(EGlobalEvent.OnGameChatMessage, OnReceiveInGameChatMessage );
			MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisplayWaitConnection );
			MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAsyncConnectedEvent, OnHideWaitConnection);
		}
	}

    #endregion

    #region Compass and Hud player

	private void OnCurrentPlayerChanged(NordadexPlayer aNewCurrentPlayer)
	{
		// Stored before the popup check, so the current player is remembered while the tiles-left
		// popup is open and reapplied when it closes.
		m_CurrentPlayer = aNewCurrentPlayer as CarcPlayer;
		// While the tiles-left popup is open, highlights stay cleared; OnPressHidePopupTilesLeft
		// calls this method again to restore them.
		if (!m_PopupTilesLeft.gameObject.activeSelf)
		{
			// The keys are copied into a list before indexing the dictionary; exactly one panel,
			// the current player's, ends up highlighted.
			List<CarcPlayer> lListCarcPlayer = HUDPlayers.Keys.ToList();
			for (int i = 0; i < lListCarcPlayer.Count; i++)
			{
				HUDPlayers[lListCarcPlayer[i]].SetCurrentPlayer(lListCarcPlayer[i] == m_CurrentPlayer);
			}
		}
	}

	public void RemoveCurrentPlayerFXs()
	{
		foreach (KeyValuePair<CarcPlayer, HUDPlayer> player in HUDPlayers)
		{
			player.Value.SetCurrentPlayer(false);
		}
	}

	public void SetTotalNumberOfTiles(int aTotalNumberOfTiles)
	{
		TilesInGameTxt.text = aTotalNumberOfTiles.ToString ();
	}

	public void SetRemainingNumberOfTiles(int aRemainingNumberOfTiles)
	{
		TilesRemainingTxt.text = aRemainingNumberOfTiles.ToString ();
	}

	public void ShowMeepleDispensor()
	{
		// Uses the game's current player, not m_CurrentPlayer; that player must have an entry in
		// MeeplesLeft for each type it can place.
		CarcPlayer currentP = GameManager.Instance.GameInfo.CurrentPlayer as CarcPlayer;

		MeepleDispensorImage meepleImage;
		for (int i = 0; i < MeepleDispensorImages.Count; i++)
		{
			meepleImage = MeepleDispensorImages[i];
			// Types missing from the player's MeeplesLeft keep their previous color and count in
			// the dispenser.
			if (currentP.MeeplesLeft.ContainsKey (meepleImage.MeepleType))
			{
				meepleImage.MeepleImage.color = currentP.PlayerColor;
				UpdateMeepleDispensorAmounts (meepleImage.MeepleType, currentP.MeeplesLeft [meepleImage.MeepleType]);

				//Once we have teh Player color, place the dummy meeple
				for (int j = 0; j < MeeplePlacedObj.Length; j++)
				{
					if (MeeplePlacedObj[j] != null)
					{
						MeeplePlacedObj[j].SetColor(currentP.PlayerColor);
					}
				}
			}
		}

		// Select first meeple type available
		SelectedType = EMeepleType.None;
		EMeepleType firstMeepleTypeAvaible = FirstMeepleTypeAvaible();
		OnPressMeepleBtn ((int)firstMeepleTypeAvaible);
	
		MeepleDispensorBackground.color = currentP.PlayerColor;
		MeepleDispensorAnimator.SetBool(SHOW_DISPENSOR_VAR_NAME, true);

		// Register to meeple dispensor
		currentP.OnMeepleNumberCountChanged += UpdateMeepleDispensorAmounts;
	}

	/// <summary>
	/// Returns the first meeple type that the current player still owns and that can go into a free
	/// slot of the current tile, or None. Slot order wins over type order. For example, with types
	/// [A, B] both owned and slots [s1, s2] where only s2 accepts A and s1 accepts B, the result is
	/// B.
	/// </summary>
	private EMeepleType FirstMeepleTypeAvaible()
	{
		CarcPlayer currentP = GameManager.Instance.GameInfo.CurrentPlayer as CarcPlayer;
		MeepleDispensorImage meepleImage;

		Tile currentTile = GameManager.Instance.Game.Board.CurrentTile;

		List<EMeepleType> meepleTypeAvaible = new List<EMeepleType>();
		// List type meeple,the player have
		for (int i = 0; i < MeepleDispensorImages.Count; i++)
		{
			meepleImage = MeepleDispensorImages[i];
			// A type counts only if the player has more than zero left; a type at 0 is skipped
			// even if the dispenser shows it.
			if (currentP.MeeplesLeft.ContainsKey(meepleImage.MeepleType) && currentP.MeeplesLeft[meepleImage.MeepleType] > 0)
			{
				meepleTypeAvaible.Add(meepleImage.MeepleType);
			}
		}
		if (meepleTypeAvaible.Count == 0)
		{
			return EMeepleType.None;
		}

		List<MeepleSlot> freeMeepleSlot = Tile.GetFreeMeepleSlot(currentTile.m_TileData,GameManager.Instance.Game.Board);
		// seek free slot type meeple,the player have
		for (int i = 0; i < freeMeepleSlot.Count; i++)
		{
			for (int j = 0; j < meepleTypeAvaible.Count; j++)
			{
				if (freeMeepleSlot[i].AcceptMeepleType(meepleTypeAvaible[j]))
				{
					return meepleTypeAvaible[j];
				}
			}
		}
		return EMeepleType.None;
	}

	public void UpdateMeepleDispensorAmounts(EMeepleType aType, int aAmount)
	{
		foreach (MeepleDispensorImage meepleImage in MeepleDispensorImages)
		{
			if (meepleImage.MeepleType == aType)
			{
				// Adding string.Empty turns the count into text; a count below 1 makes the
				// matching meeple button non-interactable.
				meepleImage.NumberTxt.text = aAmount + string.Empty;

				if (aAmount < 1)
				{
					//PUT THIS BUTTON ON STATE DISABLE
					MeepleButtons[(int)aType].interactable = false;
				}
				else
				{
					//PUT THIS BUTTON ON STATE ENABLE
					MeepleButtons[(int)aType].interactable = true;
				}
			}
		}
	}

	private void DesableButton(EMeepleType aType)
	{
	}

	public void HideMeepleDispensor()
	{
		// Both animator bools are cleared, so the dispenser also leaves its disabled state when it
		// is hidden.
		MeepleDispensorAnimator.SetBool(SHOW_DISPENSOR_VAR_NAME, false);
		MeepleDispensorAnimator.SetBool(DISABLE_DISPENSOR_VAR_NAME, false);

		// Unregister to meeple dispensor
		if (GameManager.Instance.GameInfo.CurrentPlayer != null)
		{
			(GameManager.Instance.GameInfo.CurrentPlayer as CarcPlayer).OnMeepleNumberCountChanged -= UpdateMeepleDispensorAmounts; ;
		}
	}

	public void DisableMeepleSispensorMeeples(bool disabled)
	{
		MeepleDispensorAnimator.SetBool(DISABLE_DISPENSOR_VAR_NAME, disabled);
	}
    #endregion

    #region Buttons
    /// <summary>
    /// Each guard returns silently: no pause during loading, with the HUD camera off, after the
    /// end-game sequence has started, or when a tutorial manager forbids the pause menu.
    /// </summary>
    public void OnPressPauseBtn()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		if (GameManager.Instance.Game != null && GameManager.Instance.Game.EndGameSequenceStarted)
		{
			return;
		}


		if(GameManager.Instance.GameInfo != null)
		{
			if((TutorialManager.Instance != null && !TutorialManager.Instance.CanOpenPauseMenu()) || (LorvaTor.TutorialModule.LHTutorialManager.Instance != null &&  !LorvaTor.TutorialModule.LHTutorialManager.Instance.CanOpenPauseMenu()))
			{
				return;
			}
		}

		OnSecureClick(() => 
		{
			// Opens the pause screen only if none exists yet, so repeated presses do not stack it.
			// Multi-touch is turned off while it is open.
			if(ScreenManager.Instance.GetScreen(EScreen.PauseScreen) == null)
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.InGame, EScreen.PauseScreen, AmplitudeNavAction.pause, AmplitudeOtherAction.not_applicable);

				Input.multiTouchEnabled = false;
				ScreenManager.Instance.AttachScreen(EScreen.PauseScreen, EScreen.HUDScreen);
				MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.OptionsOpen);

				MonoSingleton< GenericEventManager >.Instance.Dispatch(EGlobalEvent.OnPauseClicked, new object[] {true} );
			}
		});
	}

	public void OnPressChatButton()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		OnSecureClick(() => 
		{
			// Toggles the chat panel. On open, it clears the unread badge, closes the last-message
			// preview and resets the scrollbar to 0.
			if(! m_ChatPanel.IsOpen())
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.open_chat_ingame, AmplitudeOtherAction.not_applicable);
				MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.ChatOpen);
				m_ChatPanel.OpenPanel();

				if( ChatNotif.activeInHierarchy == true )
				{
					ChatNotif.SetActive(false);
				}

				if( m_LastChatMessagePanel.IsOpen() == true )
				{
					m_LastChatMessagePanel.ClosePanel();
				}

				m_ChatScrollBar.value = 0.0f;
			}
			else
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.close_chat_ingame, AmplitudeOtherAction.not_applicable);
				m_ChatPanel.ClosePanel();
			}
		});
	}

	public void OnPressResumeGameButton()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		OnSecureClick(() => 
		{
			if( m_ChatPanel.IsOpen() == true )
			{
				m_ChatPanel.ClosePanel();
			}

			// Any open chat panel is closed before the resume panel is shown, so the two are not
			// displayed at the same time.
			HudResumeGame.OnShowClick();
		});
	}

	public void OnPressMeepleBtn(int aMeepleTypeValue)
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		// Nothing changes when the pressed type is already selected; otherwise the placed meeple
		// of the old type is taken back, the old dummy is hidden and the new one is shown.
		if(aMeepleTypeValue != (int)SelectedType)
		{
			//Before changing the selected type, if we have a meeple placed, we take it back.
			CarcAgent pCurAgent = GameManager.Instance.GameInfo.CurrentPlayer.Agent as CarcAgent;
			if (pCurAgent.m_CurMeeple != null && pCurAgent.m_CurMeeple.MeepleType == SelectedType)
			{
				(GameManager.Instance.GameInfo.CurrentPlayer.Agent as CarcAgent).ReturnCurrentMeeple();
			}
			DisplayMeeple(false);

			SelectedType =  (EMeepleType)aMeepleTypeValue;

			DisplayMeeple(true);

			// Change state meeple dispensor
			bool lSelect;
			for (int i = 0; i < MeepleDispensorImages.Count; i++)
			{
				lSelect = MeepleDispensorImages[i].MeepleType == SelectedType;
				// Only animators that are active and enabled receive the Selected flag; inactive
				// dispenser images keep their old state.
				if (MeepleDispensorImages[i].MeepleButtonAnimator.isActiveAndEnabled)
				{
					MeepleDispensorImages[i].MeepleButtonAnimator.Selected = lSelect;
				}
			}

			// The game flow is told of the new type only when it actually changed.
			GameManager.Instance.Game.GameFlow.ChooseMeepleType(SelectedType);
		}

		if (OnMeepleSelected != null)
		{
			OnMeepleSelected();
		}
	}

	public void OnPressCancelMeeple()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		GameManager.Instance.Game.GameFlow.CancelPlaceMeeple();

		// After the game flow cancels or confirms, the abbot compass score is recomputed because
		// the board regions may have changed.
		UpdateCompassAbbotScore(m_CurrentPlayer);
	}

	public void OnPressCheckBtn()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		GameManager.Instance.Game.GameFlow.ConfirmPlacement();

		UpdateCompassAbbotScore(m_CurrentPlayer);
	}

	public void OnPressRegionViewerBtn()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		// Without the Fields option the button does nothing; with it, the event is dispatched and
		// the region viewer flag on the game is flipped, then redrawn.
		if(GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields))
		{
			MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnFieldViewerClick);

			GameManager.Instance.Game.RegionViewerActive = !GameManager.Instance.Game.RegionViewerActive;
			MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.Eye);

			UpdateRegionViewer();
		}
	}

	/// <summary>
	/// Hands the screen over to the scoreboard: camera input is disabled, this HUD and its back
	/// button are hidden and blocked, and the scoreboard's canvas group is shown. ShowScoreboardHUD
	/// brings the HUD back but does not hide the scoreboard.
	/// </summary>
	public void OnPressBackToScoreboardBtn()
	{
		GameManager.Instance.CamTarget.DisableUserInput();
		CanvasGroup.alpha = 0;
		CanvasGroup.blocksRaycasts = CanvasGroup.interactable = false;
		BackButtonCanvasGroup.alpha = 0;
		BackButtonCanvasGroup.blocksRaycasts = BackButtonCanvasGroup.interactable = false;
		GameManager.Instance.Game.m_ScoreboardScreen.CanvasGroup.alpha = 1;
		GameManager.Instance.Game.m_ScoreboardScreen.CanvasGroup.interactable = GameManager.Instance.Game.m_ScoreboardScreen.CanvasGroup.blocksRaycasts = true;
	}

	public void ShowScoreboardHUD()
	{
		CanvasGroup.alpha = 1;
		CanvasGroup.blocksRaycasts = CanvasGroup.interactable = true;
		BackButtonCanvasGroup.alpha = 1;
		BackButtonCanvasGroup.blocksRaycasts = BackButtonCanvasGroup.interactable = true;
	}

	public void DisableRegionViewer()
	{
		// Returns early when the viewer is already off, so no redraw happens.
		if(!GameManager.Instance.Game.RegionViewerActive)
			return;

		GameManager.Instance.Game.RegionViewerActive = false;

		UpdateRegionViewer();
	}

	public void OnBirdViewpressed()
	{
		GameManager.Instance.CamTarget.SetBirdView();
	}

	/// <summary>
	/// The checkmark button and its image are toggled together, so the image always shows whether
	/// the button can be pressed.
	/// </summary>
	public void ActivateCheckmarkButton()
	{
		CheckmarkBtn.interactable = true;
		CheckmarkImage.gameObject.SetActive (true);
	}

	public void DeactivateCheckmarkButton()
	{
		CheckmarkBtn.interactable = false;
		CheckmarkImage.gameObject.SetActive (false);
	}

	#region chat

	public void OnSendChatClick()
	{
		//Remove empty space and trim the string
		m_ChatTex.text = m_ChatTex.text.Trim();
		
		if( m_ChatTex.text == string.Empty )
		{
			return;
		}
		
		// After sending, both the displayed text and the input field are cleared.
		MonoSingleton<NordadexManager>.Instance.VelsavikManager.SendChatMessage(m_ChatTex.text,true);
		m_ChatTex.text = string.Empty;
		m_ChatInput.text = string.Empty;
	}

	public void OnScrollBarValueChanged()
	{
		// A scroll event right after a new message forces the scrollbar back to 0 once, then the
		// flag is cleared so the user can scroll freely.
		if(m_MessageWasJustAdded == true)
		{
			m_ChatScrollBar.value = 0.0f;
			m_MessageWasJustAdded = false;
		}
	}

	public void OnPressShowPopupTilesLeft()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}

		OnSecureClick(() => 
		{
			// Opening the popup hands the HUD tile back to the tile manager, turns off
			// current-player highlights and the gameplay camera, and shows TilePlacement during
			// the meeple phase, when it is normally hidden.
			if(GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.TileRemainingList))
			{
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.open_remaining_tile_list, AmplitudeOtherAction.not_applicable);

				//Return UI tile to DISABLE
				MonoSingleton<TileManager>.Instance.ReturnUiTile(m_UITile);

				m_PopupTilesLeft.gameObject.SetActive(true);

				m_PopupTilesLeft.ActiveList(true);
				m_PopupTilesLeft.SetTotalTile(TilesInGameTxt.text, TilesRemainingTxt.text);
				RemoveCurrentPlayerFXs();
				GameManager.Instance.CamTarget.CameraGamePlay.enabled = false;
				if (!m_DisplayHudTile)
				{
					TilePlacement.SetActive(true);
				}
			}
		});
	}

	public void OnPressHidePopupTilesLeft()
	{
		if (GameManager.Instance.GameInfo.GameState.IsLoading)
		{
			return;
		}

		if (!mCamera.isActiveAndEnabled)
		{
			return;
		}
		
		// Undoes OnPressShowPopupTilesLeft: all UI tiles are returned, the remembered tile is
		// placed again one frame later, TilePlacement is hidden again during the meeple phase and
		// the camera and highlights are restored.
		if(GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.TileRemainingList))
		{
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.close_remaining_tile_list, AmplitudeOtherAction.not_applicable);

			MonoSingleton<TileManager>.Instance.ReturnAllUiTile();

			StartCoroutine(Wait_PlaceUITile());

			m_PopupTilesLeft.ActiveList(false);
			if (!m_DisplayHudTile)
			{
				TilePlacement.SetActive(false);
			}
			GameManager.Instance.CamTarget.CameraGamePlay.enabled = true;
			if (m_CurrentPlayer != null)
			{
				OnCurrentPlayerChanged(m_CurrentPlayer);
			}
		}
	}

	private IEnumerator Wait_PlaceUITile()
	{
		// Waits one frame so that placing the tile comes after the ReturnAllUiTile call made just
		// before this coroutine started.
		yield return null;
		PlaceUITile(m_UITileKey, false);
	}

	#endregion

	#endregion

	

	#region UI Tile Update

	private void UpdateRegionViewer()
	{
		GameManager.Instance.Game.RefreshRegionViewer();
	}

	/// <summary>
	/// Records the key so the tile can be placed again later, then resolves it to a tile instance
	/// through the tile manager. aDesactiveValideBtn disables the checkmark button.
	/// </summary>
	public void PlaceUITile(int aTileKey, bool aDesactiveValideBtn)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " HUDScreen::PlaceUITile " + aTileKey);
		}
		m_UITileKey = aTileKey;
		PlaceUITile(MonoSingleton<TileManager>.Instance.GetUITileInstance(aTileKey),aDesactiveValideBtn);
	}

	private void PlaceUITile(Tile aTileToPlace, bool aDesactiveValideBtn)
	{
		
		if (aTileToPlace != null)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " HUDScreen::PlaceUITile " + aTileToPlace.m_TileData.m_Key);
			}

			// The previous HUD tile is deactivated only if it is a different object; placing the
			// same tile twice leaves it active.
			if (m_UITile != null)
			{
				if( aTileToPlace != m_UITile )
				{
					m_UITile.gameObject.SetActive(false);
				}
			}

			m_UITile = aTileToPlace;

			SetUITileTransform();

			// Tiles with a castle shield get their child OrientTowardsCam pointed at the HUD
			// camera, refreshed on the next frame, so the shield faces this camera instead of the
			// gameplay one.
			if (Tile.HasSectionOfType(ETileSectionType.CastleShield, aTileToPlace.m_TileData))
			{
				OrientTowardsCam tcc = aTileToPlace.GetComponentInChildren<OrientTowardsCam>(true);
				tcc.mainCam = mCamera;
				tcc.ForceUpdateNextFrame();
			}

			if (aDesactiveValideBtn)
			{
				DeactivateCheckmarkButton();
			}

			// Listeners receive the unique id of the tile now shown in the HUD.
			MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnNewUIHudTile, m_UITile.TileUniqueId);
		}
		else
		{
			// A null tile leaves m_UITile, the key's tile and the checkmark untouched and only
			// logs an error.
			Debug.LogError("HUDScreen::PlaceUITile aTileToPlace == null");
		}
	}

	/// <summary>
	/// Puts m_UITile into the TilePlacement slot with a fixed scale, position and rotation, and
	/// hides the preview canvas. m_UITile must already be set.
	/// </summary>
	public void SetUITileTransform()
	{
		m_CanvasTilePreview.SetActive(false);

		m_UITile.gameObject.SetActive(true);
		m_UITile.transform.SetParent(TilePlacement.transform);
		m_UITile.transform.localScale = Vector3.one * 160.8099f;
		m_UITile.transform.localPosition = new Vector3 (1.88916f, -15.4f, -120.4962f);
		m_UITile.transform.eulerAngles = new Vector3(-30.956f, 56.875f, -43.415f);
	}

	/// <summary>
	/// The opposite placement to SetUITileTransform: the same tile moves into the preview canvas,
	/// larger and rotated -90 degrees on x.
	/// </summary>
	public void ShowCurrentTile()
	{
		m_CanvasTilePreview.SetActive(true);

		m_UITile.transform.SetParent(m_CanvasTilePreview.transform);
		m_UITile.transform.localScale = Vector3.one * 500f;
		m_UITile.transform.localPosition = new Vector3(0, -40f, 0);
		m_UITile.transform.eulerAngles = new Vector3(-90f , 0f , 0f);
	}
	#endregion

	#region hud player

	void OnPlayerScoreModified(CarcPlayer aPlayer, Score aScore)
	{
		// Score updates for players without a panel are ignored; the panel shows the total score.
		if (HUDPlayers.ContainsKey(aPlayer))
		{
			HUDPlayers[aPlayer].SetPoints(aScore.TotalScore);
		}
	}
	#endregion

	#region HudInteraction
	/// <summary>
	/// Enters the tile phase: the dispenser is hidden (which also unsubscribes from the current
	/// player's count changes), TilePlacement is shown, the selected dummy meeple is hidden and the
	/// cancel button is removed.
	/// </summary>
	public void ShowTile()
	{
        SetActiveCameraHUD(!GameManager.Instance.GameInfo.GameState.IsLoading);

        HideMeepleDispensor();

		TilePlacement.SetActive (true);

		m_DisplayHudTile = true;

		DisplayMeeple (false);
		CancelButton.SetActive (false);
	}

	/// <summary>
	/// Enters the meeple phase. ShowMeepleDispensor runs first because it chooses SelectedType,
	/// which OnRemoveMeeple and DisplayMeeple then use to empty and show the matching dummy.
	/// </summary>
	public void ShowMeeple()
	{
		ShowMeepleDispensor();

		OnRemoveMeeple ();

		TilePlacement.SetActive (false);

		m_DisplayHudTile = false;

		DisplayMeeple (true);
		CancelButton.SetActive (true);
	}

	private void DisplayMeeple(bool aDisplay)
	{
		// Shows or hides only the dummy of the selected type; callers hide the old type before
		// changing SelectedType.
		if (MeeplePlacedObj[(int)SelectedType] != null)
		{
			MeeplePlacedObj[(int)SelectedType].gameObject.SetActive(aDisplay);
		}
	}

	public void ShowConfirm(bool aShow)
	{
		ConfirmButton.SetActive (aShow);
	}

	public void HideConfirmCancel()
	{
		ShowConfirm (false);
		CancelButton.SetActive (false);
	}

	public void InteractableConfirmButton(bool interactable)
	{
		ConfirmButton.GetComponent<Button>().interactable = interactable;
	}

	public void DisableCancelButton()
	{
		CancelButton.GetComponent<Button>().interactable = false;
	}

	public void EnableCancelButton()
	{
		CancelButton.GetComponent<Button>().interactable = true;
	}

	public void OnPlaceMeeple()
	{
		if (MeeplePlacedObj[(int)SelectedType] != null)
		{
			MeeplePlacedObj[(int)SelectedType].SetFull();
		}

	}

	public void OnRemoveMeeple()
	{
		if (MeeplePlacedObj[(int)SelectedType] != null)
		{
			MeeplePlacedObj[(int)SelectedType].SetEmpty();
		}
	}

	public void OnPlaceTile()
	{
	}
	#endregion

	#region GameFlow
	/// <summary>
	/// Handler for the current-player event; it never forces the animation.
	/// </summary>
	public void OnNewPlayerTurn(NordadexPlayer aPlayer)
	{
		OnNewPlayerTurn(aPlayer, false);
	}

	public void OnNewPlayerTurn(NordadexPlayer aPlayer, bool aForceAnim)
	{
		if (m_Compass == null)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.LogError("HUDScreen::OnNewPlayerTurn m_Compass == null");
			}
		}
		// The compass is cleared on every turn change, even when the checks below stop the popup.
		m_Compass.RemoveCompass();

		if (aPlayer == null)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.LogError("HUDScreen::OnNewPlayerTurn aPlayer == null");
			}
		}
		// The your-turn popup is shown only for a local human player, unless aForceAnim bypasses
		// the human check. During loading it appears only on the last replayed event, and never
		// once the game is over.
		if(aPlayer.Agent.PlayerType != EPlayerType.Human && !aForceAnim)
		{
			//We don't display the popUp when it's not a human
			return;
		}

		if (!aPlayer.IsMe())
		{
			return;
		}

		if (GameManager.Instance.GameInfo.GameState.IsLoading && !GameManager.Instance.GameInfo.GameState.IsLastEvent())
		{
			return;
		}

		if (!GameManager.Instance.Game.GameFlow.IsGameOver())
		{
			YourTurnPanel.SetTrigger("Show");

			// Online games use the own-turn text; offline games use the other text with the
			// player's name as its argument.
			if(GameManager.Instance.GameInfo.IsOnline)
			{
				m_YourTurnText.SetNewKey(LOC_ID_NEXT_PLAYER_TURN_OWN, ELocalizationSections.ESections.UI_HUD);
			}
			else
			{
				m_YourTurnText.SetNewKey(LOC_ID_NEXT_PLAYER_TURN_OTHER, new object[] { aPlayer.Name }, ELocalizationSections.ESections.UI_HUD);
			}

			ActiveCompassAbbot(aPlayer as CarcPlayer);
		}

	}
	
	private void ActiveCompassAbbot(CarcPlayer aPlayer)
	{
		// The compass is shown only when the player has an abbot entry with none left, meaning
		// their abbot is on a tile. It points at the used slot and shows the first region's score,
		// or 0 when no region is found.
		if (aPlayer.MeeplesLeft.ContainsKey(EMeepleType.Abbot) && aPlayer.MeeplesLeft[EMeepleType.Abbot] <= 0)
        {
			MeepleSlot curMeepleSlot = (aPlayer.Agent as CarcAgent).TileWithAbbot.m_TileData.GetMeepleSlotUsed();
            if (curMeepleSlot != null)
            {
				List<Region> regions = GameManager.Instance.Game.Board.BoardState.GetRegionByTile((aPlayer.Agent as CarcAgent).TileWithAbbot.m_TileData.m_Key, curMeepleSlot);
		 		int score = 0;
				if(regions != null && regions[0] != null)
				{
					score = regions[0].GetRegionScore(false); 
				}
				m_Compass.ActiveCompass(EMeepleType.Abbot ,curMeepleSlot.transform, score);
            }
            else
            {
				Debug.LogWarning("HUDScreen::ActiveCompassAbbot no find abbot on the tile with abbot");
            }
        }
	}

	private void UpdateCompassAbbotScore(CarcPlayer aPlayer)
	{
		// Returns early when the player has no tile with an abbot. Otherwise it refreshes the
		// compass points with the same rule as ActiveCompassAbbot, but only outside loading and
		// when the current player is human.
		if ((aPlayer.Agent as CarcAgent).TileWithAbbot == null)
		{
			return;
		}

		if (!GameManager.Instance.GameInfo.GameState.IsLoading && m_CurrentPlayer.Agent.PlayerType == EPlayerType.Human 
			&& aPlayer.MeeplesLeft.ContainsKey(EMeepleType.Abbot) && aPlayer.MeeplesLeft[EMeepleType.Abbot] <= 0)
		{
			MeepleSlot curMeepleSlot = (aPlayer.Agent as CarcAgent).TileWithAbbot.m_TileData.GetMeepleSlotUsed();
			if (curMeepleSlot != null)
			{
				List<Region> regions = GameManager.Instance.Game.Board.BoardState.GetRegionByTile((aPlayer.Agent as CarcAgent).TileWithAbbot.m_TileData.m_Key, curMeepleSlot);
				int score = 0;
				if (regions != null && regions[0] != null)
				{
					score = regions[0].GetRegionScore(false);
				}
				if (m_Compass != null)
				{
					m_Compass.UpdatePoints(score);
				}
			}
		}
	}


	#endregion

	#region Chat

	private void InitChat()
	{
		// Chat is usable only online. When online, every message already kept by the manager is
		// replayed through AddMessage, so history from before this HUD existed appears.
		ChatButton.GetComponent<Button>().interactable = GameManager.Instance.GameInfo.IsOnline;

		if (GameManager.Instance.GameInfo.IsOnline == true)
		{
			for (int player = 0; player < MonoSingleton<NordadexManager>.Instance.VelsavikManager.InGameChatMessages.Count; ++player)
			{
				AddMessage(MonoSingleton<NordadexManager>.Instance.VelsavikManager.InGameChatMessages[player]);
			}
		}
	}

	private void OnReceiveInGameChatMessage(ChatHistoryEntry aLastEntry)
	{
		// Null entries from the event are ignored.
		if( aLastEntry != null )
		{
			AddMessage(aLastEntry);
		}
	}

	private void AddMessage(ChatHistoryEntry aEntry)
	{
		m_MessageWasJustAdded = true;

		// When the chat panel is closed, the unread badge is shown for any message. The preview
		// with text and avatar opens only for messages whose player_id differs from the local
		// player's w_w_w_id.
		if (m_ChatPanel.IsOpen() == false)
		{
			ChatNotif.SetActive(true);

			//We don't show notification for our own player
			if(MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer().w_w_w_id != aEntry.player_id)
			{
				m_LastChatMessage.SetText( aEntry.text );

				var player = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetPlayerWithWWWId( aEntry.player_id );
				m_PlayerAvatar.InitAvatar( player , false );

				if (m_LastChatMessagePanel.IsOpen() == false)
				{
					m_LastChatMessagePanel.OpenPanel();
				}
			}
		}
	}

	#endregion

	#region In/out Wait popup Connection
	private void OnDisplayWaitConnection()
	{
		if(ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + "HudScreen::OnDisplayWaitConnection");
		}

		// Stop DoWaitAndHideConnectionPopup coroutine
		if (m_HideConnectionPopupCoroutine != null)
		{
			StopCoroutine(m_HideConnectionPopupCoroutine);
			m_HideConnectionPopupCoroutine = null;
		}

		m_WaitConnectionLoading.SetActive(true);
		Animator anim = m_WaitConnectionLoading.GetComponent<Animator>();
		// The opposite trigger is reset before setting the new one, so a queued Out cannot play
		// after In, and OnHideWaitConnection does the same the other way round.
		anim.ResetTrigger("Out");
		anim.SetTrigger("In");

		// Arms the failsafe checked in Update: 75 seconds without a reconnect ends the match
		// through ProcessErrorDuringMatch.
		mFailsafeTimer = 75f;
	}

	private void OnHideWaitConnection()
	{
		if(ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + "HudScreen::OnHideWaitConnection");
		}
		// Disarms the failsafe before anything else, so Update cannot fire it after a successful
		// reconnect.
		mFailsafeTimer = -1.0f;

		Animator anim = m_WaitConnectionLoading.GetComponent<Animator>();
        // The out animation is only triggered on an active animator; in both cases the popup is
        // deactivated 0.25 seconds later by the coroutine.
        if (anim.isActiveAndEnabled)
        {
			anim.ResetTrigger("In");
			anim.SetTrigger("Out");
		}

		m_HideConnectionPopupCoroutine = StartCoroutine(DoWaitAndHideConnectionPopup());
	}

	private IEnumerator DoWaitAndHideConnectionPopup()
	{
		yield return new WaitForSeconds(0.25f);
		m_WaitConnectionLoading.SetActive(false);
	}


	#endregion

	#region Application create for PoolManager
	//Use for Application for pauseQuitGame of PoolManager. Override in HUDScreen for trigger PauseButton instead of quit
	private void OnApplicationPause(bool pauseStatus)
	{
		// Only offline games are paused on backgrounding, and only when no pause screen is open;
		// OnPressPauseBtn still applies its own guards.
		if(pauseStatus && !GameManager.Instance.GameInfo.IsOnline && ScreenManager.Instance.GetScreen(EScreen.PauseScreen) == null)
		{
			OnPressPauseBtn();
		}
	}
	#endregion

	private void SetMeeples()
	{
		if(GameManager.Instance.GameInfo == null)
		{
			return;
		}

		// Extra meeple buttons are only switched on here, never off, so their inactive state must
		// come from the scene. The abbot and big meeple buttons depend on the game version flags,
		// and the big meeple button is also shown whenever the tutorial manager exists.
		MaskFlag GameVersion = GameManager.Instance.GameInfo.GameVersions;

		//Activate Abbot
		if(GameVersion.HasFlag(CarcassonneVersion.Abbot))
		{
			MeepleButtons[(int)EMeepleType.Abbot].gameObject.SetActive(true);
		}
		//Activate BigMeeple
		if(GameVersion.HasFlag(CarcassonneVersion.BigMeeple))
		{
			MeepleButtons[(int)EMeepleType.BigMeeple].gameObject.SetActive(true);
		}

        //Activate BigMeeple in case of tutorial
        if (LorvaTor.TutorialModule.LHTutorialManager.Instance != null)
        {
            MeepleButtons[(int)EMeepleType.BigMeeple].gameObject.SetActive(true);
        }
    }

	public void SetActiveCameraHUD(bool aActive)
    {
		// Only the camera component is toggled; button handlers read its isActiveAndEnabled to
		// ignore input while it is off.
		mCamera.enabled = aActive;
	}

    #region Anim2d

	/// <summary>
	/// Turns off the thinking animation on every player panel.
	/// </summary>
	public void DisableAnimThinking()
    {
		List<CarcPlayer> lListCarcPlayer = HUDPlayers.Keys.ToList();
		for (int i = 0; i < lListCarcPlayer.Count; i++)
		{
			HUDPlayers[lListCarcPlayer[i]].SetActiveAIThinking(false);
		}
	}

	public void EnableAnimThinkingAI(NordadexPlayer aPlayer)
	{
		List<CarcPlayer> lListCarcPlayer = HUDPlayers.Keys.ToList();
		for (int i = 0; i < lListCarcPlayer.Count; i++)
		{
			// Exactly the panel of aPlayer shows the thinking animation; every other panel is
			// turned off, so no previous player keeps it.
			HUDPlayers[lListCarcPlayer[i]].SetActiveAIThinking(lListCarcPlayer[i] == aPlayer);
		}
	}

	#endregion
}
