/*
 * Holds the tunable weights and the per-action working state that an AI node graph reads when it
 * scores one possible tile placement. PrepareBeforeEvaluateAIPhase runs once before a batch of
 * evaluations: it snapshots every player's points from the real board and clears the dead-tile
 * markers. EvaluateAIGraph then runs once per action on a deep-copied board. Each evaluation
 * places the tile and any meeple on the copy, and collects closed and extended regions through
 * callbacks. It then derives the owned, new and newly owned region lists and the player points,
 * walks the graph from its start node to its end node, and removes the tile again. Static helpers
 * estimate the chance that a region gets closed and scale minimum points by that chance.
 */
using System.Collections.Generic;
using System.Linq;
using NodeEditorFramework;
using NodeEditorFramework.Standard;
using UnityEngine;
using Object = UnityEngine.Object;

namespace NodeEditorFramework
{
[NodeCanvasType("AICanvas")]
public class AICanvas : NodeCanvas
{
    /// <summary>
    /// The tuning weights below are serialized with the canvas, so they are kept with it. This
    /// class itself reads only the four potential values, in SetRegionStaticVariables, and
    /// RatioOppLead and RatioOppLose, in MPModifier.
    /// </summary>
    [SerializeField]
    public float JoinAndSplitFeature = 7.0f;
    [SerializeField]
    public float NewFeatureMultiplicator = 2.0f;
    [SerializeField]
    public float NewAbbayeMultiplicator = 7.0f;
    [SerializeField]
    public float EndOneSide = 5.0f;
    [SerializeField]
    public float OpenTileToGrabControl = 7.0f;
    [SerializeField]
    public float AddToOwnFeature = 10.0f;
    [SerializeField]
    public float CloseOwnFeature = 10.0f;
    [SerializeField]
    public float CityInOwnField = 3.0f;
    [SerializeField]
    public float CloseShared = 1.0f;
    [SerializeField]
    public float FeatureDistance = 4.0f;
    [SerializeField]
    public float Farness = 1.0f;
    [SerializeField]
    public float CloseFeatureDistance = 1.0f;
    [SerializeField]
    public float Closeness = 1.0f;
    [SerializeField]
    public float MeepleDifferenceMultiplier = 1.0f;
    [SerializeField]
    public float MeepleDifferenceExposant = 2.0f;
    [SerializeField]
    public float MeepleNumberBeforePenalty = 2.0f;
    [SerializeField]
    public float OpponentPtsBaseValue = 25.0f;
    [SerializeField]
    public float OpponentPtsMultiplier = 1.0f;
    [SerializeField]
    public float BlockOpponentRegion = 1.0f;
    [SerializeField]
    public float AttackOpponentRegion = 5.0f;
    [SerializeField]
    public float AbbeyImpossiblePosition = 50.0f;
    [SerializeField]
    public float AbbeyCloseRegionEdgePts = 0.1f;
    [SerializeField]
    public float ContinueRegionMalusMultiplier = 0.1f;
    [SerializeField]
    public float FieldMaximumBeforeMalus = 3.0f;
    [SerializeField]
    public float FieldMalusValue = 0.5f;
    [SerializeField]
    public float FieldPercentPotentialPts = 0.25f;
    [SerializeField]
    public float AggressivenessMin = 0.5f;
    [SerializeField]
    public float AggressivenessMax = 5.0f;
    [SerializeField]
    public float AggressivenessMid = 2.0f;
    [SerializeField]
    public float PenaltyForUsingMeeple = 0.6f;
    [SerializeField]
    public float PenaltyMultiplierGivingPoints = 0.5f;
           
    /// <summary>
    /// These are copied into the static PotentialPointMultiplier of each region type at the start
    /// of every EvaluateAIGraph call.
    /// </summary>
    [SerializeField]
    public float FieldPotentialValue = 0.9f;
    [SerializeField]
    public float AbbeyPotentialValue = 1.05f;
    [SerializeField]
    public float RoadPotentialValue = 1.0f;
    [SerializeField]
    public float CastlePotentialValue = 1.1f;


