/*
 * Plays a computer-controlled player through the turn steps. On tile placement it lists every
 * legal position, rotation and meeple option for the current tile. It scores each option by
 * running the AI decision graph against a deep copy of the board, then picks a winner. Scoring
 * runs as a coroutine on the GameManager and yields a frame whenever the time spent evaluating
 * passes a per-platform budget, so a long search is spread over several frames. The chosen action
 * stays in AIAction and is read again by the later steps, which also decide whether to recall an
 * abbot already on the board, tracked in m_TileWithAbbot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

public class AIAgent : CarcAgent
{
    /// <summary>
    /// Holds only the actions whose graph evaluation finished without throwing. It is cleared at
    /// the start of every tile placement, so scores never carry over between turns.
    /// </summary>
    private List<AIPossibleAction> CalculatedActions = new List<AIPossibleAction>();
    private System.Random RandomObj;

    /// <summary>
    /// The process stopwatch.
    /// </summary>
    private System.Diagnostics.Stopwatch m_ProcessStopwatch;

    /// <summary>
    /// Time budget in milliseconds. The constructor replaces the default with 4 on mobile and 8
    /// elsewhere. m_ProcessStopwatch adds up evaluation time against this budget until
    /// CalculateNodes yields and resets it.
    /// </summary>
    private float m_MaxProcessTimeAllowedPerFrame = 1.0f;

    public AIAgent(EAILevel aAILevel) : base(EPlayerType.AI)
    {
        AILevel = aAILevel;
        // Seeded from the millisecond part of the clock (0 to 999); this generator only breaks
        // ties in WaitForBestScore.
        RandomObj = new System.Random(DateTime.Now.Millisecond);
        if (Application.isMobilePlatform)
        {
            m_MaxProcessTimeAllowedPerFrame = 4.0f;
        }
        else
        {
            m_MaxProcessTimeAllowedPerFrame = 8.0f;
        }

        m_ProcessStopwatch = new System.Diagnostics.Stopwatch();
    }

    public EAILevel AILevel { private set; get; }

    public AIPossibleAction AIAction { private set; get; }

    public void SwitchAILevel(EAILevel aLevel)
    {
        AILevel = aLevel;
    }

    public override void EnterPlaceTile()
    {
        // Clearing the previous action makes PlaceTile do nothing if no candidate qualifies this
        // turn.
        AIAction = null;

        if (CalculatedActions != null)
        {
            CalculatedActions.Clear();
        }

        // StartCoroutine runs the coroutine body right away up to its first yield, so the HUD
        // animation and the action list are set up before base.EnterPlaceTile runs.
        GameManager.Instance.StartCoroutine(WaitForActionCoroutine());
        base.EnterPlaceTile();
    }

    private IEnumerator WaitForActionCoroutine()
    {
        GameManager.Instance.Game.HUD.EnableAnimThinkingAI(m_Player);

        // The list is built once from the live board and then evaluated; CalculatedActions is
        // filled from it as evaluations succeed.
        List<AIPossibleAction> possibleActions = GetAIPossibleActions();

        // Yielding the enumerator makes this coroutine wait until every action has been scored,
        // across as many frames as the budget needs.
        yield return CalculateNodes(possibleActions);
        yield return GameManager.Instance.StartCoroutine(WaitForBestScore());

        GameManager.Instance.Game.HUD.DisableAnimThinking();

        yield return null;
        // The tile is committed only once the game is unpaused, one or more frames after the
        // thinking animation stops.
        while (GameManager.Instance.GamePaused) { yield return null; }
        PlaceTile();
    }

    /// <summary>
    /// Alternative selection: sets a threshold at a fraction of the best score and takes the first
    /// action, in list order, that reaches it. The three highest values are gathered only for the
    /// log line.
    /// </summary>
    private IEnumerator WaitForBestScoreEasyAI()
    {
        float highestScore1 = 0;
        float highestScore2 = 0;
        float highestScore3 = 0;

        float totalActionPoint = 0;
        float averageScore = 0;
        foreach (AIPossibleAction tAction in CalculatedActions)
        {
            float tScore = tAction.GetScore();
            if (tAction.GetScore() > highestScore1)
            {
                highestScore1 = tAction.GetScore();
            }
            else if (tAction.GetScore() > highestScore2)
            {
                highestScore2 = tAction.GetScore();
            }
            else if (tAction.GetScore() > highestScore3)
            {
                highestScore3 = tAction.GetScore();
            }

            totalActionPoint += tScore;
            if (tScore < 0)
            {
                Debug.LogError("This should not be possible, can you tell Jordan Vale about it: " + tScore);
            }
        }

        // Starts at float.MinValue so that an all-negative list still yields a real maximum.
        float tMaxScore = float.MinValue;
        for (int i = 0; i < CalculatedActions.Count; i++)
        {
            float tCurrentScore = CalculatedActions[i].GetScore();
            if (tCurrentScore > tMaxScore)
            {
                tMaxScore = tCurrentScore;
            }
        }

        float tAiLevel = ApplicationManager.Instance.Configuration.EasyAiLevel;
        // Example: a best score of 10 and an EasyAiLevel of 0.6 give a threshold of 6. Scores [2,
        // 7, 10] then pick the 7, because the loop stops at the first match.
        averageScore = tMaxScore * tAiLevel;
        foreach (AIPossibleAction tAction in CalculatedActions)
        {
            float tScore = tAction.GetScore();
            if (tScore < 0)
            {
                Debug.LogError("This should not be possible, can you tell Jordan Vale about it: " + tScore);
            }
            // If no action reaches the threshold, the else branch leaves AIAction on the last
            // action in the list.
            if (tScore >= averageScore)
            {
                AIAction = tAction;
                break;
            }
            else
            {
                AIAction = tAction;
            }
        }

        if (GameManager.Instance.m_InternalAILog)
        {
            Debug.LogError("| AverageScore: " + averageScore + "| AIaction Score:" + AIAction.GetScore() + "| Top 3 Highest Score: " + highestScore1 + " : " + highestScore2 + " : " + highestScore3);
        }

        yield return null;
    }

    /// <summary>
    /// Keeps a list of the actions tied at the highest score seen so far. A strictly higher score
    /// empties the list, and a lower score is skipped.
    /// </summary>
    private IEnumerator WaitForBestScore()
    {
        List<AIPossibleAction> bestActions = new List<AIPossibleAction>();
        if (CalculatedActions.Count == 0)
        {
            Debug.LogError("CalculatedAction  == 0");
        }

        for (int i = 0; i < CalculatedActions.Count; i++)
        {
            if (bestActions.Count != 0)
            {
                if (bestActions[0].GetScore() > CalculatedActions[i].GetScore())
                {
                    continue;
                }
                else if (bestActions[0].GetScore() < CalculatedActions[i].GetScore())
                {
                    bestActions.Clear();
                }
            }
            float tScore = CalculatedActions[i].GetScore();

            bool tHasMeeple = CalculatedActions[i].MeepleData != null;

            // An action that places a meeple joins only with a positive score. Tile-only actions
            // always qualify, so a meeple is not spent for nothing.
            if (tScore > 0 || !(tHasMeeple))
            {
                bestActions.Add(CalculatedActions[i]);
            }
        }

        if (bestActions.Count > 0)
        {
            // Among tied actions, a tile-only one is preferred. Example: scores 3 (tile only), 5
            // (meeple), 5 (tile only) end with the second 5 chosen. If every tied action has a
            // meeple, one is picked at random.
            AIPossibleAction tOnlyTileAction = bestActions.Find(tAction => tAction.MeepleData == null);
            if (tOnlyTileAction != null)
            {
                AIAction = tOnlyTileAction;
            }
            else
            {
                int i = RandomObj.Next(0, bestActions.Count);
                AIAction = bestActions[i];
            }
        }

        yield return null;
    }

    public void SetAILevel(EAILevel aAILevel)
    {
        AILevel = aAILevel;
    }

    private void PlaceTile()
    {
        if (AIAction != null)
        {
            // StepDone is passed as the completion callback, so the turn advances only after the
            // board has moved the tile.
            GameManager.Instance.Game.Board.SetCurrentTilePos(AIAction.Position, AIAction.Rotation, StepDone);
        }
    }

    public override void Clean()
    {

    }

    public override void EnterRotateTile()
    {
        // Rotation is already fixed in AIAction, so this step finishes at once.
        StepDone();
    }

    public override void EnterPlaceMeeple()
    {
        if (AIAction.MeepleSlot != null)
        {
            // Placing a new meeple and recalling the abbot are exclusive here. A recall wins when
            // the planned action scores below the threshold.
            if (CheckIfTakeBackAbbot(true))
            {
                TakeBackMeeple(EMeepleType.Abbot, m_TileWithAbbot);
                m_TileWithAbbot = null;
            }
            else
            {
                if (AIAction.MeepleData.MeepleType == EMeepleType.Abbot)
                {
                    // The current tile is remembered so that a later turn can find the abbot's
                    // region and recall it.
                    m_TileWithAbbot = GameManager.Instance.Game.Board.CurrentTile;
                }
                PlaceMeeple(AIAction.MeepleSlot, AIAction.MeepleData.MeepleType);
            }
        }
        else if (CheckIfTakeBackAbbot(false))
        {
            // With no meeple planned this turn, an abbot on the board is always recalled.
            TakeBackMeeple(EMeepleType.Abbot, m_TileWithAbbot);
            m_TileWithAbbot = null;
        }

        // StepDone runs on every path, whether a meeple was placed, recalled or neither.
        StepDone();
    }

    public bool CheckIfTakeBackAbbot(bool aIsTryingToPlaceMeeple)
    {
        bool tIsTaking = false;
        if (m_TileWithAbbot != null)
        {
            if (aIsTryingToPlaceMeeple)
            {
                // Returns false when no abbot is out. AbbotTakeBackThreshold may clear
                // m_TileWithAbbot and return 0, and then a non-negative score never triggers a
                // recall.
                if (AIAction.GetScore() < AbbotTakeBackThreshold())
                {
                    tIsTaking = true;
                }
            }
            else
            {
                tIsTaking = true;
            }
        }
        return tIsTaking;
    }

    /// <summary>
    /// When the score to return with the Abbot on the region is lower then this number.
    /// You take the Abbot back
    /// None Research on it http://www.ultraboardgames.com/carcassonne/abbot-solitaire-expert-strategy.php
    /// </summary>
    public int AbbotTakeBackThreshold()
    {
        // The abbot's region is looked up from the stored tile on the live board. If it is no
        // longer found, the stored tile is dropped.
        Region tRegion = Tile.FindRegionWithAbbot(GameManager.Instance.Game.Board, m_TileWithAbbot.m_TileData);
        int tRegionTileLeftToClose = 0;
        if (tRegion != null)
        {
            tRegionTileLeftToClose = tRegion.NumberTilesNeededToClose();
        }
        else
        {
            m_TileWithAbbot = null;
            return 0;
        }
        int tTotalNumberOfTilePossible = 8;
        // The threshold falls as the region needs more tiles. Example: 3 tiles left to close gives
        // 9 - 3 = 6, so an action scoring below 6 recalls the abbot.
        return (tTotalNumberOfTilePossible + 1) - tRegionTileLeftToClose;
    }

    public override void EnterConfirmTurn()
    {
        if (ApplicationManager.useDebugLog) { Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + "TILE_MISPLACED_BUG AIAgent::EnterConfirmTurn"); }
        base.EnterConfirmTurn();
        // Base confirmation runs first, then the placement is committed, then the turn step ends.
        ConfirmTilePlacement();
        StepDone();
    }

    /// <summary>
    /// Returns a list of the TileData passed in aTilesToTest that can be placed to continue the region passed in aRegion.
    /// </summary>
    public static List<TileData> GetTilesAbleToContinueRegion(Board aBoard, Region aRegion, List<TileData> aTilesToTest, List<BoardPosition> aSpecificPositions = null)
    {
        List<TileData> tReturnList = new List<TileData>();


        // if the aRegion is part of a MergeableRegion, compare with the main RunningRegion
        Region tRegionFromBoardState = aBoard.BoardState.GetRegion(aRegion.GUID);
        // Uses the board's current instance of the region, looked up by GUID, in place of the
        // instance passed in when one exists.
        if (tRegionFromBoardState != null)
        {
            aRegion = tRegionFromBoardState;
        }

        // A merged region delegates to its parent, recursing until it reaches a region without a
        // parent.
        if (aRegion is MergeableRegion && ((MergeableRegion)aRegion).ParentRegion != null)
        {
            tReturnList = GetTilesAbleToContinueRegion(aBoard, ((MergeableRegion)aRegion).ParentRegion, aTilesToTest, aSpecificPositions);
            return tReturnList;
        }

        for (int i = 0; i < aTilesToTest.Count; i++)
        {
            // A null aSpecificPositions is passed through unchanged to the connection test.
            if (Board.CanTileConnectToRegion(aTilesToTest[i], aBoard, aRegion, aSpecificPositions))
            {
                tReturnList.Add(aTilesToTest[i]);
            }
        }

        return tReturnList;
    }

    /// <summary>
    /// Calculates the nodes.
    /// </summary>
    /// <returns>The nodes.</returns>
    /// <param name="aPossibleActions">A possible actions.</param>
    private IEnumerator CalculateNodes(List<AIPossibleAction> aPossibleActions)
    {
        // Flag stays false for the whole evaluation, across yielded frames, and is restored only
        // when every action has been processed.
        GameManager.Instance.Game.IsMainThread = false;

        AICanvas AIDecisionGraphProxy = GameManager.Instance.Game.AICanvas;
        AIDecisionGraphProxy.SetUpAgent(this);
        AIDecisionGraphProxy.SetNodeAIReferences();
        AIDecisionGraphProxy.PrepareBeforeEvaluateAIPhase();
        // Region ownership and the now/later ratio are set once on the live state before the loop,
        // so every action is scored against the same values.
        GameManager.Instance.Game.Board.BoardState.CalculateAllRegionsOwnedForAllPlayer(true);
        SetRatioNowLater(AIDecisionGraphProxy);

        // Reset once here, then Start/Stop add up time across iterations. Example: at 1.5 ms per
        // action on mobile, the total reaches 4.5 ms after the third action, so the loop yields a
        // frame and starts counting again.
        m_ProcessStopwatch.Reset();
        for (int i = 0; i < aPossibleActions.Count; i++)
        {
            m_ProcessStopwatch.Start();
            // Each action gets its own fresh board copy, so one evaluation cannot change what the
            // next one sees.
            Board boardCopy = GameManager.Instance.Game.GetBoardCopy();
            if (ApplicationManager.useDebugLog)
            {
                if (!boardCopy.IsDeepCopy)
                {
                    Debug.LogError("AIAgent::CalculateNodes create board copy but is not a copy");
                }
                else if (!boardCopy.BoardState.IsCopy)
                {
                    Debug.LogError("AICanvas:: EvaluateAIGraph AI works with real BoardState");
                }
            }
            try
            {
                AIDecisionGraphProxy.EvaluateAIGraph(boardCopy, aPossibleActions[i], this);
                // Added only after EvaluateAIGraph returns. An action whose evaluation throws is
                // logged and left out of selection.
                CalculatedActions.Add(aPossibleActions[i]);
            }
            catch (Exception ex)
            {
                Debug.LogError("Try Catch AI: " + ex.Message + "\n" + ex.StackTrace);
            }

            m_ProcessStopwatch.Stop();
            if (m_ProcessStopwatch.ElapsedMilliseconds >= m_MaxProcessTimeAllowedPerFrame)
            {
                m_ProcessStopwatch.Reset();
                yield return null;
            }
        }

        GameManager.Instance.Game.IsMainThread = true;
    }

    private void SetRatioNowLater(AICanvas aCanvas)
    {
        // Reseeds the shared UnityEngine.Random state from the current millisecond before drawing.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        aCanvas.m_RatioNowLater = 0f;

        // take the max and min value of the ratio now/later
        switch (AILevel)
        {
            // Each level draws the ratio from its own min/max range on the canvas. Any other level
            // leaves it at 0.
            case EAILevel.Easy:
                aCanvas.m_RatioNowLater = UnityEngine.Random.Range(aCanvas.RatioNowLaterEasyMin, aCanvas.RatioNowLaterEasyMax);
                break;
            case EAILevel.Medium:
                aCanvas.m_RatioNowLater = UnityEngine.Random.Range(aCanvas.RatioNowLaterMediumMin, aCanvas.RatioNowLaterMediumMax);
                break;
            case EAILevel.Hard:
                aCanvas.m_RatioNowLater = UnityEngine.Random.Range(aCanvas.RatioNowLaterHardMin, aCanvas.RatioNowLaterHardMax);
                break;
        }
    }

    /// <summary>
    /// Gets the AI possible actions.
    /// </summary>
    /// <returns>The AI possible actions.</returns>
    private List<AIPossibleAction> GetAIPossibleActions()
    {
        List<AIPossibleAction> tActions = new List<AIPossibleAction>();

        if (AILevel == EAILevel.Hard)
        {
            GameManager.Instance.Game.Board.GetTilePositionPossibilities();
        }

        // The tile data is copied so that the rotation changes below do not touch the live current
        // tile.
        TileData tInitialTile = GameManager.Instance.Game.Board.CurrentTile.m_TileData.CreateCopy();
        BoardPosition tTileInitialPosition = tInitialTile.Position;

        Board tBoardCopy = GameManager.Instance.Game.GetBoardCopy();

        CarcPlayer tPlayer = Player as CarcPlayer;
        if (ApplicationManager.useDebugLog)
        {
            if (!tBoardCopy.IsDeepCopy)
            {
                Debug.LogError("AIAgent::GetAIPossibleActions create board copy but is not a copy");
            }
            else if (!tBoardCopy.BoardState.IsCopy)
            {
                Debug.LogError("AICanvas:: GetAIPossibleActions AI works with real BoardState");
            }
        }

        List<TileConnection> tTileConnections = GameManager.Instance.Game.Board.GetNextTileAvailableConnections();
        for (int tPositionC = 0; tPositionC < tTileConnections.Count; ++tPositionC)
        {
            TileConnection tPossible = tTileConnections[tPositionC];
            // The copy is placed at each candidate position once, and all of that position's
            // rotations are tested on it.
            tBoardCopy.HypotheticalSetCurrentTilePos(tInitialTile, tPossible.m_Pos);
            for (int k = 0; k < tPossible.m_Rotation.Count; ++k)
            {
                tInitialTile.Rotation = tPossible.m_Rotation[k];

                // Each rotation always gets a tile-only action, even when meeples are available.
                tActions.Add(new AIPossibleAction(tInitialTile.m_Key, tPossible.m_Pos, tPossible.m_Rotation[k]));
                // Meeple options are added only while the player has meeples left. Example: 2
                // positions with 2 rotations and one playable slot each give 4 tile-only plus 4
                // meeple actions.
                if (tPlayer.MeepleCountLeft != 0)
                {
                    List<MeepleSlot> tFreeMeepleSlots = Tile.GetFreeMeepleSlot(tInitialTile, tBoardCopy);
                    foreach (MeepleSlot tMeepleSlot in tFreeMeepleSlots)
                    {
                        List<EMeepleType> tCouldBePlay = tPlayer.CanPlayOnSpecificMeepleSlot(tMeepleSlot.MeepleType);
                        if (tCouldBePlay.Count > 0)
                        {
                            // At most one meeple action per slot is added: a Follower if allowed,
                            // otherwise the first allowed type.
                            if (tCouldBePlay.Contains(EMeepleType.Follower))
                            {
                                tActions.Add(new AIPossibleAction(tInitialTile.m_Key, tPossible.m_Pos, tPossible.m_Rotation[k], tMeepleSlot, new MeepleData(tPlayer, EMeepleType.Follower)));
                            }
                            else
                            {
                                tActions.Add(new AIPossibleAction(tInitialTile.m_Key, tPossible.m_Pos, tPossible.m_Rotation[k], tMeepleSlot, new MeepleData(tPlayer, tCouldBePlay[0])));
                            }
                        }
                    }
                }
            }
            // The tile is removed before the next position, so each candidate sees the copy
            // without earlier hypothetical placements.
            tBoardCopy.RemoveTileFromBoard(tInitialTile);
        }
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("GetAIPossibleActions: " + tActions.Count + " " + AILevel);
        }
        return tActions;
    }
}
