/*
 * Runs a scripted single-player tutorial match as a numbered sequence of steps, and each step is
 * mapped to an enter callback in a StateMachineGame. NextStep advances a step counter. It is
 * called from game events (GameFlowStepDone, tile rotation, meeple taps) and from timed Invoke
 * calls, and SelectState then copies the counter into the enum and switches the state machine.
 * Step callbacks toggle HUD buttons, arrows, hands and popup text, and they drive the scripted
 * opponent through TutorialAgent calls. After the scripted part, the manager waits for the free
 * game to end. Meanwhile it inserts one-off contextual popups for road, city, shared-region and
 * last-meeple events, then returns to waiting. Each completed or quit step is reported to
 * AmplitudeManager with the time measured by m_Timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using allalor.carcassonne;
using allalor.carcassonne.input;
using allalor.screenmanager;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
  /// <summary>
  /// Contextual popups for the free-play phase; the two HashSets below make each one appear at most
  /// once per tutorial run.
  /// </summary>
  private enum EContextualTutorial
  {
    TUTO_ROAD_CLOSED,
    TUTO_CITY_CLOSED,
    TUTO_REGION_SHARED,
    TUTO_LAST_MEEPLE_PLACED
  }

  /// <summary>
  /// Steps are visited in numeric order, because NextStep increments an int and casts it back.
  /// Implicit values run 0..8, then come the explicit 10 and 9, then 11 upward to STEP_END = 25. So
  /// after STEP_BOT_MEEPLEBACK (8) the next step is STEP_SHOWSCORE (9), then
  /// STEP_SHOW_MEEPLECOUNTER (10). STEP_CONTEXTUAL_TUTORIAL is 100, above STEP_END, which keeps it
  /// out of the increment range.
  /// </summary>
  public enum ETutorialStep
  {
    STEP_INTRO,
    STEP_PLACE_FIRST_TILE,
    STEP_TILEPLACEMENT_WAIT,
    STEP_TILEPLACEMENT,
    STEP_PLACEMEEPLE,
    STEP_PLACEMEEPLEDONE,
    STEP_BOT_START1, 
    STEP_BOT_PLACETILE1,
    STEP_BOT_MEEPLEBACK, 
    STEP_SHOW_MEEPLECOUNTER = 10,
    STEP_SHOWSCORE = 9,
    STEP_PLACETILE2 = 11,
    STEP_CONFIRMTILE2,
    STEP_PLACEMEEPLE2,
    STEP_TUTOBOT_LASTTILE2,
    STEP_TUTOBOT_LASTTILE3,
    STEP_MONASTERY_TILE,
    STEP_MONASTERY_ROTATE,
    STEP_MONASTERY_MEEPLE,
    STEP_DONE,
    STEP_DONE2,
    STEP_WAITENDGAME,
    STEP_WAIT_RESULT_ROAD_CLICK, //and continue
    STEP_WAIT_RESULT_MONASTERY_CLICK, //and continue
    STEP_WAIT_RESULT_CITY_CLICK, //and continue
    STEP_END,
    STEP_CONTEXTUAL_TUTORIAL = 100, // Display contextual tutorial
  }

  // Tutorial data
  private static TutorialManager m_Instance;
  /// <summary>
  /// Set in Start and cleared in OnDestroy, so it is null before this component starts and after it
  /// is destroyed.
  /// </summary>
  public static TutorialManager Instance { get { return m_Instance; } }

	public GameObject m_TutorialGameInstance;
	private string m_HumanPlayerName;

/*- - - - - - - - - Tuto Bot playing with properties/privates/FirstTile/SecondTile/LastTile - - - - - - - - - - - - - */
	private TutorialAgent                 m_TutoBot;
  private TutorialPopup                 m_Popup;
	/// <summary>
	/// Tile names, converted by ListToString and written in this order as the tile list of the
	/// StartGame command built in GetInitialState.
	/// </summary>
	[SerializeField] private string[]			  m_TilesId;
	[SerializeField] private GameObject		  m_TutorialPopup;	
	[SerializeField] private GameObject		  m_TutorialArrow;
	private HUDScreen								      m_HudScreen;
	private ScoreboardScreen					  m_ScoreScreen;
	/// <summary>
	/// Rotation counter for the first tile, reset to 0 when STEP_TILEPLACEMENT starts and kept in
	/// 0..2 by OnRotate; ShowRoadConnectMeepleSlot reads it to choose which meeple slots to hide.
	/// </summary>
	private int									          m_RotateCount;
	[SerializeField] private GameObject		  m_TutoTileHand;
	[SerializeField] private GameObject		  m_TutoMeepleHand;

	private StateMachineGame						m_TutorialStateMachine;

   /// <summary>
   /// Int step counter that NextStep increments and other methods assign directly; it becomes the
   /// active state only once SelectState copies it into mTutorialStep.
   /// </summary>
   private int                              mCurrentTutorialStep;
   /// <summary>
   /// Enum mirror of the active state, written only in SelectState; between an assignment to
   /// mCurrentTutorialStep and the next SelectState the two differ.
   /// </summary>
   private ETutorialStep                    mTutorialStep;
   /// <summary>
   /// Measures time spent in the current step for the analytics calls; NextStep resets it after
   /// each report.
   /// </summary>
   private Timer                            m_Timer = new Timer();  
   private GameObject                       m_Arrow;
   /// <summary>
   /// True only while OnGamePaused has hidden a visible popup, so unpausing re-shows the popup only
   /// in that case.
   /// </summary>
   private bool                             mPopupTemporaryHidden;

   /// <summary>
   /// Contextual popups already shown, checked before queueing so each appears once per run;
   /// StartTutorial clears it.
   /// </summary>
   private HashSet<EContextualTutorial> mContextualTutorialCompleted = new HashSet<EContextualTutorial>();
   /// <summary>
   /// Contextual popups queued by game events during free play; Update drains it one entry per
   /// visit to STEP_WAITENDGAME.
   /// </summary>
   private HashSet<EContextualTutorial> mContextualTutorialWaiting = new HashSet<EContextualTutorial>();

  /*- - - - - - - - - - - MonoBehaviour Function - - - - - - - - - - -*/
  public TutorialManager()
   {
   }

   /// <summary>
   /// Active step as last applied by SelectState, not the raw counter.
   /// </summary>
   public ETutorialStep TutorialStep
   {
      get
      {
         return mTutorialStep;
      }
   }
   /// <summary>
   /// Registers one callback per step; NextStep and SelectState only pick the state, and these
   /// callbacks do the work. Only STEP_TILEPLACEMENT also has an OnExit handler, which hides the
   /// HUD hand when that step is left.
   /// </summary>
   private void CreateTutorialStateMachine()
   {
      m_TutorialStateMachine = new StateMachineGame();
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_INTRO, StateMachineGame.TypeActionState.OnEnter, OnStepIntro);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_PLACE_FIRST_TILE, StateMachineGame.TypeActionState.OnEnter, OnStepPlaceFisrtTile);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_TILEPLACEMENT_WAIT, StateMachineGame.TypeActionState.OnEnter, OnStepPlaceFirstTileWait);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_TILEPLACEMENT, StateMachineGame.TypeActionState.OnEnter, OnStepRotateFirstTile);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_TILEPLACEMENT, StateMachineGame.TypeActionState.OnExit, OnStepTilePlacementExit);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_PLACEMEEPLE, StateMachineGame.TypeActionState.OnEnter, OnStepPlaceMeeple);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_PLACEMEEPLEDONE, StateMachineGame.TypeActionState.OnEnter, OnStepConfirmMeeplePlaceDone);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_BOT_START1, StateMachineGame.TypeActionState.OnEnter, OnStepBotStart);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_BOT_PLACETILE1, StateMachineGame.TypeActionState.OnEnter, OnStepBotPlaceTile);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_BOT_MEEPLEBACK, StateMachineGame.TypeActionState.OnEnter, OnGotMeepleBack);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_SHOW_MEEPLECOUNTER, StateMachineGame.TypeActionState.OnEnter, OnShowCaseMeepleCounter);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_SHOWSCORE, StateMachineGame.TypeActionState.OnEnter, OnShowScore);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_PLACETILE2, StateMachineGame.TypeActionState.OnEnter, OnStepPlaceTile2);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_CONFIRMTILE2, StateMachineGame.TypeActionState.OnEnter, OnStepConfirmTile2);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_PLACEMEEPLE2, StateMachineGame.TypeActionState.OnEnter, OnStepPlaceMeeple2);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_TUTOBOT_LASTTILE2, StateMachineGame.TypeActionState.OnEnter, OnStepTutoLastTile2);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_TUTOBOT_LASTTILE3, StateMachineGame.TypeActionState.OnEnter, OnStepTutoLastTile3);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_MONASTERY_TILE, StateMachineGame.TypeActionState.OnEnter, OnStepMonasteryTile);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_MONASTERY_ROTATE, StateMachineGame.TypeActionState.OnEnter, OnStepMonasteryRotation);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_MONASTERY_MEEPLE, StateMachineGame.TypeActionState.OnEnter, OnStepMonasteryMeeple);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_DONE, StateMachineGame.TypeActionState.OnEnter, OnStepDone);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_DONE2, StateMachineGame.TypeActionState.OnEnter, OnStepDone2);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_WAIT_RESULT_ROAD_CLICK, StateMachineGame.TypeActionState.OnEnter, OnStepScoreIncompleteRoad);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_WAIT_RESULT_CITY_CLICK, StateMachineGame.TypeActionState.OnEnter, OnStepScoreIncompleteCity);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_WAIT_RESULT_MONASTERY_CLICK, StateMachineGame.TypeActionState.OnEnter, OnStepScoreIncompleteMonastery);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_WAITENDGAME, StateMachineGame.TypeActionState.OnEnter, OnWaitForEndGame);
      m_TutorialStateMachine.AddState((Enum)ETutorialStep.STEP_CONTEXTUAL_TUTORIAL, StateMachineGame.TypeActionState.OnEnter, OnContextualTutorial);
   }

   /// <summary>
   /// Delegates to the popup; m_Popup is assigned only after Start's 0.1 s delay, so this must not
   /// be called before then.
   /// </summary>
   public bool CanOpenPauseMenu()
   {
      return m_Popup.CanOpenPauseMenu();
   }

   /// <summary>
   /// Compares the raw counter, so it returns true at STEP_END (25). It also returns true while a
   /// contextual popup is up, because DisplayContextualTutorial sets the counter to 100.
   /// </summary>
   public bool IsTutorialDone()
   {
      return mCurrentTutorialStep >= (Int32)ETutorialStep.STEP_END;
   }

   /// <summary>
   /// Builds the command script that starts the tutorial match: two color picks, a StartGame line
   /// embedding the tile list, avatar ids and display names, and a NextPlayer line with ids 0 and
   /// 1. Example: if m_TilesId yields unique ids 12 and 40, the tile list inside the braces is
   /// "12|40".
   /// </summary>
   public string GetInitialState()
   {
      string tiles = ListToString(m_TilesId);
      int tEnemyId = 1;
      int tPlayerHumanId = 0;
      int tPlayerAvatarId = 0;
      string tPlayerHumanName = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_COLUMN_PLAYER_LABEL"); 
      string tPlayerEnemyName = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIEASY"); 

      // Without a connected player, the localized placeholder name and avatar id 0 are kept;
      // otherwise that player's name and w_w_w_id replace them.
      if(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
      {
         tPlayerHumanName = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.name;
         tPlayerAvatarId = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id;
      }

      return "PickColor(" + tPlayerHumanId + ",1)\n" +
      "PickColor(" + tEnemyId + ",0)\n" +
      "StartGame(0,1,2,{" + tiles + "},{0|1},{" + tPlayerAvatarId + "|1},{1|5},{0|1},{" + tPlayerHumanName + "|" + tPlayerEnemyName + "})\n" +
      "NextPlayer("+ tPlayerHumanId + "," + tEnemyId + ")\n";

   }

   /// <summary>
   /// Reports the finished step, then advances. Below STEP_END the counter is incremented and
   /// applied, e.g. 20 (STEP_DONE2) becomes 21 (STEP_WAITENDGAME). From the contextual state
   /// (counter 100) it jumps back to STEP_WAITENDGAME instead. At STEP_END neither branch runs, so
   /// only the report and the timer reset happen.
   /// </summary>
   public void NextStep()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::NextStep " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      // Uses the counter before it changes, so the report names the step being left.
      MonoSingleton<AmplitudeManager>.Instance.TutorielStep((ETutorialStep)mCurrentTutorialStep, "completed", m_Timer.GetTime(), false);
      if (mCurrentTutorialStep < (Int32)ETutorialStep.STEP_END)
      {
         mCurrentTutorialStep++;
         SelectState();
      }
      else if (mTutorialStep == ETutorialStep.STEP_CONTEXTUAL_TUTORIAL)
      {
         mCurrentTutorialStep = (Int32)ETutorialStep.STEP_WAITENDGAME;
         SelectState();
      }
      // Reset on every call, including the STEP_END case, so the next report measures from this
      // point.
      m_Timer.Reset();
   }

	/*- - - - - - - - - - - MonoBehaviour Function - - - - - - - - - - -*/
   IEnumerator Start()
	{
      // Start runs as a coroutine, and the state machine is built before the first yield, so it
      // exists before Update first calls SMUpdate. The game object is activated a frame later. The
      // popup is created 0.1 s after that, just before StartTutorial, and popup-dependent methods
      // rely on this sequence having finished.
      m_Instance = this;
      CreateTutorialStateMachine();
      yield return null;
		
		m_TutorialGameInstance.SetActive(true);
		
		yield return new WaitForSeconds(0.1f);
		
		GameObject tObj = Instantiate(m_TutorialPopup) as GameObject;
		m_Popup = tObj.GetComponent<TutorialPopup>();		
		
		StartTutorial();
	}

	/// <summary>
	/// Removes the rotation and end-of-game listeners added by step callbacks and clears the
	/// singleton; the pause listener is removed in Quit instead.
	/// </summary>
	private void OnDestroy()
	{
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnTutorialRotateTile, OnRotate);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnTutorialEndGame, OnEndGame);
		m_Instance=null;
	}

	/// <summary>
	/// Removes the pause listener and reports the current step as quit, with its elapsed time.
	/// </summary>
	public void Quit()
	{
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<bool>(EGlobalEvent.OnPauseClicked, OnGamePaused);
      MonoSingleton<AmplitudeManager>.Instance.TutorielStep((ETutorialStep)mCurrentTutorialStep, "quit", m_Timer.GetTime(), false);
	}

	/*- - - - - - - - - - - public function - - - - - - - - - - -*/
	public void StartTutorial()
	{
      // Resets all run state so a run starts at STEP_INTRO with empty contextual sets; the intro
      // state is only entered later, when OnGameStarted calls SelectState.
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::StartTutorial " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutorialArrow.SetActive(false);
      mCurrentTutorialStep = (Int32)ETutorialStep.STEP_INTRO;
      mTutorialStep = ETutorialStep.STEP_INTRO;
      m_Timer.Start();

      mContextualTutorialCompleted.Clear();
      mContextualTutorialWaiting.Clear();
      mPopupTemporaryHidden = false;

		// Marks the game offline and leaves the main lobby before the match events arrive.
		MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = false;
      MonoSingleton<NordadexManager>.Instance.VelsavikManager.ExitMainLobby(false);			
      // OnGameStarted removes itself on its first call, so this listener fires once per run.
      MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGameStarted, OnGameStarted);

		MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnPauseClicked, OnGamePaused);
	}

   private void OnGamePaused(bool aIsPaused)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnGamePaused " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      // Hides the popup while paused and remembers doing so; a popup that was already hidden stays
      // hidden on resume.
      if (aIsPaused)
      {
         if (m_Popup.isActiveAndEnabled)
         {
            m_Popup.gameObject.SetActive(false);
            mPopupTemporaryHidden = true;
         }
      }
      else
      {
         if (mPopupTemporaryHidden)
         {
            mPopupTemporaryHidden = false;
            m_Popup.gameObject.SetActive(true);
         }
      }
   }

	private void Update()
	{
		// The state machine's per-frame hook runs first, then the step timer advances.
		m_TutorialStateMachine.SMUpdate();

      if (m_Timer != null)
      {
         m_Timer.Update();
      }

      // Contextual popups are shown only from the waiting state. DisplayContextualTutorial
      // switches to STEP_CONTEXTUAL_TUTORIAL, so this check stays false until the state is
      // STEP_WAITENDGAME again, which gives one popup per visit.
      if (mContextualTutorialWaiting.Count > 0 && mTutorialStep == ETutorialStep.STEP_WAITENDGAME)
      {
         DisplayContextualTutorial();
      }
	}

   /// <summary>
   /// Enters the contextual state first; its enter callback pauses the game and detaches the event
   /// listeners. It then shows exactly one queued popup in fixed priority: road, city, shared
   /// region, last meeple. Example: with road and city both queued, road is shown now and city on
   /// the next return to waiting. Each shown entry moves from the waiting set to the completed set.
   /// </summary>
   private void DisplayContextualTutorial()
   {
      mCurrentTutorialStep = (Int32)ETutorialStep.STEP_CONTEXTUAL_TUTORIAL;
      SelectState();

      if (mContextualTutorialWaiting.Contains(EContextualTutorial.TUTO_ROAD_CLOSED))
      {
         m_Popup.ShowText("CARC_TUTORIAL_BLOCK_C_1A", true);
         mContextualTutorialCompleted.Add(EContextualTutorial.TUTO_ROAD_CLOSED);
         mContextualTutorialWaiting.Remove(EContextualTutorial.TUTO_ROAD_CLOSED);
      }
      else if (mContextualTutorialWaiting.Contains(EContextualTutorial.TUTO_CITY_CLOSED))
      {
         m_Popup.ShowText("CARC_TUTORIAL_BLOCK_C_2A", true);
         mContextualTutorialCompleted.Add(EContextualTutorial.TUTO_CITY_CLOSED);
         mContextualTutorialWaiting.Remove(EContextualTutorial.TUTO_CITY_CLOSED);
      }
      else if (mContextualTutorialWaiting.Contains(EContextualTutorial.TUTO_REGION_SHARED))
      {
         m_Popup.ShowText("CARC_TUTORIAL_BLOCK_C_3A", true);
         mContextualTutorialCompleted.Add(EContextualTutorial.TUTO_REGION_SHARED);
         mContextualTutorialWaiting.Remove(EContextualTutorial.TUTO_REGION_SHARED);
      }
      else if (mContextualTutorialWaiting.Contains(EContextualTutorial.TUTO_LAST_MEEPLE_PLACED))
      {
         m_Popup.ShowText("CARC_TUTORIAL_BLOCK_C_4A", true);
         mContextualTutorialCompleted.Add(EContextualTutorial.TUTO_LAST_MEEPLE_PLACED);
         mContextualTutorialWaiting.Remove(EContextualTutorial.TUTO_LAST_MEEPLE_PLACED);
      }
   }

   /// <summary>
   /// Pauses the game and detaches the four listeners that OnWaitForEndGame attaches, so nothing
   /// more is queued while the popup is up; re-entering STEP_WAITENDGAME unpauses and attaches them
   /// again.
   /// </summary>
   private void OnContextualTutorial()
   {
      MonoSingleton<GameManager>.Instance.PauseGame();

      MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<CarcPlayer>>(EGlobalEvent.OnRoadCompleted, OnRoadCompleted);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<CarcPlayer>>(EGlobalEvent.OnCastleCompleted, OnCastleCompleted);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnRegionShared, OnRegionShared);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnMeeplePlacedConfirmed, OnMeeplePlaced);
   }

	private void FixedUpdate()
	{
		m_TutorialStateMachine.SMFixedUpdate();
	}

	private void LateUpdate()
	{
		m_TutorialStateMachine.SMLateUpdate();
	}

	/// <summary>
	/// Joins the unique ids of the given tile names with "|" separators and no trailing one; an
	/// empty array gives an empty string, and one element gives just its id.
	/// </summary>
	private string ListToString(string[] aList)
	{
		string tList = string.Empty;
		
		for(int i = 0; i < aList.Length; ++i)
		{
			tList +=TileManager.GetUniqueTileId(aList[i]).ToString();
			if(i <  aList.Length - 1)
				tList += "|";
		}
		
		return tList;
	}

	/// <summary>
	/// Runs once when the match starts: clears board highlights and last-played effects, then
	/// enters the state named by the counter, which StartTutorial set to STEP_INTRO.
	/// </summary>
	private void OnGameStarted()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnGameStarted " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnGameStarted, OnGameStarted);
		HideAllAvailableTileConnection();
		HideAllLastTileFX();
      SelectState();
	}

   /// <summary>
   /// Reports the current step with its fourth argument true, unlike NextStep and Quit. It then
   /// disables the scoreboard's button and shows the closing text on it. The listener for this is
   /// attached in OnStepDone.
   /// </summary>
   private void OnEndGame()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnEndGame " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      MonoSingleton<AmplitudeManager>.Instance.TutorielStep((ETutorialStep)mCurrentTutorialStep, "completed", m_Timer.GetTime(), true);

      m_ScoreScreen = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.ScoreboardScreen) as ScoreboardScreen;
      m_ScoreScreen.EnableButton(false);

      m_ScoreScreen.ShowTutoText("CARC_TUTORIAL_BLOCK_D_2A");
   }
   
	/// <summary>
	/// First step: fetches the HUD screen, which every later step uses through m_HudScreen, so this
	/// must run before any of them. It hides the turn panel and HUD controls and shows the intro
	/// text over a blocker.
	/// </summary>
	private void OnStepIntro()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepIntro " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.HUDScreen) as HUDScreen;
		m_HudScreen.YourTurnPanel.gameObject.SetActive(false);

		DisableAllBTN();
		
      m_Popup.ShowHand(true);
      m_Popup.ShowTextWithBlocker("CARC_TUTORIAL_BLOCK_A_1A", true, true);
   }
	
	/// <summary>
	/// Opens the first placement. After all candidate positions are hidden, only index 0 is
	/// re-enabled, so the player has a single choice. GameFlowStepDone is attached here and stays
	/// attached until STEP_PLACEMEEPLE2 removes it. Meanwhile each ROTATETILE, PLACEMEEPLE or
	/// PLACETILE flow step advances the tutorial by one.
	/// </summary>
	private void OnStepPlaceFisrtTile()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepPlaceFisrtTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      // player place a tile
      m_Popup.ShowHand(false);
      m_HudScreen.m_TutoArrowScore.SetActive(false);
		m_HudScreen.m_TutoGameBlocker.SetActive(false);
		HideAllAvailableTileConnection();
		EnableSelectionObjects(0);
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_A_2A", false);
      m_TutoTileHand.SetActive(true);
      MonoSingleton<GenericEventManager>.Instance.AddListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
   }

	/// <summary>
	/// Blocks input and disables confirm for 0.5 s, after which WaitBeforeNextStep moves on to
	/// STEP_TILEPLACEMENT.
	/// </summary>
	private void OnStepPlaceFirstTileWait()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepPlaceFirstTileWait " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoTileHand.SetActive(false);
      m_HudScreen.m_TutoGameBlocker.SetActive(true);
		m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = false;

      StartCoroutine(WaitBeforeNextStep());
	}

	/// <summary>
	/// Re-enables confirm and input, and counts rotations from 0 so that ShowRoadConnectMeepleSlot
	/// later matches the tile's final orientation. The rotation listener stays attached until
	/// OnDestroy.
	/// </summary>
	private void OnStepRotateFirstTile()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepRotateFirstTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      // rotate tile and step 3 place tile confirm
      m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
      m_HudScreen.m_TutoGameBlocker.SetActive(false);
      m_TutoTileHand.SetActive(true);
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_A_3A", false);
      m_RotateCount = 0;
      MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTutorialRotateTile, OnRotate);
   }

	IEnumerator WaitBeforeNextStep()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::WaitBeforeNextStep " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      yield return new WaitForSeconds(0.5f);
		NextStep();
	}

	/// <summary>
	/// During STEP_TILEPLACEMENT each rotation moves the HUD hand onto the confirm button anchor.
	/// The counter cycles through three values: three rotations give 1, 2, then 3, which wraps to
	/// 0.
	/// </summary>
	private void OnRotate()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnRotate " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (mCurrentTutorialStep == (Int32)ETutorialStep.STEP_TILEPLACEMENT)
      {
         m_TutoTileHand.SetActive(false);
         m_HudScreen.m_TutoHand.transform.localPosition = m_HudScreen.m_ConfirmButtonAnchor.transform.localPosition;
         m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
         m_HudScreen.m_TutoHand.SetActive(true);
      }
      m_RotateCount++;
      if (m_RotateCount > 2)
         m_RotateCount = 0;
	}

	/// <summary>
	/// Each handled flow state advances by exactly one step, and other states are ignored; whether
	/// this fires at all depends on the listener being attached during the current step.
	/// </summary>
	private void OnGameFlowStepDone(GAMEFLOW_STATE aState)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnGameFlowStepDone " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      switch (aState)
	    {
	            case GAMEFLOW_STATE.ROTATETILE: 
                  NextStep();
	                break;
               
                case GAMEFLOW_STATE.PLACEMEEPLE: 
                  NextStep();
                  break;

                case GAMEFLOW_STATE.PLACETILE: 
                  NextStep();
                  break;

            default: break;
	    } 
   }

	/// <summary>
	/// Activates the selection object of each candidate position whose list index is in aExceptions
	/// and leaves the others untouched, so callers hide all positions first. Example: indices 0, 1,
	/// 2 with five candidates enable the first three; an index past the list end enables nothing.
	/// </summary>
	private void EnableSelectionObjects(params Int32[] aExceptions)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::EnableSelectionObjects " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      List<TileConnection> tNextPossiblePlacement = MonoSingleton<GameManager>.Instance.Game.Board.GetNextTileAvailableConnections();

		List<Int32> tExceptionsList = new List<Int32>(aExceptions);
		
		for(int i =0; i < tNextPossiblePlacement.Count;++i)
		{
			GameObject tSelectionObj = MonoSingleton<GameManager>.Instance.Game.Board.GetSelectionObj(tNextPossiblePlacement[i].m_Pos);
			if(tExceptionsList.Contains(i) && tSelectionObj != null)
			{
				tSelectionObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// OnExit of STEP_TILEPLACEMENT hides the HUD hand that OnRotate placed on the confirm button.
	/// </summary>
	private void OnStepTilePlacementExit()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepTilePlacementExit " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.m_TutoHand.SetActive(false);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<NordadexPlayer>(EGlobalEvent.OnExitPlaceTile, OnExitPlaceTile);
	}

	private void OnExitPlaceTile(NordadexPlayer aPlayer)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnExitPlaceTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      NextStep();
	}

	/// <summary>
	/// Cancel is disabled so the placed tile cannot be taken back. Meeple slots are then hidden so
	/// only the intended slot stays selectable: three fixed slots here, and two more chosen by
	/// rotation below.
	/// </summary>
	private void OnStepPlaceMeeple()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepPlaceMeeple " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.CancelButton.GetComponent<Button>().interactable = false;

      MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(1, 0).gameObject.SetActive(false);
      MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(0, 4).gameObject.SetActive(false);
      MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(4, 4).gameObject.SetActive(false);

      ShowRoadConnectMeepleSlot();

      m_TutoTileHand.SetActive(false);
		m_HudScreen.m_TutoGameBlocker.SetActive(false);
	   m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = false;

		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_A_4A", false);
      m_TutoMeepleHand.SetActive(true);
	}

	/// <summary>
	/// Of the slots (0,3), (4,3) and (3,4), hides two based on m_RotateCount and leaves one: count
	/// 2 leaves (3,4), count 1 leaves (0,3), and 0 leaves (4,3).
	/// </summary>
	private void ShowRoadConnectMeepleSlot()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::ShowRoadConnectMeepleSlot " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (m_RotateCount == 2)
      {
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(0, 3).gameObject.SetActive(false);
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(4, 3).gameObject.SetActive(false);
      }
      else if (m_RotateCount == 1)
      {
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(4, 3).gameObject.SetActive(false);
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(3, 4).gameObject.SetActive(false);
      }
      else
      {
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(0, 3).gameObject.SetActive(false);
         MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords(3, 4).gameObject.SetActive(false);
      }
	}

	/// <summary>
	/// Public hook for when the player has put the meeple down. It swaps the meeple hand for the
	/// HUD hand on confirm, enables confirm only, and blocks the board so that confirming is the
	/// only action left.
	/// </summary>
	public void ConfirmPlaceMeeple()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::ConfirmPlaceMeeple " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.m_TutoHand.SetActive(true);
      m_TutoMeepleHand.SetActive(false);
		m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
		m_HudScreen.CancelButton.GetComponent<Button>().interactable = false;
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_A_5A", false);
		m_HudScreen.m_TutoGameBlocker.SetActive(true);
	}

	private void OnStepConfirmMeeplePlaceDone()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepConfirmMeeplePlaceDone " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.m_TutoGameBlocker.SetActive(false);
		m_HudScreen.m_TutoHand.SetActive(false);
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_A_6A", true);
	}

	/// <summary>
	/// Looks up the opponent in slot 1; `as` gives null unless that agent is a TutorialAgent, and
	/// the next lines use it, so slot 1 must hold one. Invoke finds NextStep by its name string
	/// after 3.5 s, so renaming the method breaks these calls without a compile error.
	/// </summary>
	private void OnStepBotStart()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepBotStart " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoBot = MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex[1].Agent as TutorialAgent;
      m_HudScreen.YourTurnPanel.gameObject.SetActive(true);
      m_HudScreen.OnNewPlayerTurn(m_TutoBot.Player, true);

		m_Popup.ShowTextWithBlocker("CARC_TUTORIAL_LINES_OPPONENT_TURN1",  false, false);
      Invoke("NextStep", 3.5f);
	}

	/// <summary>
	/// Bot sequence timing: the tile is placed now, the meeple 1.5 s later, and NextStep runs 1.5 s
	/// after that, landing in STEP_BOT_MEEPLEBACK.
	/// </summary>
	private void OnStepBotPlaceTile()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepBotPlaceTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.HideToolTip();
      m_TutoBot.PlaceTileTuto(1, 0);
		Invoke("OnBotAutoPlaceMeeple", 1.5f);
	}
	
	private void OnBotAutoPlaceMeeple()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnBotAutoPlaceMeeple " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoBot.PlaceMeepleTuto();
		Invoke("NextStep", 1.5f);
	}

	/// <summary>
	/// Ends the bot's scripted turn, locks the HUD again, and 1.5 s later shows the closed-road
	/// explanation behind a blocker.
	/// </summary>
	private void OnGotMeepleBack()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnGotMeepleBack " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoBot.StepDoneTuto();
      DisableAllBTN();
      Invoke("OnShowCaseCloseRoad", 1.5f);
	}

	private void OnShowCaseCloseRoad()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnShowCaseCloseRoad " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.ShowTextWithBlocker("CARC_TUTORIAL_BLOCK_B_2A", true, false);

		m_HudScreen.m_TutoGameBlocker.SetActive(true);
	}

	/// <summary>
	/// Reached after STEP_SHOWSCORE because of the enum values 9 and 10, so the score arrow shown
	/// there is turned off here and the meeple counter arrow turned on.
	/// </summary>
	private void OnShowCaseMeepleCounter()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnShowCaseMeepleCounter " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.ShowTextWithBlocker("CARC_TUTORIAL_BLOCK_B_3A", true, false);
      m_HudScreen.m_TutoArrowMeepleCount.SetActive(true);
		m_HudScreen.m_TutoArrowScore.SetActive(false);
	}

	/// <summary>
	/// Runs at value 9, directly after STEP_BOT_MEEPLEBACK.
	/// </summary>
	private void OnShowScore()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnShowScore " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.ShowTextWithBlocker("CARC_TUTORIAL_BLOCK_B_4A", true, false);
      m_HudScreen.m_TutoArrowScore.SetActive(true);
	}

	/// <summary>
	/// Second placement: hides all candidates, then offers indices 0, 1 and 2. The GameFlowStepDone
	/// listener from the first placement is still attached, so flow steps advance through
	/// STEP_CONFIRMTILE2 to STEP_PLACEMEEPLE2.
	/// </summary>
	private void OnStepPlaceTile2()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepPlaceTile2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.m_TutoGameBlocker.SetActive(false);
      m_HudScreen.m_TutoArrowMeepleCount.SetActive(false);
      HideAllAvailableTileConnection();
		EnableSelectionObjects(new[]{0,1,2}); 
      m_Popup.ShowText("CARC_TUTORIAL_BLOCK_B_5A", false);
      m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
   }

	private void OnStepConfirmTile2()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepConfirmTile2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      HideAllAvailableTileConnection();
      m_Popup.HideToolTip();
   }

	/// <summary>
	/// Detaches the flow listener, so placing the meeple does not advance the tutorial until
	/// OnMeeplePlaced2 reports a meeple on the board.
	/// </summary>
	private void OnStepPlaceMeeple2()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepPlaceMeeple2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
		m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = false;           
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_B_6A",false);
	}

	/// <summary>
	/// Public hook: with a meeple placed, confirm is enabled and the flow listener reattached, so
	/// the next flow step moves on; with none placed, both are withdrawn again.
	/// </summary>
	public void OnMeeplePlaced2(bool aMeepleIsPlaced)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnMeeplePlaced2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = aMeepleIsPlaced;
      if (aMeepleIsPlaced)
            MonoSingleton<GenericEventManager>.Instance.AddListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
      else
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
  }

   /// <summary>
   /// Detaches the flow listener so the bot's flow steps do not call NextStep, shows the bot's
   /// turn, and schedules TutoPlayLastTile for 4.5 s later.
   /// </summary>
   private void OnStepTutoLastTile2()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepTutoLastTile2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      Invoke("TutoPlayLastTile", 4.5f);
		m_HudScreen.YourTurnPanel.gameObject.SetActive(true);
		m_HudScreen.OnNewPlayerTurn(m_TutoBot.Player, true);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
		m_HudScreen.m_TutoHand.SetActive(false);
		m_Popup.HideToolTip();
		m_HudScreen.m_TutoGameBlocker.SetActive(false);
	}

	/// <summary>
	/// Places the bot's tile, then advances 1.5 s later to STEP_TUTOBOT_LASTTILE3.
	/// </summary>
	private void TutoPlayLastTile()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::TutoPlayLastTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoBot.PlaceTileTuto(2, 1);
		Invoke("NextStep", 1.5f);
	}

	/// <summary>
	/// Closes the bot's turn and advances at once, so STEP_MONASTERY_TILE follows with no delay.
	/// </summary>
	private void OnStepTutoLastTile3()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepTutoLastTile3 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_TutoBot.StepDoneTuto();
      NextStep();
	}

	/// <summary>
	/// Reattaches the flow listener, so the player's placement and rotation drive
	/// STEP_MONASTERY_ROTATE and STEP_MONASTERY_MEEPLE.
	/// </summary>
	private void OnStepMonasteryTile()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepMonasteryTile " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      MonoSingleton<GenericEventManager>.Instance.AddListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
   }

	private void OnStepMonasteryRotation()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepMonasteryRotation " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      HideAllAvailableTileConnection();
	}

	/// <summary>
	/// Detaches the flow listener and waits for a tap on a meeple slot instead;
	/// ConfirmPlaceMeepleOnMonastery then re-enables confirm and reattaches the flow listener.
	/// </summary>
	private void OnStepMonasteryMeeple()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepMonasteryMeeple " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
      m_HudScreen.CancelButton.GetComponent<Button>().interactable = false;
		m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = false;
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_B2_3A",false);
		MonoSingleton<InputManager>.Instance.AttachListener(EInputSelectionOrder.PlaceMeeple, ESelectionTriggerType.OnUp, ConfirmPlaceMeepleOnMonastery);
	}

	/// <summary>
	/// Acts only on a tap whose first click detector has PlaceMeeple order; null touches, empty
	/// lists and other orders are ignored, and the listener stays attached. On a match it detaches
	/// itself, so it handles a single tap.
	/// </summary>
	private void ConfirmPlaceMeepleOnMonastery(TouchInfo aTouch)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::ConfirmPlaceMeepleOnMonastery " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if(aTouch != null)
		{
			if(aTouch.ClickDetectorObjects.Count > 0)
			{
				ClickDetector tClickD = aTouch.ClickDetectorObjects[0];
				if(tClickD !=null && tClickD.SelectionOrder == EInputSelectionOrder.PlaceMeeple)
				{
					m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
					MonoSingleton<InputManager>.Instance.DetachListener(EInputSelectionOrder.PlaceMeeple, ESelectionTriggerType.OnUp, ConfirmPlaceMeepleOnMonastery);
					MonoSingleton<GenericEventManager>.Instance.AddListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
				}
			}
		}
	}

	/// <summary>
	/// Stops flow-driven advancing and switches slot 1's agent to the Tutorial player type for the
	/// rest of the game. It then starts listening for the tutorial end-game event.
	/// </summary>
	private void OnStepDone()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepDone " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<GAMEFLOW_STATE>(EGlobalEvent.GameFlowStepDone, OnGameFlowStepDone);
		m_Popup.ShowText("CARC_TUTORIAL_BLOCK_B2_5A",true);

		MonoSingleton<GameManager>.Instance.GameInfo.ChangePlayerAgent(1, EPlayerType.Tutorial);
		MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTutorialEndGame, OnEndGame);
	}

	private void OnStepDone2()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepDone2 " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.ShowText("CARC_TUTORIAL_BLOCK_B2_4A",true);
   }

   /// <summary>
   /// Free-play phase: unlocks every HUD control except field view, unpauses, and attaches the four
   /// contextual listeners that OnContextualTutorial detaches. This callback runs again after each
   /// contextual popup and each result-screen popup.
   /// </summary>
   private void OnWaitForEndGame()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnWaitForEndGame " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.HideToolTip();
		m_HudScreen.YourTurnPanel.gameObject.SetActive(true);
		m_HudScreen.m_TutoGameBlocker.SetActive(false);
      m_HudScreen.TileButton.GetComponent<Button>().interactable = true;
      m_HudScreen.ResumeButton.GetComponent<Button>().interactable = true;
      m_HudScreen.ChatButton.GetComponent<Button>().interactable = true;
      m_HudScreen.ConfirmButton.GetComponent<Button>().interactable = true;
      m_HudScreen.CancelButton.GetComponent<Button>().interactable = true;
		m_HudScreen.BirdViewButton.GetComponent<Toggle>().interactable = true;
		m_HudScreen.FieldViewButton.GetComponent<Toggle>().interactable = false;

      MonoSingleton<GameManager>.Instance.UnPauseGame();

      MonoSingleton<GenericEventManager>.Instance.AddListener<List<CarcPlayer>>(EGlobalEvent.OnRoadCompleted, OnRoadCompleted);
      MonoSingleton<GenericEventManager>.Instance.AddListener<List<CarcPlayer>>(EGlobalEvent.OnCastleCompleted, OnCastleCompleted);
      MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRegionShared, OnRegionShared);
      MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnMeeplePlacedConfirmed, OnMeeplePlaced);
   }

   /// <summary>
   /// Queues the last-meeple popup only when all of these hold: play is free, it is a human turn,
   /// the current player has no follower meeple left, and the popup has not been shown yet.
   /// </summary>
   private void OnMeeplePlaced()
   {
      if (ApplicationManager.useDebugLog)
      Debug.Log("TutorialManager::OnMeeplePlaced " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (mTutorialStep == ETutorialStep.STEP_WAITENDGAME && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.Human)
      {
         if (!((CarcPlayer)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer).HasMeepleTypeAvailable(EMeepleType.Follower) && !mContextualTutorialCompleted.Contains(EContextualTutorial.TUTO_LAST_MEEPLE_PLACED))
         {
            mContextualTutorialWaiting.Add(EContextualTutorial.TUTO_LAST_MEEPLE_PLACED);
         }
      }
   }

   /// <summary>
   /// Queues the road popup only when the human current player is among the owners of the completed
   /// road; the HashSet ignores repeats.
   /// </summary>
   private void OnRoadCompleted(List<CarcPlayer> aOwnerList)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnRoadCompleted " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (mTutorialStep == ETutorialStep.STEP_WAITENDGAME && aOwnerList.Contains((CarcPlayer)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer) && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.Human)
      {
         if (!mContextualTutorialCompleted.Contains(EContextualTutorial.TUTO_ROAD_CLOSED))
         {
            mContextualTutorialWaiting.Add(EContextualTutorial.TUTO_ROAD_CLOSED);
         }
      }
   }

   /// <summary>
   /// Unlike the other handlers, this one checks neither the step nor the player; it can only fire
   /// while its listener is attached, from STEP_WAITENDGAME onward.
   /// </summary>
   private void OnRegionShared()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnRegionShared " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (!mContextualTutorialCompleted.Contains(EContextualTutorial.TUTO_REGION_SHARED))
      {
         mContextualTutorialWaiting.Add(EContextualTutorial.TUTO_REGION_SHARED);
      }
   }

   /// <summary>
   /// Same rules as OnRoadCompleted, applied to completed cities.
   /// </summary>
   private void OnCastleCompleted(List<CarcPlayer> aOwnerList)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnCastleCompleted " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (mTutorialStep == ETutorialStep.STEP_WAITENDGAME && aOwnerList.Contains((CarcPlayer)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer) && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.Human)
      {
         if (!mContextualTutorialCompleted.Contains(EContextualTutorial.TUTO_CITY_CLOSED))
         {
            mContextualTutorialWaiting.Add(EContextualTutorial.TUTO_CITY_CLOSED);
         }
      }
   }

   /// <summary>
   /// Applies the counter: casts it to the enum and switches the state machine, which runs that
   /// step's enter callback. The log line shows the step being left, because it comes before the
   /// assignment.
   /// </summary>
   private void SelectState()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::SelectState " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      mTutorialStep = (ETutorialStep)mCurrentTutorialStep;
		m_TutorialStateMachine.SetState((Enum)mTutorialStep);
   }

	/// <summary>
	/// Turns off each player's last-played effect. Every entry in PlayersBySlotIndex must be a
	/// CarcPlayer, since a failed `as` cast gives null and the field access would throw.
	/// </summary>
	private void HideAllLastTileFX()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::HideAllLastTileFX " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      foreach (KeyValuePair<Int32, NordadexPlayer> tItem in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
		{
			CarcPlayer tPlayer = tItem.Value as CarcPlayer;

			if (tPlayer.m_LastPlayedFX != null)
				tPlayer.m_LastPlayedFX.SetActive(false);
		}
	}
	
	/// <summary>
	/// Deactivates the selection object of every candidate position for the next tile, skipping
	/// positions that have none.
	/// </summary>
	private void HideAllAvailableTileConnection()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::HideAllAvailableTileConnection " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      List<TileConnection> tConnections = MonoSingleton<GameManager>.Instance.Game.Board.GetNextTileAvailableConnections();
		
		for(int i =0; i < tConnections.Count;++i)
		{
			GameObject tAvailableTile = MonoSingleton<GameManager>.Instance.Game.Board.GetSelectionObj(tConnections[i].m_Pos);
			
			if(tAvailableTile != null)
			{
				tAvailableTile.SetActive(false);
			}
		}
	}
   
   /// <summary>
   /// Locks the HUD's tile, resume, chat and view controls and hides the three HUD arrows; confirm
   /// and cancel are left for each step to set.
   /// </summary>
   private void DisableAllBTN()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::DisableAllBTN " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_HudScreen.TileButton.GetComponent<Button>().interactable = false;
      m_HudScreen.ResumeButton.GetComponent<Button>().interactable = false;
      m_HudScreen.ChatButton.GetComponent<Button>().interactable = false;
      m_HudScreen.BirdViewButton.GetComponent<Toggle>().interactable = false;
      m_HudScreen.FieldViewButton.GetComponent<Toggle>().interactable = false;

      m_HudScreen.m_TutoArrowMeepleCount.SetActive(false);
		m_HudScreen.m_TutoArrowScore.SetActive(false);
		m_HudScreen.m_TutoArrowTile.SetActive(false);
	}

   /// <summary>
   /// Shows the popup with a click callback; the result-step methods pass already-localized text
   /// here as aKey.
   /// </summary>
   private void OnDisplayTutoPopup(string aKey, Action OnClick)
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnDisplayTutoPopup " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      m_Popup.ShowText(aKey, OnClick);
	}
   
   /// <summary>
   /// Public entry for the result screen: only the three result-click steps are accepted and
   /// applied at once, and any other value is ignored.
   /// </summary>
   public void SetStepResultScreen(ETutorialStep aTutorialStep)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::SetStepResultScreen " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      if (aTutorialStep == ETutorialStep.STEP_WAIT_RESULT_ROAD_CLICK ||
          aTutorialStep == ETutorialStep.STEP_WAIT_RESULT_CITY_CLICK ||
          aTutorialStep == ETutorialStep.STEP_WAIT_RESULT_MONASTERY_CLICK)
      {
         mCurrentTutorialStep = (Int32)aTutorialStep;
         SelectState();
      }
   }

   /// <summary>
   /// Click callback for the result popups: returns to STEP_WAITENDGAME and runs its enter callback
   /// again.
   /// </summary>
   private void OnClickOnResultStep()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnClickOnResultStep " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      mCurrentTutorialStep = (Int32)ETutorialStep.STEP_WAITENDGAME;
      SelectState();
   }

	/// <summary>
	/// Each of these three result steps shows its localized explanation and returns to waiting when
	/// the popup is clicked.
	/// </summary>
	public void OnStepScoreIncompleteRoad()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepScoreIncompleteRoad " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      OnDisplayTutoPopup(LocalizationUtil.LocalizeString(ELocalizationSection.Tutorial, "CARC_TUTORIAL_BLOCK_D_1BII"), OnClickOnResultStep);
	}

	public void OnStepScoreIncompleteCity()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepScoreIncompleteCity " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      OnDisplayTutoPopup(LocalizationUtil.LocalizeString(ELocalizationSection.Tutorial, "CARC_TUTORIAL_BLOCK_D_1CII"), OnClickOnResultStep);
	}

	public void OnStepScoreIncompleteMonastery()
	{
      if (ApplicationManager.useDebugLog)
         Debug.Log("TutorialManager::OnStepScoreIncompleteMonastery " + mTutorialStep.ToString() + " " + mCurrentTutorialStep);
      OnDisplayTutoPopup(LocalizationUtil.LocalizeString(ELocalizationSection.Tutorial, "CARC_TUTORIAL_BLOCK_D_1DII"), OnClickOnResultStep);
	}

}