    [SerializeField]
    public float MeepleThresholdMax = 1000.0f;
    [SerializeField]
    public float MeepleThresholdMid = 25.0f;
    [SerializeField]
    public float MeepleThresholdLow = 10.0f;
    /// <summary>
    /// MPModifier uses this ratio when an opponent leads the AI, and RatioOppLose when the AI is
    /// strictly ahead.
    /// </summary>
    [SerializeField]
    public float RatioOppLead = 1.1f;
    [SerializeField]
    public float RatioOppLose = 0.9f;
    [SerializeField]
    public float EndOfGameMult = 0.1f;
    [SerializeField]
    public float DeadTileMalus = 0.25f;
    [SerializeField]
    public float NoMeepleModifier = 1.1f;
    [SerializeField]
    public float RatioNowLaterEasyMin = 0.1f;
    [SerializeField]
    public float RatioNowLaterEasyMax = 1.0f;
    [SerializeField]
    public float RatioNowLaterMediumMin = 0.1f;
    [SerializeField]
    public float RatioNowLaterMediumMax = 1.0f;
    [SerializeField]
    public float RatioNowLaterHardMin = 0.1f;
    [SerializeField]
    public float RatioNowLaterHardMax = 1.0f;
    [SerializeField]
    public float ScoreForCastle = 1.2f;
    [SerializeField]
    public float ScoreForOtherRegions = 1.0f;
    [SerializeField]
    public float ScoreForField = 0.8f;
    [SerializeField]
    public float BigMeepleMaxScore = 6.0f;
    [SerializeField]
    public float BigMeepleMinScore = 4.0f;
    [SerializeField]
    public int LateInGameTileLeft = 20;
    [SerializeField]
    public float BlockBigMeeple = 1.1f;
    [SerializeField]
    public float BigFollowerThresholdModifier = 2.0f;
    [SerializeField]
    public float AbbotThresholdModifier = 0.5f;

    /// <summary>
    /// StartNode and EndNode are looked up again by exact type in GetNodeReferences on each
    /// evaluation. That lookup uses First, so a canvas lacking either node throws there.
    /// </summary>
    [HideInInspector]
    public NodeEditorFramework.Standard.AIStartNode StartNode;

    [HideInInspector]
    public NodeEditorFramework.Standard.AIEndNode EndNode;

    // Runtime-only variables.
    // These  variables will not persist through several runs of the Unity editor. But the don't need to!
    public GameInstance GameInstance { get; private set; }
    /// <summary>
    /// AIPlayer and AIAgent are set both by SetUpAgent and by EvaluateAIGraph; the other runtime
    /// properties are set only by EvaluateAIGraph.
    /// </summary>
    public CarcPlayer AIPlayer { get; private set; }
    public AIAgent AIAgent { get; private set; }
    public Board Board { get; private set; }
    public AIPossibleAction CurrentAction { get; private set; }

   
    /// <summary>
    /// This field has no initializer, so it starts at zero unless it is set in the inspector.
    /// </summary>
    [SerializeField]
    public float MeepleThresholdMin;

    /// <summary>
    /// Aggressiveness and MeepleThreshold below are reset to zero by ResetGraphVariables at the
    /// start of every evaluation.
    /// </summary>
    [HideInInspector]
    public float Aggressiveness;

    [HideInInspector]
    public float MeepleThreshold;

    [HideInInspector]
    public bool PlayerCloseOwnRegion;
   
    public Region NewRegionOwnership;

    public Region ClosingRegionEdge;

    /// <summary>
    /// This count is reset to zero at the start of each evaluation.
    /// </summary>
    public int NumRegionBlockedByDeadTiles;

    public float m_RatioNowLater;

    /// <summary>
    /// This is the sum of the AI player's field potential points from the last
    /// CalculateAllPlayerPoints call, recomputed from zero on each call.
    /// </summary>
    public float m_CurrentPlayerFieldScore;

    /// <summary>
    /// Holds the LocalPlayerID of the player with the highest total from the last
    /// CalculateAllPlayerPoints call; it stays -1 until a call runs over at least one player.
    /// </summary>
    public int m_PointLeader = -1;

