/*
 * Runs one player's turn through a state machine: tile placement, rotation, meeple placement,
 * confirmation, scoring and the end-game check. Each state's enter and exit handlers forward to
 * the current player's CarcAgent and to the board, HUD and camera. Input and network code move the
 * machine through the public methods, and Update must be called each frame so the machine ticks.
 * Initialize must run first, since it builds m_SM and subscribes OnPlayerTurn; OnQuitGame removes
 * that subscription. Steps that depend on timing run as coroutines on the GameManager and wait for
 * pending game events, a server status refresh or scoring animations before advancing. Scoring
 * sets each region's PointsHaveBeenDistributed, so a region pays out once across GivePoints and
 * both WaitGivePoint coroutines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RentaBex.Common;
using Eppy;
using Allalor.Igloo.PoolManager;
using Allalor.Igloo.CheatManager;
using LorvaTor.TutorialModule;

public class GameFlow
{

	#region STATEMACHINE
	/// <summary>
	/// States are held as ints. GetGameState and StepDone cast them to GAMEFLOW_STATE, so StepDone
	/// depends on the order of that enum.
	/// </summary>
	protected StateMachineGame m_SM;

	/// <summary>
	/// Fired by ConfirmPlacement after the switch to PLACEMEEPLE, so listeners already see the new
	/// state set.
	/// </summary>
	public Action OnConfirmTilePlacement;
	public Action OnMeeplePlacement;
	/// <summary>
	/// Fired by ConfirmPlacement only while in PLACEMEEPLE, before the delayed move to CONFIRMTURN.
	/// </summary>
	public Action OnConfirmMeeplePlacement;
	/// <summary>
	/// Fired from ExitGivePoint after the next tile has been shown.
	/// </summary>
	public Action OnConfirmEndTurn;

	/// <summary>
	/// Set by Internal_PlayTurn before it starts polling and cleared by OnReceiveAUserGameEvent;
	/// the coroutine waits a frame at a time while it is true.
	/// </summary>
	private bool mWaitingForGameStatusUpdate;

	#endregion STATEMACHINE

	#region INIT
	/// <summary>
	/// Initialize the gameflow
	/// </summary>
	public void Initialize()
	{
		// Paired with the RemoveListener in OnQuitGame, which passes the same OnPlayerTurn method
		// so the same listener is detached.
		MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnPlayerTurn, OnPlayerTurn);

		m_SM = new StateMachineGame();

		// Transitions are logged only when both the global debug flag and the configuration's
		// state-machine flag are on.
		m_SM.LogActive = ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogStateMachine;

		// Each turn state gets an enter and an exit handler. CHECKENDGAME gets only an enter
		// handler, so leaving it runs nothing from this class.
		m_SM.AddState(GAMEFLOW_STATE.PLACETILE, StateMachineGame.TypeActionState.OnEnter, EnterPlaceTile);
		m_SM.AddState(GAMEFLOW_STATE.PLACETILE, StateMachineGame.TypeActionState.OnExit, ExitPlaceTile);
		m_SM.AddState(GAMEFLOW_STATE.ROTATETILE, StateMachineGame.TypeActionState.OnEnter, EnterRotateTile);
		m_SM.AddState(GAMEFLOW_STATE.ROTATETILE, StateMachineGame.TypeActionState.OnExit, ExitRotateTile);
		m_SM.AddState(GAMEFLOW_STATE.PLACEMEEPLE, StateMachineGame.TypeActionState.OnEnter, EnterPlaceMeeple);
		m_SM.AddState(GAMEFLOW_STATE.PLACEMEEPLE, StateMachineGame.TypeActionState.OnExit, ExitPlaceMeeple);
		m_SM.AddState(GAMEFLOW_STATE.CONFIRMTURN, StateMachineGame.TypeActionState.OnEnter, EnterConfirmTurn);
		m_SM.AddState(GAMEFLOW_STATE.CONFIRMTURN, StateMachineGame.TypeActionState.OnExit, ExitConfirmTurn);
		m_SM.AddState(GAMEFLOW_STATE.GIVEPOINT, StateMachineGame.TypeActionState.OnEnter, EnterGivePoint);
		m_SM.AddState(GAMEFLOW_STATE.GIVEPOINT, StateMachineGame.TypeActionState.OnExit, ExitGivePoint);
		m_SM.AddState(GAMEFLOW_STATE.CHECKENDGAME, StateMachineGame.TypeActionState.OnEnter, EnterCheckEndGame);

		// Registered with no handlers, so entering this state notifies no agent; it idles until
		// another call moves the machine on.
		m_SM.AddState(GAMEFLOW_STATE.WAITINGFOROTHERPLAYERS);

		// No state is set here; the first PlayTurn sets PLACETILE. CurrentPlayer starts null, and
		// the handlers and ConfirmPlacement dereference it, so they must not run before a player
		// is assigned.
		MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer = null;
	}

	/// <summary> Called when the player is quitting the game  /// </summary>
	public void OnQuitGame()
	{
		// Skips the removal when no event manager instance exists, so quitting does not throw.
		if (MonoSingleton<GenericEventManager>.Instance != null)
		{
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<bool>(EGlobalEvent.OnPlayerTurn, OnPlayerTurn);
		}
	}									

	#endregion INIT

	#region UPDATE
	public void Update()
	{
		// Ticks the state machine; Initialize must have run first, or m_SM is null.
		m_SM.SMUpdate();
	}

	#endregion UPDATE

	#region FUNCTIONS

	/// <summary>
	/// Called twice per turn. In PLACETILE or ROTATETILE it confirms the tile and moves to
	/// PLACEMEEPLE. In any other state it fires OnConfirmMeeplePlacement (only in PLACEMEEPLE) and
	/// starts the delayed switch to CONFIRMTURN.
	/// </summary>
	public void ConfirmPlacement()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ConfirmPlacement");
		}

		CarcAgent aAgent = (CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent;

		//Check for the tutorial
		if (LHTutorialManager.Instance != null && !LHTutorialManager.Instance.IsTutorialActive())
		{
			// Outside an active tutorial, a confirm is ignored for AI agents and for a human who
			// has not placed a tile yet. During a tutorial these guards are skipped, and the whole
			// block is skipped when no tutorial manager exists.
			bool aDoIABlock = aAgent is AIAgent;
			bool aDoPlayerBlock = !aAgent.HasPlacedTile;
			if (aDoIABlock || aDoPlayerBlock)
			{
				return;
			}
		}

		// A confirm that arrives while the current tile is still dropping to the ground does
		// nothing and must be repeated.
		if (MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.m_IsDropingToGround)
		{
			return;
		}

		if (m_SM.CompareState(GAMEFLOW_STATE.PLACETILE) || m_SM.CompareState(GAMEFLOW_STATE.ROTATETILE))
		{
			m_SM.SetState(GAMEFLOW_STATE.PLACEMEEPLE);
			if (OnConfirmTilePlacement != null)
			{
				OnConfirmTilePlacement();
			}
			// Returning here keeps a single confirm from also starting the move to CONFIRMTURN.
			return;
		}

		if (m_SM.CompareState(GAMEFLOW_STATE.PLACEMEEPLE) && OnConfirmMeeplePlacement != null)
		{
			OnConfirmMeeplePlacement();
		}

		// Reached from every state other than PLACETILE and ROTATETILE, not only from PLACEMEEPLE.
		MonoSingleton<GameManager>.Instance.StartCoroutine(DelayedChangeToConfirmState());
	}

	/// <summary>
	/// Holds the switch to CONFIRMTURN while the current tutorial step blocks scoring, checking
	/// once per frame. With a tutorial manager present, CurrentTutorial and its CurrentStep are
	/// read every frame, so both must be set. Without a manager, the switch happens at once when
	/// the coroutine starts.
	/// </summary>
	private System.Collections.IEnumerator DelayedChangeToConfirmState()
	{
		if (LHTutorialManager.Instance != null)
		{
			while (LHTutorialManager.Instance.CurrentTutorial.CurrentStep.BlockScoring)
			{
				yield return null;
			}
		}

		m_SM.SetState(GAMEFLOW_STATE.CONFIRMTURN);
	}

	public GAMEFLOW_STATE GetGameState()
	{
		return (GAMEFLOW_STATE)m_SM.CurrentState;
	}

	/// <summary>
	/// Only changes which meeple slots the board offers; the state machine is not touched.
	/// </summary>
	public void ChooseMeepleType(EMeepleType aMeepleTypeChoosed)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG GameFlow::ChooseMeepleType");
		}
		MonoSingleton<GameManager>.Instance.Game.Board.ChangeMeepleSlots(aMeepleTypeChoosed);
	}

	/// <summary>
	/// Undoes the meeple step. Unlike ConfirmPlacement, the AI and no-tile guards apply whether or
	/// not a tutorial is running.
	/// </summary>
	public void CancelPlaceMeeple()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG GameFlow::CancelPlaceMeeple");
		}

		CarcAgent aAgent = (CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent;

		bool aDoIABlock = aAgent is AIAgent;
		bool aDoPlayerBlock = !aAgent.HasPlacedTile;
		if (aDoIABlock || aDoPlayerBlock)
		{
			return;
		}

		// The most recently placed meeple is removed before the camera and tile are reset.
		Tile.RemoveLastMeeple(MonoSingleton<GameManager>.Instance.Game.Board);

		// With full in-game animation on, any running auto-zoom is cancelled and the camera moves
		// back to the current tile. Camera input stays locked until the move's callback unlocks
		// it.
		if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim)
		{
			MonoSingleton<GameManager>.Instance.CamTarget.CancelAutoZoomMove(true);
			MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(true);
			MonoSingleton<GameManager>.Instance.CamTarget.StartAutoZoomMove(MonoSingleton<TileManager>.Instance.GetTileInstance(MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.m_TileData.m_Key).transform.position, () =>
			{
				MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(false);
			}, false);
		}

		// The tile is lifted back from the ground to its hover position only on the local player's
		// turn.
		if (MonoSingleton<GameManager>.Instance.GameInfo.IsMyPlayerTurn())
		{
			MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.GroundToHover();
		}
		// Returns to ROTATETILE only from PLACEMEEPLE. In other states the meeple and camera are
		// still reset, but the state is kept.
		if (m_SM.CompareState(GAMEFLOW_STATE.PLACEMEEPLE))
		{
			m_SM.SetState(GAMEFLOW_STATE.ROTATETILE);
		}
	}

	/// <summary>
	/// Does not change state during the click itself; SetStateDelayedFrame switches to ROTATETILE
	/// at the end of the current frame.
	/// </summary>
	public void TileClicked()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::TileClicked");
		}
		MonoSingleton<GameManager>.Instance.StartCoroutine(SetStateDelayedFrame((int)GAMEFLOW_STATE.ROTATETILE));
	}

	/// <summary>
	/// Waits for the end of the frame, then sets the state with a true second argument, which the
	/// direct SetState calls in this class do not pass.
	/// </summary>
	private System.Collections.IEnumerator SetStateDelayedFrame(int aState)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::SetStateDelayedFrame");
		}
		yield return new WaitForEndOfFrame();
		m_SM.SetState(aState, true);
	}

	/// <summary>
	/// Moves to the enum value right after the current state, so it relies on GAMEFLOW_STATE being
	/// declared in turn order. For example, a state with value 3 always goes to 4, whatever that
	/// state means.
	/// </summary>
	public void StepDone()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::StepDone " + ((GAMEFLOW_STATE)m_SM.CurrentState).ToString());
		}

		int aNextStep = m_SM.CurrentState + 1;

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::StepDone next " + ((GAMEFLOW_STATE)aNextStep).ToString());
		}

		m_SM.SetState((GAMEFLOW_STATE)aNextStep);
	}

	/// <summary>
	/// Sets any state directly and skips the turn and tutorial guards that ConfirmPlacement and
	/// CancelPlaceMeeple apply.
	/// </summary>
	public void ForceSetState(GAMEFLOW_STATE state)
	{
		m_SM.SetState(state);
	}

	#endregion PUBLIC FUNCTIONS



	#region STATES
	/// <summary>
	/// In both placement branches, the agent's EnterPlaceTile runs last, after the tile and HUD are
	/// ready.
	/// </summary>
	private void EnterPlaceTile()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG GameFlow::EnterPlaceTile");
		}

		// Dead tiles are checked only during live play or on the last event of a reload, so
		// replaying history does not redo the check for every past turn.
		if (!MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLoading || MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLastEvent())
		{
			if (MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.DeadTile))
			{
				MonoSingleton<GameManager>.Instance.Game.Board.CheckDeadTile();
			}
		}
		// With no tile left, only a log line is written; the agent is not told to place, and the
		// state stays PLACETILE.
		if (MonoSingleton<GameManager>.Instance.Game.Board.HasLeftTile)
		{
			// there is still a enough place to play with the next tile
			Tile aCurrentTile = MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile;
			if (aCurrentTile == null)
			{
				// A missing current tile while tiles remain is reported as a match error instead
				// of being dereferenced.
				MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
			}
			else if (aCurrentTile.m_TileData.IsEndTile)
			{
				//we have only one choice left, no need to wait for the player's confirmation, hide the feedback, just place it
				List<TileConnection> aNextTileAvailableConnections = MonoSingleton<GameManager>.Instance.Game.Board.GetNextTileAvailableConnections();

				// Takes the first listed connection and its first rotation, so the connection list
				// and its m_Rotation must each hold at least one entry.
				MonoSingleton<GameManager>.Instance.Game.Board.SetCurrentTilePos(aNextTileAvailableConnections[0].m_Pos, aNextTileAvailableConnections[0].m_Rotation[0],
																				() =>
				{
					if (ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG GameFlow::EnterPlaceTile callback SetCurrentTilePos");
					}

					// Confirms the tile with the region-close callback and the trailing true flag,
					// then shows the following tile and the HUD before the agent is told.
					Tile.ConfirmTilePlacement(MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.m_TileData,
											  MonoSingleton<GameManager>.Instance.Game.Board, null, null, Tile.OnRegionClose, true);
					MonoSingleton<GameManager>.Instance.Game.Board.TryShowNextTile();
					MonoSingleton<GameManager>.Instance.Game.HUD.ShowTile();

					//this has to be called at the very end, because we can have meeple placed automatically in the Current Tile Data
					((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).EnterPlaceTile();
				}, true);
			}
			else
			{
				MonoSingleton<GameManager>.Instance.Game.HUD.ShowTile();

				((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).EnterPlaceTile();
			}
		}
		else
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("GameFlow::EnterPlaceTile no left tile");
			}
		}
	}

	/// <summary>
	/// This and the plain handlers below cast the current player's agent to CarcAgent and forward
	/// to it, so every player agent must be a CarcAgent.
	/// </summary>
	private void ExitPlaceTile()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ExitPlaceTile");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).ExitPlaceTile();
	}

	private void EnterRotateTile()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EnterRotateTile");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).EnterRotateTile();
	}

	private void ExitRotateTile()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ExitRotateTile");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).ExitRotateTile();
	}

	private void EnterPlaceMeeple()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EnterPlaceMeeple");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).EnterPlaceMeeple();
	}

	private void ExitPlaceMeeple()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ExitPlaceMeeple");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).ExitPlaceMeeple();
	}

	private void EnterConfirmTurn()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EnterConfirmTurn");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).EnterConfirmTurn();
		// The confirm and cancel buttons are hidden once the turn is confirmed.
		MonoSingleton<GameManager>.Instance.Game.HUD.HideConfirmCancel();

		//upade the limit
		Tile aTile = MonoSingleton<TileManager>.Instance.GetTileInstance(MonoSingleton<GameManager>.Instance.Game.Board.LastTilePlaced.m_Key);
		// Widens the camera limit to include the tile just placed, found by the key of
		// Board.LastTilePlaced.
		MonoSingleton<GameManager>.Instance.CamTarget.SetLimit(aTile.transform.position);
	}

	private void ExitConfirmTurn()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ExitConfirmTurn");
		}

		((CarcAgent)MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent).ExitConfirmTurn();
	}

	/// <summary>
	/// Scoring runs in WaitGivePoint with aEndGame false, and that coroutine calls StepDone when it
	/// finishes. Leaving GIVEPOINT therefore comes from the coroutine, not from input.
	/// </summary>
	private void EnterGivePoint()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EnterGivePoint");
		}

		MonoSingleton<GameManager>.Instance.StartCoroutine(WaitGivePoint(false));
	}

	private void ExitGivePoint()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::ExitGivePoint");
		}

		// The next tile is shown only after scoring; OnConfirmEndTurn listeners are told
		// afterwards.
		MonoSingleton<GameManager>.Instance.Game.Board.TryShowNextTile();
		MonoSingleton<GameManager>.Instance.Game.HUD.ShowTile();

		if (OnConfirmEndTurn != null)
		{
			OnConfirmEndTurn();
		}
	}

	/// <summary>
	/// EndTurn runs before the check, so the player cycle, the END_OF_TURN message and the online
	/// turn report happen even on the final turn.
	/// </summary>
	public void EnterCheckEndGame()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EnterCheckEndGame");
		}

		EndTurn();
		// When the game has ended, CheckEndGame has already scored it and started the end
		// sequence, so no save or further step follows.
		if (CheckEndGame(true))
		{
			return;
		}

		// The game is saved before advancing. Only online games call StepDone here; offline,
		// nothing in this method moves the state on.
		MonoSingleton<GameManager>.Instance.SaveLocalGame(false);

		if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
		{
			StepDone();
		}
	}

	/// <summary>
	/// Returns true only when the game is ended by this call. It returns false while play continues
	/// or once the result screen is showing, which keeps a second call from scoring twice.
	/// </summary>
	public bool CheckEndGame(bool aSendGameOver)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::CheckEndGame aSendGameOver:" + aSendGameOver);
		}

		// In debug builds with the short-game cheat, play continues while the number of placed
		// tiles is at most ShortGame. For example, with 72 total and 60 left, 12 are placed, so a
		// ShortGame of 15 keeps playing.
		if(Debug.isDebugBuild && ((CarcCheatManager)MonoSingleton<Allalor.Igloo.CheatManager.CheatManager>.Instance).IsShortGame)
		{
			if (MonoSingleton<GameManager>.Instance.Game.Board.TotalGameTiles - MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount <= ((CarcCheatManager)MonoSingleton<Allalor.Igloo.CheatManager.CheatManager>.Instance).ShortGame || MonoSingleton<GameManager>.Instance.Game.IsResultScreenShown())
			{
				return false;
			}
		}
		else
		{
			// Otherwise the game is over only when no tile is left.
			if (!IsGameOver() || MonoSingleton<GameManager>.Instance.Game.IsResultScreenShown() )
			{
				return false;
			}
		}

		//background play
		GivePoints(true);

		// Unit tests stop right after end-game scoring and skip the network, animation,
		// achievement and profile updates.
		if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
		{
			MonoSingleton<UnitTestManager>.Instance.UnitTest_EndGame();
			return true;
		}

		// The game-over report uses in-game player ids and is sent only when the game is online
		// and aSendGameOver is true.
		if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && aSendGameOver)
		{
			List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> aFinalScoreList = MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetOnlineAllPlayerScore();

			MonoSingleton<NordadexManager>.Instance.VelsavikManager.GameOver(aFinalScoreList, MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetBaseState(), MonoSingleton<GameManager>.Instance.GameInfo.IsRanked);
		}

		// The end-game animation and end sequence start after the synchronous GivePoints(true)
		// above, so the scores they see are final.
		MonoSingleton<GameManager>.Instance.Game.GetComponent<MeepleAnimManager>().EndGame();

		MonoSingleton<GameManager>.Instance.Game.StartEndOfGameSequence();
		MonoSingleton<AchievementManager>.Instance.NewGameDone(MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetAllPlayerScore());

		//profile update
		MonoSingleton<IglooSaveGameManager>.Instance.AddProfileGamePlayed(MonoSingleton<GameManager>.Instance.Game.ScoreSystem.IWon());
		MonoSingleton<IglooSaveGameManager>.Instance.AddProfileLifeTimePts(MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetMyTotalScore());
		if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
		{
			// The leaderboard takes the players by their web ids (the game over list above has their ids in the game).
			List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> aLeaderboardScores = new List<RentaBex.Common.Plugin.Utils.Tuple<int, int>>();
			foreach (KeyValuePair<CarcPlayer, Score> aPlayerScore in MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetAllPlayerScore())
			{
				aLeaderboardScores.Add(new RentaBex.Common.Plugin.Utils.Tuple<int, int>(aPlayerScore.Key.WWWPlayerID, aPlayerScore.Value.TotalScore));
			}
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.SendScoreToLeaderboard(aLeaderboardScores);
		}

		return true;
	}

	/// <summary>
	/// Game over means no tile is left; a count below zero also counts as over.
	/// </summary>
	public bool IsGameOver()
	{
		return MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount <= 0;
	}

	/// <summary>
	/// Scores without animation. At end game every root region is considered, otherwise only closed
	/// ones. Each region's flag is set before its rewards are added, so it cannot pay out twice.
	/// </summary>
	public void GivePoints(bool aEndGame)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::GivePoints endgame:" + aEndGame);
		}
		List<Region> rewardRegion = null;

		if (aEndGame)
			rewardRegion = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRootRegions();
		else
			rewardRegion = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllClosedRegions();

		for (int c = 0; c < rewardRegion.Count; c++)
		{
			if (rewardRegion[c].PointsHaveBeenDistributed == false)
			{
				rewardRegion[c].PointsHaveBeenDistributed = true;

				// aEndGame is passed both to the reward lookup and to AddRewardToPlayer, so
				// end-game rules apply at both steps.
				List<Eppy.Tuple<CarcPlayer, RegionReward>> aPointSendList = rewardRegion[c].GetRewardsPerRegionOwners(aEndGame);

				for (int a = 0; a < aPointSendList.Count; a++)
				{
					MonoSingleton<GameManager>.Instance.Game.ScoreSystem.AddRewardToPlayer(aPointSendList[a].Item1, aPointSendList[a].Item2, aEndGame);
				}
			}
		}
	}

	/// <summary>
	/// Order matters here. Pooled tile data is recovered and the player is cycled first, and only
	/// then is the NextPlayerEvent built from the next and playing local ids.
	/// </summary>
	private void EndTurn()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::EndTurn");
		}

		FastPoolUtil.RecoverAllUsedTileData();

		MonoSingleton<GameManager>.Instance.GameInfo.CycleNextPlayer();
		MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AddNextPlayerEvent(MonoSingleton<GameManager>.Instance.GameInfo.GetNextPlayerLocalId(), MonoSingleton<GameManager>.Instance.GameInfo.GetPlayingPlayerLocalId(), false);
		// The END_OF_TURN message carries the base state and is sent to the local player id list.
		RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage = new RentaBex.WelviNor.Allalor.Domain.Message.Message(MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetBaseState(), RentaBex.WelviNor.Allalor.Domain.Message.MessageType.END_OF_TURN);
		MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.SendMessage(MonoSingleton<GameManager>.Instance.GameInfo.GetLocalPlayerIdList(), aMessage);
		// MyTurn is cleared locally before any server call.
		MonoSingleton<GameManager>.Instance.GameInfo.MyTurn = false;

		if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
		{
			// Online, the server is told about the turn using CurrentPlayer as read after
			// CycleNextPlayer, together with the full game state.
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.EndTurn(MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.LocalPlayerID, MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState);
		}
	}


	#endregion STATES

	#region TURN_FUNCTIONS

	/// <summary>
	/// Handles EGlobalEvent.OnPlayerTurn. The bool says whether the turn change comes from a player
	/// time-out and is passed on to SetCurrentPlayer.
	/// </summary>
	public void OnPlayerTurn(bool mIsForPlayerTimeOut)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::OnPlayerTurn:");
		}

		// Add the NextPlayerEvent only when the game is at end of an event, to avoid doing it when only the history is being loaded
		if (MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsAtEnd())
		{
			// The last event must be a NextPlayerEvent here, or the cast throws.
			MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.SetCurrentPlayer((RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent)MonoSingleton<GameManager>.Instance.GameInfo.GameState.GetLastEvent(), mIsForPlayerTimeOut);
		}
		// Else, with no event running, the events of the last turn this program played (no message brings them back) run now: their NextPlayerEvent gives the turn
		else if (MonoSingleton<GameManager>.Instance.GameInfo.GameState.AllGameEventDone)
		{
			MonoSingleton<GameManager>.Instance.GameInfo.GameState.StartExecution();
		}
	}

	/// <summary>
	/// Starts the local turn only once every game event has run and no temporary event is pending.
	/// Otherwise Internal_PlayTurn waits and then calls back into PlayTurn.
	/// </summary>
	public void PlayTurn()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::PlayTurn:");
		}

		if (MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AllGameEventDone == false || MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.HasGameEventTemp)
		{
			MonoSingleton<GameManager>.Instance.StartCoroutine(Internal_PlayTurn());
		}
		else
		{
			MonoSingleton<GameManager>.Instance.GameInfo.MyTurn = true;
			m_SM.SetState(GAMEFLOW_STATE.PLACETILE);
		}
	}

	/// <summary>
	/// Polls at the end of each frame until events are done, then calls PlayTurn again, which comes
	/// back here if new events have arrived in the meantime.
	/// </summary>
	private System.Collections.IEnumerator Internal_PlayTurn()
	{
		while (MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AllGameEventDone == false || MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.HasGameEventTemp)
		{
			if (ApplicationManager.useDebugLog && MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AllGameEventDone == false)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::Internal_PlayTurn all game event not executed");
			}

			if (ApplicationManager.useDebugLog && MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.HasGameEventTemp)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::Internal_PlayTurn has game event tempo");
			}

			yield return new WaitForEndOfFrame();
		}

		if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameFlow::Internal_PlayTurn get data update");
			}
			// When a potential problem was flagged online, the flag is cleared and fresh game data
			// is requested. The turn starts only if the reply says it is this player's turn;
			// otherwise the coroutine ends without a state change.
			if (MonoSingleton<GameManager>.Instance.GameInfo.PotentialProblemFound)
			{
				MonoSingleton<GameManager>.Instance.GameInfo.PotentialProblemFound = false;
				MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEvent);
				MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetUpdatedGameData(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
				// The loop below ends only when OnReceiveAUserGameEvent clears this flag.
				mWaitingForGameStatusUpdate = true;
				while (mWaitingForGameStatusUpdate)
				{
					yield return new WaitForEndOfFrame();
				}
				if (MonoSingleton<GameManager>.Instance.GameInfo.WillBeMyTurn)
				{
					// WillBeMyTurn is used up here: it is copied into MyTurn and reset, so a later
					// PlayTurn does not reuse an old answer.
					MonoSingleton<GameManager>.Instance.GameInfo.MyTurn = MonoSingleton<GameManager>.Instance.GameInfo.WillBeMyTurn;
					MonoSingleton<GameManager>.Instance.GameInfo.WillBeMyTurn = false;
					if (ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameFlow::Internal_PlayTurn WillBeMyTurn is now false");
					}
					PlayTurn();
				}
			}
			else
			{
				PlayTurn();
			}
		}
		else
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::Internal_PlayTurn:");
			}

			PlayTurn();
		}

	}

	/// <summary>
	/// One-shot reply handler: it unsubscribes itself before doing anything else.
	/// </summary>
	private void OnReceiveAUserGameEvent()
	{
		if (ApplicationManager.useDebugLog && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " CarcGameInfo::OnReceiveAUserGameEvent");
		}
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveAUserGameEvent);
		for (int i = 0; i < MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing.Count; i++)
		{
			// Matches the current game by game_id. WillBeMyTurn becomes true only if this device
			// has an online player whose LocalPlayerID equals the server's active_player.
			if (MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing[i].game_id == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id)
			{
				MonoSingleton<GameManager>.Instance.GameInfo.WillBeMyTurn = MonoSingleton<GameManager>.Instance.GameInfo.GetMyOnlinePlayer() != null && MonoSingleton<NordadexManager>.Instance.GetOnlineGameOnGoing[i].active_player == MonoSingleton<GameManager>.Instance.GameInfo.GetMyOnlinePlayer().LocalPlayerID;
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameFlow::OnReceiveAUserGameEvent WillBeMyTurn is now " + MonoSingleton<GameManager>.Instance.GameInfo.WillBeMyTurn);
				}
				break;
			}
		}
		// Cleared even when the game is missing from the list, so Internal_PlayTurn resumes;
		// WillBeMyTurn then keeps its previous value.
		mWaitingForGameStatusUpdate = false;
	}

	public void WaitForOtherPlayer()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::WaitForOtherPlayer:");
		}

		// The waiting state has no handlers, so no agent is notified on entry.
		m_SM.SetState(GAMEFLOW_STATE.WAITINGFOROTHERPLAYERS);
	}

	#endregion TURN_FUNCTIONS

	#region DELAYER_ANIM

	/// <summary>
	/// Animated scoring for GIVEPOINT. It collects rewards from regions not yet flagged and flags
	/// them, then applies the rewards at once while loading or plays the close-region animation
	/// first. It always ends with StepDone.
	/// </summary>
	public System.Collections.IEnumerator WaitGivePoint(bool aEndGame)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::WaitGivePoint " + aEndGame);
		}

		//the feedback has to be hide before we start to show the regions
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// End-game scoring looks at root regions; turn scoring looks only at closed regions.
		List<Region> rewardRegion = aEndGame ? MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRootRegions() : MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllClosedRegions();

		List<Eppy.Tuple<CarcPlayer, RegionReward>> tRewardList = new List<Eppy.Tuple<CarcPlayer, RegionReward>>();

		for (int i = 0; i < rewardRegion.Count; i++)
		{
			if (rewardRegion[i].PointsHaveBeenDistributed == false)
			{
				rewardRegion[i].PointsHaveBeenDistributed = true;
				tRewardList.AddRange(rewardRegion[i].GetRewardsPerRegionOwners(aEndGame));
			}
		}

		// While loading history, rewards are applied immediately with no animation or delay, and
		// AddRewardToPlayer is given false.
		if (MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
		{
			for (int i = 0; i < tRewardList.Count; i++)
				MonoSingleton<GameManager>.Instance.Game.ScoreSystem.AddRewardToPlayer(tRewardList[i].Item1, tRewardList[i].Item2, false);
		}
		else
		{
			if (tRewardList.Count > 0)
			{
				MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(true);

				//if all player has lost the closed region is not anim
				//so we need a pause before that the camera take hitself control
				int wait = 10;
				// A fixed ten-frame pause runs before the animation takes over the camera.
				while (wait > 0)
				{
					wait--;
					yield return new WaitForEndOfFrame();
				}

				//we call the manager for the anim
				//we get a feed back with a bool to know when it's done
				bool allPointDistribute = false;
				// Points are added once the animation coroutine returns control. The loop then
				// waits for its completion callback in three-frame steps.
				yield return MonoSingleton<GameManager>.Instance.Game.StartAnimPointsCloseRegion(() =>
				{
					allPointDistribute = true;
				});

				for (int i = 0; i < tRewardList.Count; i++)
					MonoSingleton<GameManager>.Instance.Game.ScoreSystem.AddRewardToPlayer(tRewardList[i].Item1, tRewardList[i].Item2, false);

				while (!allPointDistribute)
				{
					//wait 3 frame that all the pawn has been placed in the scorebar
					//before send the game over message
					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
				}

				MonoSingleton<GameManager>.Instance.Game.ClearRegionToAnimClose();
			}
			else if (!MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
			{
				//no region is close we need to wait to not change of turn immediately 
				if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
				{
					// An offline turn with nothing to score still waits the configured local delay
					// before the next turn; under unit tests it waits one frame instead.
					yield return null;
				}
				else
				{
					yield return new WaitForSeconds(MonoSingleton<ApplicationManager>.Instance.Configuration.WaitBeforeNextTurn_LocalGame);
				}
			}

			// Input is unlocked on every path that is not loading, including paths that never
			// locked it.
			MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(false);
		}

		// Runs in every case and advances GIVEPOINT to the next state.
		StepDone();
	}

	/// <summary>
	/// Does the same collection, flagging and animation as WaitGivePoint, with two differences.
	/// With nothing to score it waits the online delay, even in online games. It ends without
	/// StepDone, so the state machine is not advanced here.
	/// </summary>
	public System.Collections.IEnumerator WaitGivePointOnline(bool aEndGame)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameFlow::WaitGivePoint " + aEndGame);
		}

		//the feedback has to be hide before we start to show the regions
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		List<Region> rewardRegion = aEndGame ? MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRootRegions() : MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllClosedRegions();

		List<Eppy.Tuple<CarcPlayer, RegionReward>> tRewardList = new List<Eppy.Tuple<CarcPlayer, RegionReward>>();

		for (int i = 0; i < rewardRegion.Count; i++)
		{
			if (rewardRegion[i].PointsHaveBeenDistributed == false)
			{
				rewardRegion[i].PointsHaveBeenDistributed = true;
				tRewardList.AddRange(rewardRegion[i].GetRewardsPerRegionOwners(aEndGame));
			}
		}

		if (MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
		{
			for (int i = 0; i < tRewardList.Count; i++)
				MonoSingleton<GameManager>.Instance.Game.ScoreSystem.AddRewardToPlayer(tRewardList[i].Item1, tRewardList[i].Item2, false);
		}
		else
		{
			if (tRewardList.Count > 0)
			{
				MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(true);

				//if all player has lost the closed region is not anim
				//so we need a pause before that the camera take hitself control
				int wait = 10;
				while (wait > 0)
				{
					wait--;
					yield return new WaitForEndOfFrame();
				}

				//we call the manager for the anim
				//we get a feed back with a bool to know when it's done
				bool allPointDistribute = false;
				yield return MonoSingleton<GameManager>.Instance.Game.StartAnimPointsCloseRegion(() =>
				{
					allPointDistribute = true;
				});

				for (int i = 0; i < tRewardList.Count; i++)
					MonoSingleton<GameManager>.Instance.Game.ScoreSystem.AddRewardToPlayer(tRewardList[i].Item1, tRewardList[i].Item2, false);

				while (!allPointDistribute)
				{
					//wait 3 frame that all the pawn has been placed in the scorebar
					//before send the game over message
					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
				}

				MonoSingleton<GameManager>.Instance.Game.ClearRegionToAnimClose();
			}
			else
			{
				if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
				{
					yield return null;
				}
				else
				{
					yield return new WaitForSeconds(MonoSingleton<ApplicationManager>.Instance.Configuration.WaitBeforeNextTurn_OnlineGame);
				}
			}

			MonoSingleton<GameManager>.Instance.CamTarget.LockCameraInput(false);
		}
	}

	#endregion DELAYER_ANIM
}
