/*
 * Drives a local human player's turn from touch input. Each turn step has an Enter override that
 * attaches input listeners for that step and shows its markers. A later step's Exit override, or
 * the confirm coroutine, detaches those listeners. Tile placement shows markers on the available
 * positions and places the tile where the player clicks. Rotation cycles through the chosen
 * connection's allowed rotations. Meeple placement puts a meeple on a clicked slot or takes back
 * an earlier abbot. Confirmation can zoom the camera before it confirms. The steps share the
 * connection list, the chosen position, the rotation index and the tile holding the abbot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using allalor.carcassonne.input;

/// <summary>
/// A human agent main class handling all possible actions for human players.
/// </summary>
public class HumanAgent : CarcAgent {
    private const float STEPWAITTIME = 3.0f;
    /// <summary>
    /// Earliest Time.time at which a position click is accepted. Any click that passes this time
    /// check pushes it 0.2 s ahead, even if a later check rejects that click.
    /// </summary>
    private float m_NextAvailableClickTime = Time.time;
    /// <summary>
    /// Earliest time a rotate click is accepted. It is set 0.3 s after each tile placement, so a
    /// rotate tap within that window is ignored.
    /// </summary>
    private float m_NextAvailableRotationTime = Time.time;

    /// <summary>
    /// Set when the meeple placed this turn is an abbot. ExitConfirmTurn turns it into the abbot
    /// tile reference.
    /// </summary>
    private bool m_AbbotPlaced = false;
    /// <summary>
    /// Index into the chosen connection's m_Rotation list, not an angle.
    /// </summary>
    private int m_CurRotation = 0;
    /// <summary>
    /// Filled when the selection markers are shown. GetTileConnection searches it, so it must be
    /// filled before a position click is handled.
    /// </summary>
    private List<TileConnection> m_TileConnection = null;
    /// <summary>
    /// Position whose marker is hidden because the tile currently sits there; null means no marker
    /// is hidden.
    /// </summary>
    private BoardPosition m_CurTilePos = null;
    protected bool m_CanPlaceMeeple;

    /// <summary>
    /// Lets ShowSelectionObj skip repeat calls, so markers are not added or pooled twice.
    /// </summary>
    protected bool m_SelectionObjShown;

    [HideInInspector]
    public Tile m_LastTilePlaceOnBoard = null;

	public HumanAgent(): base(EPlayerType.Human)
	{}

	public override void EnterPlaceTile()
    {
        if (ApplicationManager.useDebugLog)
			Debug.Log("DEBUG HumanAgent::EnterPlaceTile");

        // Detaching before attaching avoids a double registration of the handler when the step is
        // entered again.
        InputManager.Instance.DetachListener(EInputSelectionOrder.TilePlacement, ESelectionTriggerType.OnUp, this.OnSelectionClick);
        InputManager.Instance.AttachListener(EInputSelectionOrder.TilePlacement, ESelectionTriggerType.OnUp, this.OnSelectionClick);
        // Clearing this makes ShowSelectionObj restore every marker for the new tile, since
        // RemoveSelectionObj ignores null.
        m_CurTilePos = null;
        SoundManager.Instance.PlaySound( ESFXs.PlayerTurn );
        base.EnterPlaceTile();
		ShowSelectionObj( true ) ;
		// At tutorial step 0, the tutorial's own connection hints are hidden after the markers are
		// shown.
		if (LorvaTor.TutorialModule.LHTutorialManager.Instance != null && LorvaTor.TutorialModule.LHTutorialManager.Instance.CurrentTutorial.CurrentStepIndex == 0)
		{
			LorvaTor.TutorialModule.LHTutorialManager.Instance.CurrentTutorial.CurrentStep.HideAllAvailableTileConnection();
		}
		// Moves the camera to the tile this agent placed last, if there is one.
		if (m_LastTilePlaceOnBoard != null)
        {
            GameManager.Instance.CamTarget.StartAutoMoveFast(m_LastTilePlaceOnBoard.transform.position, null);
        }
	}

	private void OnSelectionClick(allalor.carcassonne.input.TouchInfo aTouch)
	{
		if (Time.time < m_NextAvailableClickTime)
			return;

		m_NextAvailableClickTime = Time.time + 0.2f; //empeche spam de tuile

		if (aTouch.m_IsOverGUI)
			return;

		// Touches that hit no detector, or whose first detector has no target, are ignored.
		if (aTouch.ClickDetectorObjects.Count == 0 || aTouch.ClickDetectorObjects[0].TargetObject == null)
			return;

		// Clicks are ignored while the current tile is still dropping to the ground.
		if (	GameManager.Instance.Game.Board.CurrentTile != null 
			&&  GameManager.Instance.Game.Board.CurrentTile.m_IsDropingToGround)
			return;

		if (MovedCam(aTouch))
			return;

		SelectionSquare aSelectionSquare = aTouch.ClickDetectorObjects[0].TargetObject.GetComponent<SelectionSquare>();

		if (aSelectionSquare == null)
			return;

		// Online games need both a connected player and a live connection before a placement is
		// accepted.
		if (GameManager.Instance.GameInfo.IsOnline)
        {
			if (NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer == null || !ConnectionManager.Instance.Connected)
				return;
		}

		if (ApplicationManager.useDebugLog)
			Debug.Log("DEBUG HumanAgent::EnterPlaceTile");

		// Placement sequence: show the confirm button, hide meeple slots and take back any meeple
		// placed this turn. Then look up the connection at the clicked square, reset to its first
		// allowed rotation, move the tile there, and hide that square's marker while restoring the
		// previous one.
		GameManager.Instance.Game.HUD.ShowConfirm( true ) ;
        GameManager.Instance.Game.Board.SetActiveMeepleSlotObj(false,(CarcPlayer)Player);
        RemoveCurrentMeeple();
        m_TileConnectionPlayed = GetTileConnection(aSelectionSquare.Position);
        m_NextAvailableRotationTime = Time.time + 0.3f;
        m_CurRotation = 0;
		GameManager.Instance.Game.Board.TryToPlaceTile(m_TileConnectionPlayed.m_Pos , m_TileConnectionPlayed.m_Rotation[m_CurRotation],null);
        RemoveSelectionObj(m_TileConnectionPlayed.m_Pos);
        GameManager.Instance.Game.GameFlow.TileClicked();
		m_CanPlaceMeeple = false;
		GameManager.Instance.Game.HUD.ActivateCheckmarkButton();

		// The dead-tile check is skipped while a saved state is loading, unless the event being
		// replayed is the last one.
		if (!GameManager.Instance.GameInfo.GameState.IsLoading || GameManager.Instance.GameInfo.GameState.IsLastEvent())
		{
			if (GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.DeadTile))
			{
				GameManager.Instance.Game.Board.CheckTemporaryDeadTile();
			}
		}
		if (SoundManager.IsInstantiated)
		{
			SoundManager.Instance.PlaySound(ESFXs.Click);
		}
	}

	public override void EnterRotateTile()
	{
		// Entering rotation reports the tile-placement step as done.
		GenericEventManager.Instance.Dispatch(EGlobalEvent.GameFlowStepDone, GAMEFLOW_STATE.PLACETILE);
        GameManager.Instance.Game.HUD.ShowTile();
		ShowSelectionObj( true ) ;
		RemoveCurrentMeeple() ;
        m_LastTilePlaceOnBoard = GameManager.Instance.Game.Board.CurrentTile;
        // The rotate control appears only when the connection allows more than one rotation.
        if(m_TileConnectionPlayed != null && m_TileConnectionPlayed.m_Rotation.Count>1)
            GameManager.Instance.Game.Board.ShowRotationObj(true);
        // This listener is detached in ExitRotateTile.
        InputManager.Instance.AttachListener(EInputSelectionOrder.TileRotation, ESelectionTriggerType.OnUp, this.OnRotateClick);
    }

	public override void ExitRotateTile()
	{
        if(InputManager.IsInstantiated)
            InputManager.Instance.DetachListener(EInputSelectionOrder.TileRotation, ESelectionTriggerType.OnUp, this.OnRotateClick);
        GameManager.Instance.Game.Board.ShowRotationObj(false);
	}

	/// <summary>
	/// Only the placement listener is detached here; the other listeners are removed by the Exit
	/// overrides.
	/// </summary>
	public override void Clean()
	{
        InputManager.Instance.DetachListener(EInputSelectionOrder.TilePlacement, ESelectionTriggerType.OnUp, this.OnSelectionClick);
    }

	private void OnRotateClick(allalor.carcassonne.input.TouchInfo aTouch)
	{
		if ( Time.time < m_NextAvailableRotationTime )
			return ;

		if (aTouch.m_IsOverGUI)
			return;

		if (MovedCam(aTouch))
			return;

		if ( aTouch.ClickDetectorObjects.Count == 0 )
			return ;

		bool lHasForRotationDetector = false;
		// The touch counts if any hit detector belongs to the rotation order, not only the first
		// one.
		foreach ( ClickDetector aClickDetector in aTouch.ClickDetectorObjects )
		{
			if( aClickDetector.SelectionOrder == allalor.carcassonne.input.EInputSelectionOrder.TileRotation)
			{
				lHasForRotationDetector = true;
				break;
			}
		}

		if(lHasForRotationDetector == false)
			return;

		// With three allowed rotations the index goes 0, 1, 2, 0. Because it indexes the
		// connection's list, only legal rotations are ever applied.
		m_CurRotation=(m_CurRotation+1)%m_TileConnectionPlayed.m_Rotation.Count;
        GameManager.Instance.Game.Board.CurrentTile.SetRotation(m_TileConnectionPlayed.m_Rotation[m_CurRotation],true);
        if (!GameManager.Instance.GameInfo.GameState.IsLoading || GameManager.Instance.GameInfo.GameState.IsLastEvent())
        {
            if (GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.DeadTile))
            {
                GameManager.Instance.Game.Board.CheckTemporaryDeadTile();
            }
        }
		if (SoundManager.IsInstantiated)
		{
			SoundManager.Instance.PlaySound(ESFXs.Click);
		}
	}

	public override void EnterPlaceMeeple()
	{
        if (ApplicationManager.useDebugLog)
			Debug.Log( "DEBUG HumanAgent::EnterPlaceMeeple" ) ;
        GenericEventManager.Instance.Dispatch(EGlobalEvent.GameFlowStepDone, GAMEFLOW_STATE.ROTATETILE);
        // The hovering tile is dropped to the ground only on this device's own turn.
        if (GameManager.Instance.GameInfo.IsMyPlayerTurn())
		{
            if (ApplicationManager.useDebugLog && GameManager.Instance.Game.Board.CurrentTile)
                Debug.Log( "HumanAgent::EnterPlaceMeeple GameManager.Instance.Game.Board.CurrentTile == null");

            GameManager.Instance.Game.Board.CurrentTile.HoverToGround();
		}
        ShowSelectionObj( false ) ;
        // Meeple mode opens if a slot is usable or an abbot can be taken back. Otherwise placement
        // is confirmed at once with no meeple.
        if(GameManager.Instance.Game.Board.HasPossibleToPlaceMeeple((CarcPlayer)Player) || CanTakeBackAbbot())
        {
            GameManager.Instance.Game.HUD.ShowMeeple();
            m_CanPlaceMeeple = true;
            GameManager.Instance.Game.Board.SetActiveMeepleSlotObj(true,(CarcPlayer)Player);
            InputManager.Instance.AttachListener(EInputSelectionOrder.PlaceMeeple, ESelectionTriggerType.OnUp, this.OnMeepleClick);
            if (m_TileWithAbbot != null)
            {
                GameManager.Instance.Game.Board.SetActiveAbbotTakeBack(true,this);
                InputManager.Instance.AttachListener(EInputSelectionOrder.TakeBackMeeple, ESelectionTriggerType.OnUp, this.OnTakeBackMeepleClick);
            }

            // With the full animation setting, camera input stays locked until the zoom to the
            // current tile completes.
            if (IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim == true)
            {
                GameManager.Instance.CamTarget.CancelAutoZoomMove(true);
                GameManager.Instance.CamTarget.LockCameraInput(true);
                GameManager.Instance.CamTarget.StartAutoZoomMove(
                    TileManager.Instance.GetTileInstance(GameManager.Instance.Game.Board.CurrentTile.m_TileData.m_Key).transform.position,
                    () =>
                    {
                        GameManager.Instance.CamTarget.LockCameraInput(false);
                    },
                    true);
            }
        }
        else
        {
            m_CanPlaceMeeple = false;
            GameManager.Instance.Game.GameFlow.ConfirmPlacement();
        }
	}

	public override void ExitPlaceMeeple()
	{
        if (ApplicationManager.useDebugLog)
			Debug.Log( "DEBUG HumanAgent::ExitPlaceMeeple" ) ;

		// Both meeple listeners are detached, including the take-back one that may never have been
		// attached.
		if (InputManager.IsInstantiated)
		{
			InputManager.Instance.DetachListener( EInputSelectionOrder.PlaceMeeple , ESelectionTriggerType.OnUp , this.OnMeepleClick ) ;
			InputManager.Instance.DetachListener( EInputSelectionOrder.TakeBackMeeple , ESelectionTriggerType.OnUp , this.OnTakeBackMeepleClick ) ;
		}
        GameManager.Instance.Game.Board.SetActiveMeepleSlotObj(false,(CarcPlayer)Player);
        GameManager.Instance.Game.Board.SetActiveAbbotTakeBack(false,this);
    }

    private void OnMeepleClick( allalor.carcassonne.input.TouchInfo aTouch )
    {
        if (aTouch.m_IsOverGUI)
            return;
        if (MovedCam(aTouch))
            return;
        if (aTouch.ClickDetectorObjects.Count == 0 || !m_CanPlaceMeeple )
            return ;

        // During the tutorial's meeple step, a second placement is refused once a meeple is out.
        if (TutorialManager.Instance != null && TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_PLACEMEEPLE && m_CurMeeple != null)
            return;

        if (ApplicationManager.useDebugLog)
            Debug.Log("HumanAgent::OnMeepleClick");

        ClickDetector lClickDetector = aTouch.ClickDetectorObjects[0];
        if(lClickDetector != null && lClickDetector.SelectionOrder == EInputSelectionOrder.PlaceMeeple) {
            // The detector's target is a child of the slot object, so the MeepleSlot is read from
            // its parent.
            MeepleSlot aMeepleSlot=lClickDetector.TargetObject.transform.parent.GetComponent<MeepleSlot>();
            if(aMeepleSlot != null) {

                if (aMeepleSlot.AcceptMeepleType(GameManager.Instance.Game.HUD.SelectedType)) {
                    // Placement needs a free meeple of the selected type, or a meeple already
                    // placed this turn.
                    if(((CarcPlayer)m_Player).HasMeepleTypeAvailable(GameManager.Instance.Game.HUD.SelectedType)|| (m_CurMeeple!=null && m_CurMeeple.MeepleObject != null)) {
                        if (ApplicationManager.useDebugLog)
                            Debug.Log("HumanAgent::OnMeepleClick touh meeple slot");
                        PlaceMeeple( aMeepleSlot, GameManager.Instance.Game.HUD.SelectedType ) ;
                        GameManager.Instance.Game.Board.UpdateMeepleSlotObj((CarcPlayer)m_Player,GameManager.Instance.Game.HUD.SelectedType);
                        aMeepleSlot.Init();
                        // Cleared first, so the flag ends up reflecting only the latest placement.
                        m_AbbotPlaced = false;
                        if(GameManager.Instance.Game.HUD.SelectedType==EMeepleType.Abbot)
                            m_AbbotPlaced = true;

						if (GameManager.Instance.GameInfo.IsTutorial())
						{
							if (TutorialManager.Instance != null)
							{
								if (TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_PLACEMEEPLE)
                        			TutorialManager.Instance.ConfirmPlaceMeeple();

								if (TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_PLACEMEEPLE2)
									TutorialManager.Instance.OnMeeplePlaced2(m_CurMeeple != null);
							}
						}

					}
                }
            }
        }
    }
    private void OnTakeBackMeepleClick( allalor.carcassonne.input.TouchInfo aTouch )
    {
        if (m_TileWithAbbot == null)return;
        if (aTouch.m_IsOverGUI)
            return;
        if (MovedCam(aTouch))
            return;
        if (aTouch.ClickDetectorObjects.Count == 0 || !m_CanPlaceMeeple )
            return ;

        if (ApplicationManager.useDebugLog)
            Debug.Log("HumanAgent::OnTakeBackMeepleClick");

        ClickDetector lClickDetector = aTouch.ClickDetectorObjects[0];
        if(lClickDetector != null && lClickDetector.SelectionOrder == EInputSelectionOrder.TakeBackMeeple) {
            MeepleSlot aMeepleSlot=lClickDetector.TargetObject.transform.parent.GetComponent<MeepleSlot>();
            if (aMeepleSlot != null) {
                // A meeple placed this turn is returned before the abbot is taken back. The
                // take-back then confirms placement at once, which ends the meeple step.
                if(m_CurMeeple!=null && m_CurMeeple.MeepleObject != null)                
                    ReturnCurrentMeeple();
                if (ApplicationManager.useDebugLog) Debug.Log("touch abbot for take back");
                TakeBackMeeple(EMeepleType.Abbot,m_TileWithAbbot);
                // The abbot tile reference is cleared after the take-back, so the offer cannot be
                // repeated.
                GameManager.Instance.Game.Board.UpdateMeepleSlotObj((CarcPlayer)m_Player,GameManager.Instance.Game.HUD.SelectedType);
                m_TileWithAbbot = null;
                GameManager.Instance.Game.GameFlow.ConfirmPlacement();
            }

        }
    }
    private bool CanTakeBackAbbot()
    {
        // True only while an abbot placed in an earlier confirmed turn is recorded.
        if (m_TileWithAbbot == null) return false;
        return true;
    }
	public override void EnterConfirmTurn()
	{
		GenericEventManager.Instance.Dispatch(EGlobalEvent.GameFlowStepDone, GAMEFLOW_STATE.PLACEMEEPLE);
        if (ApplicationManager.useDebugLog)
			Debug.Log( Time.frameCount+"HumanAgent::EnterConfirmTurn" ) ;
        // The coroutine is started on GameManager, so its lifetime follows that object rather than
        // this agent.
        GameManager.Instance.StartCoroutine(ConfirmTurnState());
	}

	public void RemoveEndTileListener()
	{
		if (InputManager.IsInstantiated)
		{
			InputManager.Instance.DetachListener(EInputSelectionOrder.TilePlacement, ESelectionTriggerType.OnUp, this.OnSelectionClick);
		}
        // Records the current tile as the last one placed, so the next EnterPlaceTile moves the
        // camera to it.
        m_LastTilePlaceOnBoard = GameManager.Instance.Game.Board.CurrentTile;
    }

	public override void ExitConfirmTurn()
	{
		// The abbot flag becomes a tile reference only when the turn is confirmed, so the
		// take-back option appears from the next turn on.
		if (m_AbbotPlaced)
		{
			m_AbbotPlaced = false;
			m_TileWithAbbot = GameManager.Instance.Game.Board.CurrentTile;
		}

		base.ExitConfirmTurn();
	}

    private void ShowSelectionObj( bool aShow )
    {

        if (m_SelectionObjShown == aShow)
            return;
        if ( aShow )
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("DEBUG TILE_CONNECTION_BUG HumanAgent::ShowSelectionObj for player: " + m_Player.LocalPlayerID);
            // The connection list is refreshed on every show, so GetTileConnection always searches
            // the current tile's options.
            m_TileConnection = GameManager.Instance.Game.Board.GetNextTileAvailableConnections();
            for (int i = 0; i < m_TileConnection.Count; i++)
            {
                if (ApplicationManager.useDebugLog)
                    Debug.Log("DEBUG TILE_CONNECTION_BUG HumanAgent::ShowSelectionObj i:" + i + " x:" + m_TileConnection[i].m_Pos.x + " y:" + m_TileConnection[i].m_Pos.y);
               
                GameManager.Instance.Game.Board.AddSelectionObj(m_TileConnection[i].m_Pos);
                
            }
            // Hides the marker again under a tile already placed this turn.
            RemoveSelectionObj(m_CurTilePos);
        }
        else
        {
            // Hiding returns every marker to the pool at once.
            GameManager.Instance.Game.Board.ReturnAllSelectionObjsToPool();
        }
        m_SelectionObjShown = aShow;
    }

    private void RemoveSelectionObj( BoardPosition aPos )
    {
        if (aPos == null)
            return;
        // Moving to a new position restores the marker at the old one first. For example, clicking
        // (2,3) and then (4,3) re-adds the marker at (2,3) and pools the one at (4,3).
        if ( m_CurTilePos != null && m_CurTilePos != aPos )
        {
            GameManager.Instance.Game.Board.AddSelectionObj(m_CurTilePos);
        }
        m_CurTilePos = aPos;
        GameObject lObj=GameManager.Instance.Game.Board.GetSelectionObj(aPos);
        // The marker goes back to the pool and is dropped from the board's list.
        GameManager.Instance.PoolCreatorGame.ReturnObject(lObj);
        GameManager.Instance.Game.Board.RemoveSelectionObj(lObj);
    }

    private TileConnection GetTileConnection(BoardPosition aPos)
    {
        if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread)
            Debug.Log("DEBUG TILE_CONNECTION_BUG HumanAgent::GetTileConnection x:" + aPos.x + " y:" + aPos.y+"  for player: "+m_Player.LocalPlayerID);
        for (int i = 0; i < m_TileConnection.Count; i++)
        {
            TileConnection aTileConnection = m_TileConnection[i];
            if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread)
                Debug.Log("DEBUG TILE_CONNECTION_BUG HumanAgent::GetTileConnection i:" + i + " x:" + aTileConnection.m_Pos.x + " y:" + aTileConnection.m_Pos.y);
            // Matches by x and y values, not by BoardPosition reference. When nothing matches, it
            // logs an error and returns null.
            if (aTileConnection.m_Pos.x == aPos.x && aTileConnection.m_Pos.y == aPos.y)
                return aTileConnection;
        }
        Debug.LogError("TileConnection Not Found!");
        return null;
    }

	private void RemoveCurrentMeeple(){
        if (ApplicationManager.useDebugLog)
			Debug.Log( "DEBUG HumanAgent::RemoveCurrentMeeple" ) ;
		if ( m_CurMeeple == null )
			return ;
		// Passes the slot holding the current meeple, found as the parent of the meeple's object,
		// with no meeple type.
		PlaceMeeple( m_CurMeeple.MeepleObject.transform.parent.GetComponent<MeepleSlot>() ) ;
	}

    private bool MovedCam(allalor.carcassonne.input.TouchInfo aTouch)
    {
        // A touch that travelled more than 50 screen units is treated as a camera drag; exactly 50
        // still counts as a click.
        return aTouch.m_ScreenDistanceTraveled > 50;
    }
    IEnumerator ConfirmTurnState()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + ""+GameManager.Instance.GetGameID()+"TILE_MISPLACED_BUG HumanAgent::ConfirmTurnState");
        GenericEventManager.Instance.Dispatch(EGlobalEvent.GameFlowStepDone, GAMEFLOW_STATE.CONFIRMTURN);
        GameManager.Instance.CamTarget.LockCameraInput(true);
        if (InputManager.IsInstantiated)
        {
            InputManager.Instance.DetachListener(EInputSelectionOrder.TilePlacement, ESelectionTriggerType.OnUp, this.OnSelectionClick);
        }
        m_LastTilePlaceOnBoard = GameManager.Instance.Game.Board.CurrentTile;
        // Waits one frame after locking the camera and detaching the placement listener, before
        // the zoom starts.
        yield return null;
        if (IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim == true)
        {
            // With the full animation setting, confirmation and StepDone run in the zoom's
            // completion callback, so the turn advances only after the camera arrives. Without it
            // they run at once. Both branches unlock camera input last.
            GameManager.Instance.CamTarget.StartAutoZoomMove(
            TileManager.Instance.GetTileInstance(GameManager.Instance.Game.Board.CurrentTile.m_TileData.m_Key).transform.position,
            () =>
            {
                if (ApplicationManager.useDebugLog)
                    Debug.Log(Time.frameCount + "" + GameManager.Instance.GetGameID() + "TILE_MISPLACED_BUG HumanAgent::ConfirmTurnState callback StartAutoZoomMove");
                ConfirmTilePlacement();
                ConfirmTilePlacementDone();
                StepDone();
                GameManager.Instance.CamTarget.LockCameraInput(false);
            },
            false);
        }
        else
        {
            ConfirmTilePlacement();
            ConfirmTilePlacementDone();
            StepDone();
            GameManager.Instance.CamTarget.LockCameraInput(false);
        }
    }
}