    /// <summary>
    /// Non-field root regions closed by the current action, each listed once, filled by
    /// OnRegionClosedCallback.
    /// </summary>
    public List<Region> ClosedRegionsByAction = new List<Region>();
    /// <summary>
    /// For each region that received part of the placed tile, this stores the distinct tile keys
    /// added. OnTileAddedToRegionCallback fills it and PopulateRegionList trims it.
    /// </summary>
    public Dictionary<Region, List<int>> BuffedRegionsByAction = new Dictionary<Region, List<int>>();
    /// <summary>
    /// Regions the AI owns on the copied board after the action.
    /// </summary>
    public List<Region> RegionsOwnedByPlayer = new List<Region>();
    /// <summary>
    /// Extended regions whose GUID matched none of the AI's owned roots before the action.
    /// </summary>
    public List<Region> NewlyCreatedRegion = new List<Region>();
    /// <summary>
    /// Owned regions that have no link to the AI's pre-action owned roots on the game board; see
    /// PopulateRegionList.
    /// </summary>
    public List<Region> NewlyOwnedRegions = new List<Region>();
    /// <summary>
    /// IsBlocked checks both dead-tile lists. They are cleared only in
    /// PrepareBeforeEvaluateAIPhase, not per evaluation, so they carry over across all the actions
    /// of one batch.
    /// </summary>
    public List<BoardPosition> DeadTileList = new List<BoardPosition>();
    public List<BoardPosition> ExistingDeadTileList = new List<BoardPosition>();
    /// <summary>
    /// Points per player are taken from the real game board before any action is tried.
    /// PlayerPoints holds the same totals measured on the copied board after the current action.
    /// </summary>
    public Dictionary<NordadexPlayer, float> PlayerPointsBeforeAction = new Dictionary<NordadexPlayer, float>();
    public Dictionary<NordadexPlayer, float> PlayerPoints = new Dictionary<NordadexPlayer, float>();
    public Dictionary<Region, Eppy.Tuple<int, int>> PointReduction = new Dictionary<Region, Eppy.Tuple<int, int>>();
    /// <summary>
    /// ResetGraphVariables clears these lists at each evaluation.
    /// </summary>
    public List<AttackData> InfoAttack = new List<AttackData>();
    public List<BlockData> InfoOpponentBlock = new List<BlockData>();
    public List<BlockData> InfoMyselfBlock = new List<BlockData>();

    // NodeCanvas Implemenation --------------------------------------

    public override void OnCanvasCreated()
    {
        // The start and end nodes are placed at fixed editor coordinates. GetNodeReferences and
        // the graph walk in EvaluateAIGraph both depend on these nodes existing.
        Node.Create(AIGraphNode.GetNodeID<NodeEditorFramework.Standard.AIStartNode>(), new Vector2(-450, -50));
        Node.Create(AIGraphNode.GetNodeID<NodeEditorFramework.Standard.AIEndNode>(), new Vector2(250, -50));

    }

    /// <summary>
    /// Points every node's Canvas field at this instance, so each node reaches the same shared
    /// state.
    /// </summary>
    public void SetNodeAIReferences()
    {
        foreach (Node node in nodes)
        {
            node.Canvas = this;
        }
    }


    /// <summary>
    /// Returns true only for a castle holding at least one cathedral, or a road holding at least
    /// one inn, and only when that region is blocked by a dead tile in either the new or the
    /// existing dead-tile list. Any other region returns false without a dead-tile check.
    /// </summary>
    public static bool IsBlocked(AICanvas aCanvas, Region aRegion)
    {
        if (((aRegion is CastleRegion) && (((CastleRegion)aRegion).NumberOfCathedral > 0)) ||
            ((aRegion is RoadRegion) && (((RoadRegion)aRegion).NumberOnInns > 0)))
        {
                if(aRegion.IsBlockedByDeadTile(aCanvas.Board, aCanvas.DeadTileList) || aRegion.IsBlockedByDeadTile(aCanvas.Board, aCanvas.ExistingDeadTileList))
                {
                    return true;
                }        
        }
        return false;
    }

    /// <summary>
    /// Runs once before a batch of EvaluateAIGraph calls and reads the real game board. Clearing
    /// the tile markers lets each tile key, position and rotation get its dead-tile check again in
    /// the new batch.
    /// </summary>
    public void PrepareBeforeEvaluateAIPhase()
    {
        CalculateAllPlayerPoints(MonoSingleton<GameManager>.Instance.Game.Board, PlayerPointsBeforeAction);

        m_TileMarkers.Clear();
        DeadTileList.Clear();
        ExistingDeadTileList.Clear();
    }

    /// <summary>
    /// This is the key for one tried placement of a tile; two keys are equal when x, y and rotation
    /// all match.
    /// </summary>
    private class PositionRotation
    {
        public BoardPosition m_Position;
        public ETileEdge m_Rotation;

        public override bool Equals(System.Object obj)
        {
            PositionRotation p = (PositionRotation)obj;

            return (p.m_Position.x == m_Position.x &&
                p.m_Position.y == m_Position.y && p.m_Rotation == m_Rotation);

        }

        /// <summary>
        /// Y is shifted eight bits before the XOR so that swapped coordinates hash apart. For
        /// example, (1,0) gives 1 and (0,1) gives 256, before the rotation hash is mixed in.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Position.x.GetHashCode() ^ (m_Position.y.GetHashCode() << 8) ^ m_Rotation.GetHashCode();
        }
    }

    /// <summary>
    /// Holds, per tile key, the placements already tried in this batch; a new entry triggers
    /// CheckAIDeadTiles once.
    /// </summary>
    private Dictionary<int, List<PositionRotation>> m_TileMarkers = new Dictionary<int, List<PositionRotation>>(); 

    public void EvaluateAIGraph(Board aBoard, AIPossibleAction aPossibleAction, AIAgent aAIAgent)
    {
        // This check runs only with debug logging on. It warns when the board or its state is not
        // a copy, because the placement below mutates the board it is given.
        if (ApplicationManager.useDebugLog)
        {
            
            if (!aBoard.IsDeepCopy)
            {
                Debug.LogError("AICanvas:: EvaluateAIGraph AI works with real Board");
            }
            else if (!aBoard.BoardState.IsCopy)
            {
                Debug.LogError("AICanvas:: EvaluateAIGraph AI works with real BoardState");
            }
        }
        GameInstance = MonoSingleton<GameManager>.Instance.Game;
        AIPlayer = aAIAgent.Player as CarcPlayer;
        AIAgent = aAIAgent;
        Board = aBoard;
        CurrentAction = aPossibleAction;
        // The reset must come before the tile is placed, since the callbacks registered below
        // append to the lists it clears.
        ResetGraphVariables();
        GetNodeReferences();

        // The potential multipliers are static and shared by every region, so they are set from
        // this canvas's values on each evaluation.
        SetRegionStaticVariables();


        // Get first relevant node - that is, the first node after the start node
        AIGraphNode curRelevantNode = StartNode.Output.GetNodeAcrossConnection() as AIGraphNode;

       
        // The tile data is the board's own object; its position and rotation are overwritten with
        // the action's values before placement.
        TileData curTileData = aBoard.GetTileDataByID(aPossibleAction.TileKey);
        curTileData.Position = aPossibleAction.Position;
        curTileData.Rotation = aPossibleAction.Rotation;


        // Region.OnTileAddedToRegion is a static event, so it is unsubscribed after placement.
        // Otherwise later placements anywhere would keep adding entries to BuffedRegionsByAction.
        Region.OnTileAddedToRegion += OnTileAddedToRegionCallback;
        
        // Each region's OnRegionClosed is assigned rather than added to, so any earlier handler is
        // replaced; it is set back to null after placement.
        foreach ( Region aRegion in aBoard.BoardState.GetAllRegions())
        {
            aRegion.OnRegionClosed = OnRegionClosedCallback;
        }

        aBoard.HypotheticalSetCurrentTilePos(curTileData, aPossibleAction.Position);
        Tile.PlaceTile(curTileData, aBoard);

        if (CurrentAction.MeepleSlot != null && CurrentAction.MeepleData != null)
        {
            Tile.PlaceMeeple(CurrentAction.MeepleSlot, CurrentAction.MeepleData, Board);
        }

        Tile.ConfirmTilePlacement(curTileData, aBoard, aPossibleAction.MeepleSlot, aPossibleAction.MeepleData, OnRegionClosedCallback, false);
        aBoard.UpdateFreePos(curTileData);

        // This runs after placement and confirmation so it sees what the closing and tile-added
        // callbacks recorded.
        PopulateRegionList();

        Region.OnTileAddedToRegion -= OnTileAddedToRegionCallback;

        foreach (Region aRegion in aBoard.BoardState.GetAllRegions())
        {
            aRegion.OnRegionClosed = null;
        }

        // CheckAIDeadTiles runs only the first time a given tile key, position and rotation is
        // seen since the last PrepareBeforeEvaluateAIPhase. Repeats of that combination, such as
        // the same placement with another meeple slot, skip it.
        if (!m_TileMarkers.ContainsKey(aPossibleAction.TileKey))
        {
            m_TileMarkers.Add(aPossibleAction.TileKey, new List<PositionRotation>());
        }


        PositionRotation pos = new PositionRotation();
        pos.m_Rotation = aPossibleAction.Rotation;
        pos.m_Position = aPossibleAction.Position;
       
        if (!m_TileMarkers[aPossibleAction.TileKey].Contains(pos))
        {
            m_TileMarkers[aPossibleAction.TileKey].Add(pos);
            aBoard.CheckAIDeadTiles(this, true);
        }
        
	
	
		// The walk follows the graph from the node after the start node, one GetNextNode call at a
		// time, until a node reports that it is the end node.
		while( !curRelevantNode.IsEndNode )
		{
            curRelevantNode = curRelevantNode.GetNextNode();
        }

        // The tile is taken off the copied board again before the next action is tried.
        Tile.RemoveTile(curTileData, aBoard);
    }

    private void SetRegionStaticVariables()
    {
        FieldRegion.PotentialPointMultiplier = FieldPotentialValue;
        RoadRegion.PotentialPointMultiplier = RoadPotentialValue;
        CastleRegion.PotentialPointMultiplier = CastlePotentialValue;
        AbbeyRegion.PotentialPointMultiplier = AbbeyPotentialValue;
    }

    /// <summary>
    /// Builds the post-action region lists by comparing the copied board with the AI's owned root
    /// regions on the real game board, which this hypothetical placement does not touch.
    /// </summary>
    private void PopulateRegionList()
    {
        RegionsOwnedByPlayer = Board.BoardState.GetRegionsOwnedByPlayer(AIPlayer, true);
        List<Region> OwnedRootRegions = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AIPlayer];

        // PlayerPoints is recomputed on the copied board, after the action.
        CalculateAllPlayerPoints(Board, PlayerPoints);

        List<Region> MarkedForRemoval = new List<Region>();

        // Find which region where modified or closed by this action
        {
            // Removals are collected and applied after the loop, because removing from a
            // dictionary while enumerating it throws.
            foreach (KeyValuePair<Region, List<int>> buffedRegion in BuffedRegionsByAction)
            {
                if (buffedRegion.Key is MergeableRegion)
                {
                    // A region that has been merged into a parent is dropped.
                    if (((MergeableRegion)buffedRegion.Key).ParentRegion != null)
                    {
                        MarkedForRemoval.Add(buffedRegion.Key);
                        continue;
                    }
                }
                // Closed regions are dropped from the extended set.
                if (buffedRegion.Key.IsRegionClosed())
                {
                    MarkedForRemoval.Add(buffedRegion.Key);
                    continue;
                }
                // A region whose GUID matches a root the AI already owned stays in the map as an
                // extended owned region.
                if (OwnedRootRegions.Exists(r => r.GUID == buffedRegion.Key.GUID))
                {
                    continue;
                }
                else
                {
                    // Any other region counts as newly created. A mergeable one without child
                    // regions is also taken out of the map, while other kinds stay in both.
                    if ((buffedRegion.Key is MergeableRegion) && ((MergeableRegion)buffedRegion.Key)._ChildRegions.Count <= 0)
                    {
                        MarkedForRemoval.Add(buffedRegion.Key);
                    }
                   
                    NewlyCreatedRegion.Add(buffedRegion.Key);

                    continue;
                }
            }
        }

        foreach(Region aRegion in MarkedForRemoval)
        {
            BuffedRegionsByAction.Remove(aRegion);
        }

        // Newly or Previously owned Regions

        NewlyOwnedRegions.Clear();
        // The flag named newlyOwned is set when an owned region links to a pre-action owned root.
        // A link is either the region's own GUID, or a child GUID while the AI is not the region's
        // sole owner. Regions left without any link are the ones added to NewlyOwnedRegions.
        for (int i = 0; i < RegionsOwnedByPlayer.Count; i++)
        {
            Region aOwnedRegion = RegionsOwnedByPlayer[i];

            bool newlyOwned = false;
            for (int j =0; j< OwnedRootRegions.Count; j++)
            {

                if (aOwnedRegion.GUID == OwnedRootRegions[j].GUID)
                {
                    newlyOwned = true;
                    break;
                }
                if (aOwnedRegion is MergeableRegion)
                {
                    for( int k = 0; k < ((MergeableRegion)aOwnedRegion)._ChildRegions.Count; k++)
                    { 
                        if (((MergeableRegion)aOwnedRegion)._ChildRegions[k] == OwnedRootRegions[j].GUID)
                        {
                            List<CarcPlayer> owners = aOwnedRegion.GetRegionOwners();
                            if (owners != null && owners.Count == 1 && owners.Contains(AIPlayer))
                            {
                                continue;
                            }
                            newlyOwned = true;
                            break;
                        }
                    }
                }
                if (newlyOwned)
                {
                    break;
                }
            }

            if (!newlyOwned)
            {
                NewlyOwnedRegions.Add(aOwnedRegion);
            }
        }
        
    }

    /// <summary>
    /// Clears aPlayerPoints, then fills it with one total per player in slot order, and resets the
    /// field score and the leader. Open regions and all field regions add their potential points.
    /// Closed non-field regions add minimum additional points at Easy level. ChanceOfClosingAnEdge
    /// returns 1 for a closed region, so those points are counted in full.
    /// </summary>
    public void CalculateAllPlayerPoints(Board aBoard, Dictionary<NordadexPlayer, float> aPlayerPoints)
    {
        aPlayerPoints.Clear();
        m_CurrentPlayerFieldScore = 0;

        List<Region> playerRegions = null;
        Region aRegion = null;

        m_PointLeader = -1;
        float pointLeader = -1;
        

        float currentPlayerScore = 0;
        foreach (NordadexPlayer aPlayer in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex.Values)
        {

            currentPlayerScore = 0;

            playerRegions = aBoard.BoardState.GetRegionsOwnedByPlayer((CarcPlayer)aPlayer, true);

            for (int i = 0; i < playerRegions.Count; i++)
            {
                aRegion = playerRegions[i];
                if ((aRegion is FieldRegion) || !aRegion.IsRegionClosed())
                {
                    float evaluatedPts = aRegion.EvaluateRegionPotentialPointsForPlayer();


                    currentPlayerScore += evaluatedPts;
                    // AIAgent must already be set, through SetUpAgent or EvaluateAIGraph, once an
                    // open region or field is scored.
                    if (aPlayer == AIAgent.Player && aRegion is FieldRegion)
                    {
                        m_CurrentPlayerFieldScore += evaluatedPts;
                    }
                }
                else
                {
                    currentPlayerScore += GetMinimumPoints(this, aRegion, EAILevel.Easy);
                }
            }

            aPlayerPoints[aPlayer] = currentPlayerScore;
            // The strict comparison keeps the earlier player in slot order on a tie. For example,
            // totals 12, 15, 15 make the second player the leader.
            if (currentPlayerScore > pointLeader)
            {
                pointLeader = currentPlayerScore;
                m_PointLeader = aPlayer.LocalPlayerID;
            }
            aPlayerPoints[aPlayer] = currentPlayerScore;
        }
      
    }

    private void GetNodeReferences()
    {
        StartNode = (NodeEditorFramework.Standard.AIStartNode)nodes.First(n => n.GetType() == typeof(NodeEditorFramework.Standard.AIStartNode));
        EndNode = (NodeEditorFramework.Standard.AIEndNode)nodes.First(n => n.GetType() == typeof(NodeEditorFramework.Standard.AIEndNode));
    }

    /// <summary>
    /// Ignores regions that have become children of a merged parent, and regions whose exact type
    /// is FieldRegion; subclasses of FieldRegion still pass. Every other region is added once.
    /// </summary>
    private void OnRegionClosedCallback(Region aRegionClosed)
    {
        if((aRegionClosed is MergeableRegion && ((MergeableRegion)aRegionClosed).ParentRegion != null) || aRegionClosed.GetType() == typeof(FieldRegion))
        {
            return;
        }
        if (!ClosedRegionsByAction.Contains(aRegionClosed))
        {
            ClosedRegionsByAction.Add(aRegionClosed);
        }
    }

    /// <summary>
    /// The first argument is the region that received tiles; each tile key is recorded once per
    /// region.
    /// </summary>
    private void OnTileAddedToRegionCallback(Region aRegionClosed, int aTileDataKey)
    {
        if (!BuffedRegionsByAction.ContainsKey(aRegionClosed)) {
            BuffedRegionsByAction.Add(aRegionClosed, new List<int>());
        }

        if (!BuffedRegionsByAction[aRegionClosed].Contains(aTileDataKey))
        {
            BuffedRegionsByAction[aRegionClosed].Add(aTileDataKey);
        }
    }


    /// <summary>
    /// Counts the remaining tiles from aBoard's list that have a possible connection at any of the
    /// region's free positions; a tile counts once however many positions fit. The list goes back
    /// to FastPoolUtil afterwards, so it must not be kept.
    /// </summary>
    public static int GetNumberConnectableTileToRegion(Region aRegion, Board aBoard)
    {
        List<TileData> availableTileData = aBoard.GetAllRemainingTiles(true);
        List<BoardPosition> openBoardPositions = aRegion.GetFreePositions();

        int numPossibleConnection = 0;
        for (int i = 0; i < availableTileData.Count; i++)
        {
            if (aBoard.HasPossibleConnection(availableTileData[i], openBoardPositions))
            {
                numPossibleConnection++;
            }        
        }

        FastPoolUtil.Put(availableTileData);
        return numPossibleConnection;
    }
    /// <summary>
    /// Scales the region's minimum additional points by its chance of closing at aLevel. For
    /// example, 4 points at a 0.25 chance give 1.0.
    /// </summary>
    public static float GetMinimumPoints(AICanvas aCanvas, Region aRegion, EAILevel aLevel)
    {
        float evaluateMinimumAdditionalPoints = aRegion.EvaluateMinimumAdditionalPoints();
        evaluateMinimumAdditionalPoints = evaluateMinimumAdditionalPoints * GetChanceToCloseRegion(aRegion, aCanvas, aLevel);

        return evaluateMinimumAdditionalPoints;
    }

    /// <summary>
    /// Hard level uses GetChancesToFinish; Easy and any other level use ChanceOfClosingAnEdge.
    /// </summary>
    public static float GetChanceToCloseRegion(Region aRegion, AICanvas aCanvas, EAILevel aAILevel)
    {
        if(aAILevel == EAILevel.Hard)
        {
            return GetChancesToFinish(aRegion, aCanvas);
        }
        else
        {
            return ChanceOfClosingAnEdge(aRegion, aCanvas.Board);
        }
    }

    /// <summary>
    /// Returns 1 for a closed region, or for a mergeable region with no open edges. Otherwise it
    /// divides the connectable tiles on aBoard by the real game board's tiles left; for example, 6
    /// of 30 gives 0.2. It returns 0 when no tiles are left.
    /// </summary>
    public static float ChanceOfClosingAnEdge( Region aRegion, Board aBoard)
    {
        if (aRegion.IsRegionClosed() || (aRegion is MergeableRegion && ((MergeableRegion)aRegion)._OpenEdges.Count == 0))
        {
            return 1.0f;
        }
        float numPossibleConnection = GetNumberConnectableTileToRegion(aRegion, aBoard);

        float tileLeft = MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount;
        if (tileLeft > 0)
        {
            return numPossibleConnection / tileLeft;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Computes 1 minus a product over the open edges of (turns left − connectable tiles) / turns
    /// left, lowering both counts by one after each edge. For example, 2 edges, 10 turns and 4
    /// connectable tiles give 6/10 × 6/9 = 0.4, so the result is 0.6.
    /// </summary>
    public static float GetChancesToFinish(Region aRegion, AICanvas aCanvas)
    {
        float totalChance = 0;

        int numOpenEdges = aRegion.NumberOfOpenEdges();
        float nbrTurnLeft = MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount;
        float nbrAvailableTiles = GetNumberConnectableTileToRegion(aRegion, aCanvas.Board);

        // Blocked cathedral castles and inn roads return 0, and so do regions with more open edges
        // than connectable tiles.
        if(IsBlocked(aCanvas, aRegion))
        {
            return 0;
        }

        if (numOpenEdges > nbrAvailableTiles)
        {
            return 0;
        }

        for (int i = 0; i < numOpenEdges; i++)
        {
            if(i == 0)
            {
                totalChance = (nbrTurnLeft - nbrAvailableTiles) / nbrTurnLeft;
            }
            else
            {
                totalChance *= ((nbrTurnLeft - nbrAvailableTiles) / nbrTurnLeft);
            }

            nbrTurnLeft -= 1.0f;
            nbrAvailableTiles -= 1.0f;
        }


        // With no open edges the loop never runs and the result is 1. The same result comes when
        // the product is zero or below, for example when turns left equals connectable tiles.
        if (totalChance <= 0)
        {
            return 1.0f;
        }
        return 1.0f - totalChance;
    }
    /// <summary>
    /// Clears the per-action state. PlayerPointsBeforeAction, the tile markers and the dead-tile
    /// lists are left to PrepareBeforeEvaluateAIPhase, so they last across the actions of one
    /// batch.
    /// </summary>
    private void ResetGraphVariables()
    {
        
        Aggressiveness = 0.0f;
        MeepleThreshold = 0.0f;

        NumRegionBlockedByDeadTiles = 0;
        ClosedRegionsByAction.Clear();
        BuffedRegionsByAction.Clear();
        RegionsOwnedByPlayer.Clear();
        NewlyCreatedRegion.Clear();
        NewlyOwnedRegions.Clear();

        PlayerPoints.Clear();
        PointReduction.Clear();
        InfoAttack.Clear();
        InfoOpponentBlock.Clear();
        InfoMyselfBlock.Clear();
    }

   

    /// <summary>
    /// Draws a float field in the canvas side panel for some of the weights and writes each
    /// returned value straight back into its field.
    /// </summary>
    public override void ExtendCanvasSideGUI()
    {
        Farness = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Farness: ", Farness);
        EndOneSide = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("End One Side: ", EndOneSide);
        CloseShared = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Close Shared: ", CloseShared);
        CityInOwnField = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("City In Own Field: ", CityInOwnField);
        FeatureDistance = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Feature Distance: ", FeatureDistance);
        CloseOwnFeature = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Close Own Feature: ", CloseOwnFeature);
        AddToOwnFeature = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Add To Own Feature: ", AddToOwnFeature);
        JoinAndSplitFeature = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Join and split feature: ", JoinAndSplitFeature);
        NewFeatureMultiplicator = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("New Feature Multiplicator: ", NewFeatureMultiplicator);
        NewAbbayeMultiplicator = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("New Abbaye Multiplicator: ", NewAbbayeMultiplicator);
        OpenTileToGrabControl = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Open Tile To Grab Control: ", OpenTileToGrabControl);


        // Penal and bonus specific to player optimisation
        CloseFeatureDistance = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("CloseFeatureDistance: ", CloseFeatureDistance);
        Closeness = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Closeness: ", Closeness);
        Farness = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Farness: ", Farness);
        MeepleDifferenceMultiplier = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Meeple Difference Mult.: ", MeepleDifferenceMultiplier);
        MeepleDifferenceExposant = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Meeple Difference Exposant: ", MeepleDifferenceExposant);
        MeepleNumberBeforePenalty = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Meeple Number Before Penalty: ", MeepleNumberBeforePenalty);

        FieldMaximumBeforeMalus = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Field Maximum owned before malus: ", FieldMaximumBeforeMalus);
        FieldMalusValue = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Field Maximum owned before malus: ", FieldMalusValue);
        FieldPercentPotentialPts = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Field percentage Potential Pts ", FieldPercentPotentialPts);
        
        // Penalty doing things related to the opponent
        OpponentPtsMultiplier = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Opponent Pts. Mult.: ", OpponentPtsMultiplier);
        BlockOpponentRegion = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Block Opponent Region: ", BlockOpponentRegion);
        AbbeyImpossiblePosition = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Abbey Impossible Position: ", AbbeyImpossiblePosition);
        AbbeyCloseRegionEdgePts = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Abbey close region open edges pts: ", AbbeyCloseRegionEdgePts);
        
        // Bonus / Malus for not closing regions 
        ContinueRegionMalusMultiplier = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Continue Region Malus Mult.: ", ContinueRegionMalusMultiplier);

        // Testing value related to the Agent's Personnalities
        AggressivenessMin = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Min Aggressiveness: ", AggressivenessMin);
        AggressivenessMax = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Max Aggressiveness: ", AggressivenessMax);
        PenaltyForUsingMeeple = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Meeple played penalty: ", PenaltyForUsingMeeple);
        PenaltyMultiplierGivingPoints = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("Penalty for sharing point: ", PenaltyMultiplierGivingPoints);

        FieldPotentialValue = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("FieldPotential: ", FieldPotentialValue);
        AbbeyPotentialValue = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("AbbeyPotentialValue: ", AbbeyPotentialValue);
        RoadPotentialValue = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("RoadPotentialValue: ", RoadPotentialValue);
        CastlePotentialValue = NodeEditorFramework.Utilities.RTEditorGUI.FloatField("CastlePotentialValue: ", CastlePotentialValue);
    }

    /// <summary>
    /// Finds the AI's total and the highest opponent total in PlayerPoints, then multiplies aScore
    /// by RatioOppLead, RatioOppLose or 1. For example, with the AI at 40 and the best opponent at
    /// 50, the default weights give aScore × 1.1. If the AI has no entry, its total stays at
    /// float.MinValue, so any opponent counts as leading.
    /// </summary>
    public float MPModifier(float aScore)
    {
        float pointLeaderScore = float.MinValue;
        float playerScore = float.MinValue;
        float ratio = 1.0f;
        foreach (KeyValuePair<NordadexPlayer,float> pair in PlayerPoints)
        {
            if (pair.Key.Agent == AIAgent)
            {
                playerScore = pair.Value;
                continue;
            }
            if (pair.Value > pointLeaderScore)
            {
                pointLeaderScore = pair.Value;
            }
        }
        if (pointLeaderScore > playerScore)
        {
            ratio = RatioOppLead;
        }
        else if (pointLeaderScore < playerScore)
        {
            ratio = RatioOppLose;
        }
        return aScore * ratio;
    }

    /// <summary>
    /// Sets the agent without a full evaluation, which CalculateAllPlayerPoints needs before it can
    /// run, for example from PrepareBeforeEvaluateAIPhase.
    /// </summary>
    public void SetUpAgent(AIAgent aIAgent)
    {
       
        AIPlayer = aIAgent.Player as CarcPlayer;
        AIAgent = aIAgent;
    }
}
}
