/*
 * Scores one candidate move for an AI player by running a graph node that performs a chosen
 * scoring action. The node editor builds the node through Create, and NodeGUI draws its ports and
 * a popup for picking the action type. At run time, GetNextNode runs ExecuteAction before
 * following the single flow output to the next graph node. ExecuteAction logs the type and
 * dispatches to one private routine, and most routines read shared AICanvasProxy state (the
 * current action, the AI player, point tables, region lists) to raise, multiply or set the
 * action's score. SetMeepleThreshold writes the threshold and aggressiveness that later routines
 * compare against, so the order in which nodes run in the graph matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeEditorFramework.Standard
{
    /// <summary>
    /// Registered with the node editor under the menu path in the Node attribute; serializable so
    /// the chosen action type and popup state are stored with the canvas.
    /// </summary>
    [System.Serializable]
    [Node(false, "AI/Action Node")]
    public class AIActionNode : AIGraphNode
    {
        /// <summary>
        /// Ratio of fitting tiles to open edges above which the cathedral and inn routines add 100
        /// and stop at once; e.g. 7 fitting tiles for 2 open edges gives 3.5, which is above 3.
        /// </summary>
        public const float INNS_CATH_FORCE_AI_PLAY_VALUE = 3f;

        /// <summary>
        /// Popup state for choosing the action type; NodeGUI reads its isClickedComboButton flag to
        /// enlarge the node while the list is open, and calls it without a null check, so Create
        /// must set it.
        /// </summary>
        [SerializeField]
        public NodeEditorPopup m_NodeEditorPopup_NodeType;

        private const string m_GetNextNode_OutputMissing = "Action node does not have an output connection.";
        /// <summary>
        /// Action chosen in the editor; ExecuteAction switches on it, and None, like any value
        /// without a case, leaves the score untouched after logging.
        /// </summary>
        public EAIActionNodeType AIActionNodeType = EAIActionNodeType.None;

        /// <summary>
        /// Shared by every action node: created as a 2×2 texture on the first draw that finds it
        /// null and then reused as the popup hover background, so redraws do not allocate a texture
        /// each frame.
        /// </summary>
        private static Texture2D s_HoverBackground;




        /// <summary>
        /// Builds and returns a new node instead of setting up this instance; the order in which
        /// ports are created fixes the indexes that Input, IntInput, FloatInput, Output and NodeGUI
        /// read by position, so reordering ports here shifts all of them.
        /// </summary>
        public override Node Create(Vector2 pos)
        {    

            AIActionNode action =  new AIActionNode();
            action.rect = new Rect(pos.x, pos.y, 250f, 100f);

            action.CreateInput("In", "AIFlow");
            action.CreateInput("Int", "Int");
            action.CreateInput("Float", "Float");
            action.CreateOutput("Out", "AIFlow");

            action.m_NodeEditorPopup_NodeType = new NodeEditorPopup();

            return action;
        }

        /// <summary>
        /// These accessors index the port lists directly and depend on the creation order in
        /// Create: flow in, Int, Float, then flow out.
        /// </summary>
        public NodeInput Input { get { return Inputs[0]; } }
        public NodeInput IntInput { get { return Inputs[1]; } }
        public NodeInput FloatInput { get { return Inputs[2]; } }
        public NodeOutput Output { get { return Outputs[0]; } }


        /// <summary>
        /// Runs this node's action on the current candidate move and then moves on through the Out
        /// port; the as cast yields null when the node across the connection is not an AIGraphNode.
        /// </summary>
        public override AIGraphNode GetNextNode()
        {
            ExecuteAction();
            Node nextNode = Output.GetNodeAcrossConnection();
            return nextNode as AIGraphNode;
        }

        protected internal override void NodeGUI()
        {
            // Both lists come from the same enum in the same order, so index i in one matches
            // index i in the other; the popup returns an index into the names and it is mapped
            // back to a value through intList.
            List<int> intList = Enum.GetValues(typeof(EAIActionNodeType)).Cast<int>().ToList();
            List<string> strList = Enum.GetNames(typeof(EAIActionNodeType)).ToList();
            // Enlarges the node while the combo list is open: with 30 enum entries it becomes 125
            // + 660 = 785 wide and 100 + 660 = 760 high; when closed it is 125 by 100, and Max
            // keeps the width from dropping below 125.
            rect = new Rect(rect.x, rect.y,
                new float[] {
                125 + ((m_NodeEditorPopup_NodeType.isClickedComboButton) ? intList.Count * 22 : 0),
                125 }.Max(),
                100 + ((m_NodeEditorPopup_NodeType.isClickedComboButton) ? intList.Count * 22 : 0));
            int currentIndex = intList.IndexOf((int)AIActionNodeType);

            // Inputs in a left column and the output in a right column, on one row.
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            Inputs[0].DisplayLayout();
            Inputs[1].DisplayLayout();
            Inputs[2].DisplayLayout();
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            Outputs[0].DisplayLayout();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            GUI.color = Color.cyan;
            // Makes a spaced label by putting a space before every capital letter, e.g.
            // SetMeepleThreshold becomes " Set Meeple Threshold"; Aggregate joins the pieces and
            // the flexible spaces around it centre the label.
            List<string> splittedList = AIActionNodeType.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString()).ToList();
            GUILayout.Label(splittedList.Aggregate((i, j) => i + j));
            GUI.color = Color.white;

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            // One popup entry per enum name, rebuilt on every draw in the same order as intList.
            GUIContent[] contents = new GUIContent[strList.Count];
            for (int i = 0; i < strList.Count; i++)
            {
                contents[i] = new GUIContent(strList[i]);
            }

            // A fresh style each draw with white text, 4-pixel padding on all sides and the shared
            // texture as hover background.
            GUIStyle style = new GUIStyle();
            style.normal.textColor = Color.white;
            if (s_HoverBackground == null)
            {
                s_HoverBackground = new Texture2D(2, 2);
            }
            style.onHover.background = style.hover.background = s_HoverBackground;
            style.padding.left = style.padding.right = style.padding.top = style.padding.bottom = 4;
            // The index returned by the popup is used directly to look up intList, so it has to
            // stay within the enum's member count; looking up through intList keeps enum members
            // with gaps or custom values mapped correctly.
            currentIndex = m_NodeEditorPopup_NodeType.List(new Rect(25, 80, 150, 20), "Change Condition", contents, style);
            AIActionNodeType = (EAIActionNodeType)intList[currentIndex];
        }

        private void ExecuteAction()
        {
            // The type is logged before dispatching, so the action's log records every action node
            // visited, including those whose routine changes nothing.
            AICanvasProxy.CurrentAction.AddToLog(AIActionNodeType);

            switch (AIActionNodeType)
            {
                case EAIActionNodeType.SetMeepleThreshold:
                    SetMeepleThreshold();
                    break;
                case EAIActionNodeType.ScoreAttackOpponentFeature:
                    ScoreAttackOpponentFeature();
                    break;
                case EAIActionNodeType.ScoreBlockOpponentFeature:
                    ScoreBlockOpponentFeature();
                    break;
                case EAIActionNodeType.IncreaseScoreWithOtherTile:
                    IncreaseScoreWithOtherTile();
                    break;

                case EAIActionNodeType.IncrementScorePerClosedOwnedFeature:
                    IncrementScorePerClosedOwnedFeatures();
                    break;
                case EAIActionNodeType.DeadTileToSelfAdjustmentNode:
                    DeadTileToSelfAdjustmentNode();
                    break;

                case EAIActionNodeType.IncrementScoreByValue:
                    break;
                case EAIActionNodeType.IncrementScoreForAddedTileToRegion:
                    IncrementScoreForAddedTileToRegion();
                    break;

                case EAIActionNodeType.SetScore:
                    break;
                case EAIActionNodeType.SplitRegionOwnershipGained:
                    SplitRegionOwnershipGained();
                    break;
                case EAIActionNodeType.GivePointToGainEmptyToFeature:
                    GivePointToGainEmptyToFeature();
                    break;

                // Both city-in-own-field types share IncreaseScore; the flag picks between scaling
                // the bonus by aggressiveness (closing) and gating it by the meeple threshold
                // (creating).
                case EAIActionNodeType.IncreaseScoreCreateCityOwnField:
                    IncreaseScore(false);
                    break;
                case EAIActionNodeType.IncreaseScoreCloseCityOwnField:
                    IncreaseScore(true);
                    break;
                case EAIActionNodeType.IncreaseScoreCloseRegionEdge:
                    IncreaseScoreCloseRegionEdge();
                    break;

                case EAIActionNodeType.MultiplyScoreByAggressiveness:
                    MultiplyScoreByAggressiveness();
                    break;

                case EAIActionNodeType.TakeRegionOwnershipPointsGain:
                    TakeRegionOwnershipPointsGain();
                    break;
                case EAIActionNodeType.AdjustScoreForRegion:
                    AdjustScoreForRegion();
                    break;
                case EAIActionNodeType.CloseSharedRegion:
                    CloseSharedRegion();
                    break;
                case EAIActionNodeType.CloseToOwnedRegion:
                    CloseToOwnedRegion();
                    break;
                case EAIActionNodeType.CloseToOpponentRegion:
                    CloseToOpponentRegion();
                    break;
                case EAIActionNodeType.ReduceOpponentFromIncRegionScore:
                    ReduceOpponentFromIncRegionScore();
                    break;
                case EAIActionNodeType.PointsToOpponentsNode:
                    PointsToOpponentsNode();
                    break;
                case EAIActionNodeType.GiveBasicPointsWonOrLost:
                    GiveBasicPointsWonOrLost();
                    break;
                case EAIActionNodeType.CreateNewOneTileRegionPoints:
                    CreateNewOneTileRegionPoints();
                    break;
                case EAIActionNodeType.AbbeyAdjustmentNode:
                    AbbeyAdjustmentNode();
                    break;
                case EAIActionNodeType.GardenAdjustmentNode:
                    GardenAdjustmentNode();
                    break;
                case EAIActionNodeType.CathedralNode:
                    CathedralAdjustmentNode();
                    break;
                case EAIActionNodeType.InnsNode:
                    InnsAdjustmentNode();
                    break;
                default:
                    break;
            }
        }

        private void IncreaseScoreWithOtherTile()
        {
            AICanvasProxy.CurrentAction.IncScore(0f);
        }

        /// <summary>
        /// Rewards moves that cut the number of tiles able to extend an opponent's region. Each
        /// entry's drop in possibilities divided by tiles still in the stack gives a blocking
        /// chance, which is scaled by BlockBigMeeple when a big follower is in the region and then
        /// weighted by the region's minimum additional points. The sum is scaled by
        /// BlockOpponentRegion. Example: 6 possibilities before, 2 after, 40 tiles left gives 0.1;
        /// a region worth 8 adds 0.8 before scaling.
        /// </summary>
        private void ScoreBlockOpponentFeature()
        {         
            // Tiles left in the stack are the container length minus the current index; with none
            // left the block is skipped, so the division never runs on zero.
            float remainingTilesInStack = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length - MonoSingleton<GameManager>.Instance.Game.Board.m_CurTileIndex;

            if (AICanvasProxy.InfoOpponentBlock.Count > 0 && remainingTilesInStack > 0f)
            {
                float tempScore = 0f;             
                for (int j = 0; j < AICanvasProxy.InfoOpponentBlock.Count; j++)
                {                    
                    float tempChancesToBlock = (AICanvasProxy.InfoOpponentBlock[j].NumberOfPossibilitiesBefore - AICanvasProxy.InfoOpponentBlock[j].NumberOfPossibilitiesAfter) / remainingTilesInStack;
                    if (AICanvasProxy.InfoOpponentBlock[j].RegionBlocked.HasMeepleType(EMeepleType.BigFollower))
                        tempChancesToBlock *= AICanvasProxy.BlockBigMeeple;

                    tempScore += tempChancesToBlock * AICanvasProxy.InfoOpponentBlock[j].RegionBlocked.EvaluateMinimumAdditionalPoints();
                }

                AICanvasProxy.CurrentAction.IncScore(tempScore * AICanvasProxy.BlockOpponentRegion);
            }
        }
        /// <summary>
        /// Rewards moves that set up an attack on an opponent region. Each entry adds the share of
        /// remaining tiles that fit the attack times the ratio of the attacked region's minimum
        /// additional points to the origin region's. The total is scaled by AttackOpponentRegion,
        /// and along the way the move's meeple may be switched to a big follower.
        /// </summary>
        private void ScoreAttackOpponentFeature()
        {          
            float remainingTilesInStack = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length - MonoSingleton<GameManager>.Instance.Game.Board.m_CurTileIndex;

            if (AICanvasProxy.InfoAttack.Count > 0 && remainingTilesInStack > 0f)
            {
                float tempScore = 0f;
                bool tempBigMeepleFlag = false;                

                for (int i = 0; i < AICanvasProxy.InfoAttack.Count; i++)
                {                    
                    float tempOriginScore = AICanvasProxy.InfoAttack[i].OriginRegion.EvaluateMinimumAdditionalPoints();
                    // An origin worth 0 is treated as 1 so the ratio stays finite; attacked 6 over
                    // origin 0 then counts as 6.
                    if (tempOriginScore == 0f)
                    {
                        tempOriginScore = 1f;
                    }
                    float tempAttackedScore = AICanvasProxy.InfoAttack[i].AttackedRegion.EvaluateMinimumAdditionalPoints();
                    // Example: 4 matching tiles out of 40 left, attacked worth 6 and origin worth
                    // 3, gives 0.1 × 2 = 0.2.
                    tempScore += (AICanvasProxy.InfoAttack[i].NumberOfTilesMatchingToAttack / remainingTilesInStack) * (tempAttackedScore / tempOriginScore);

                    // An upgrade is considered only when the AI still has a big follower, the move
                    // places a meeple that is not already one, and the slot accepts a big
                    // follower.
                    if (AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.BigFollower) &&
                        AICanvasProxy.CurrentAction.MeepleData != null && 
                        AICanvasProxy.CurrentAction.MeepleData.MeepleType != EMeepleType.BigFollower && 
                        AICanvasProxy.CurrentAction.MeepleSlot.AcceptMeepleType(EMeepleType.BigFollower))
                    {
                        // The value bar starts at BigMeepleMaxScore and switches to
                        // BigMeepleMinScore when the player whose LocalPlayerID equals
                        // m_PointLeader is among the attacked region's owners.
                        float tempMinBigMeepleScore = AICanvasProxy.BigMeepleMaxScore;

                        var owners = AICanvasProxy.InfoAttack[i].AttackedRegion.GetRegionOwners();
                        if (owners != null)
                        {
                            CarcPlayer player = owners.Find((CarcPlayer x) => x.LocalPlayerID == AICanvasProxy.m_PointLeader);
                            if (player != null)
                            {
                                tempMinBigMeepleScore = AICanvasProxy.BigMeepleMinScore;
                            }
                        }
                        // The upgrade needs the attacked region's value to pass that bar, or to
                        // pass BigMeepleMaxScore while the attack carries at least one ownership
                        // point, and the meeple's slot GUID must equal the attacked region's GUID.
                        if (tempAttackedScore > tempMinBigMeepleScore || (tempAttackedScore > AICanvasProxy.BigMeepleMaxScore && AICanvasProxy.InfoAttack[i].OwnershipPoints >= 1f))
                            if (AICanvasProxy.CurrentAction.MeepleData.MeepleSlot.GUID == AICanvasProxy.InfoAttack[i].AttackedRegion.GUID)
                                AICanvasProxy.CurrentAction.MeepleData.MeepleType = EMeepleType.BigFollower;

                    }
                }
                AICanvasProxy.CurrentAction.IncScore(tempScore * AICanvasProxy.AttackOpponentRegion);
            }
        }

        /// <summary>
        /// Sets the threshold to MeepleThresholdMin and picks aggressiveness from the ratio of
        /// m_CurrentPlayerFieldScore to the AI's current points: 0.5 above m_RatioNowLater, 1
        /// otherwise. With zero or negative points the ratio stays 0. Example: field score 12 over
        /// 20 points gives 0.6; against a ratio limit of 0.5 aggressiveness becomes 0.5.
        /// </summary>
        private void InitailizeThreshold(out float aThreshold, out float aAgressiveness)
        {
            aThreshold = AICanvasProxy.MeepleThresholdMin ;
            aAgressiveness = AICanvasProxy.AggressivenessMin ;

            float ratio = 0;
            if (AICanvasProxy.PlayerPoints[AICanvasProxy.AIPlayer] > 0)
                ratio = AICanvasProxy.m_CurrentPlayerFieldScore / AICanvasProxy.PlayerPoints[AICanvasProxy.AIPlayer];

            if (ratio > AICanvasProxy.m_RatioNowLater)
            {
                aAgressiveness = 0.5f ;
            }
            else
            {
                aAgressiveness = 1f ;
            }
        }

        /// <summary>
        /// Chooses a base threshold and aggressiveness from the followers the AI has left, then
        /// hands them to the overload, which applies end-of-game and meeple-type scaling and stores
        /// the results on the proxy. With 4 or more followers left, the values from
        /// InitailizeThreshold pass through unchanged.
        /// </summary>
        private void SetMeepleThreshold()
        {
            float tempThreshold = AICanvasProxy.MeepleThresholdMin;
            float tempAggressiveness = AICanvasProxy.AggressivenessMin;


            InitailizeThreshold(out tempThreshold, out tempAggressiveness);

            int leftMeples = AICanvasProxy.AIPlayer.FollowerCountLeft;
            // No followers left: both values go to their maximum.
            if (leftMeples == 0)
            {
                tempThreshold = AICanvasProxy.MeepleThresholdMax;
                tempAggressiveness = AICanvasProxy.AggressivenessMax;
            }
            else if (leftMeples == 1)
            {
                // One follower left: minimum threshold if an abbot is still available, middle
                // threshold otherwise, and middle aggressiveness in both cases.
                if (AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.Abbot))
                {
                    tempThreshold = AICanvasProxy.MeepleThresholdMin;
                }
                else
                    tempThreshold = AICanvasProxy.MeepleThresholdMid;

                tempAggressiveness = AICanvasProxy.AggressivenessMid;
            }
            else if (leftMeples == 2 || leftMeples == 3)
            {
                // Two or three left: when the move places a meeple and closes a region the AI owns
                // with at least one of its meeples inside, PlayerCloseOwnRegion is set and the
                // initial values are kept; otherwise the threshold drops to MeepleThresholdLow.
                if (AICanvasProxy.CurrentAction.MeepleData != null)
                {
                    Region tempRegion = null;
                    for (int i = 0; i < AICanvasProxy.ClosedRegionsByAction.Count; i++)
                    {
                        tempRegion = AICanvasProxy.ClosedRegionsByAction[i];
                        if (tempRegion.GetRegionOwners().Contains(AICanvasProxy.AIPlayer))
                        {
                            if (tempRegion.GetNumberMeeplesInRegion(AICanvasProxy.AIPlayer, EMeepleType.None) > 0)
                            {
                                AICanvasProxy.PlayerCloseOwnRegion = true;
                                SetMeepleThreshold( tempThreshold,  tempAggressiveness);
                                return;
                            }
                        }
                    }
                }

                tempThreshold = AICanvasProxy.MeepleThresholdLow;
            }
            SetMeepleThreshold(tempThreshold, tempAggressiveness);
        }
        

        /// <summary>
        /// Scales both values near the end of the game. When the average remaining tiles per player
        /// is nonzero and no more than the followers left, both are multiplied by that average ×
        /// EndOfGameMult; e.g. 4 tiles per player, 5 followers and a factor of 0.5 multiply by 2.
        /// The threshold alone is further scaled by BigFollowerThresholdModifier or
        /// AbbotThresholdModifier when the move places that meeple type.
        /// </summary>
        private void SetMeepleThreshold(float aMeepleThreshold, float aAggressiveness)
        {
            int playerCount = MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;
            float avgTilesPerPlayer = AICanvasProxy.Board.GetNumberOfRemainingTiles(true) / playerCount;
            
            int followerCount = AICanvasProxy.AIPlayer.FollowerCountLeft;

            float temp = 1f;
            if (avgTilesPerPlayer != 0f && avgTilesPerPlayer <= followerCount)
                temp = avgTilesPerPlayer * AICanvasProxy.EndOfGameMult;

            float meepleLimiter = 1f;
            if (AICanvasProxy.CurrentAction.MeepleData != null)
            {
                if (AICanvasProxy.CurrentAction.MeepleData.MeepleType == EMeepleType.BigFollower)
                {
                    meepleLimiter = AICanvasProxy.BigFollowerThresholdModifier;
                }
                else if (AICanvasProxy.CurrentAction.MeepleData.MeepleType == EMeepleType.Abbot)
                {
                    meepleLimiter = AICanvasProxy.AbbotThresholdModifier;
                }
            }

            AICanvasProxy.MeepleThreshold = aMeepleThreshold * temp * meepleLimiter;
            AICanvasProxy.Aggressiveness = aAggressiveness * temp;
        }

        /// <summary>
        /// Reads the integer from the node wired to the Int port; the as cast gives null for any
        /// other node type, and the value is read without a check, so callers need an
        /// AIIntVariableNode connected there.
        /// </summary>
        public int GetIntValue()
        {
            AIIntVariableNode intVariable = IntInput.GetNodeAcrossConnection() as AIIntVariableNode;
            return intVariable.IntValue;
        }

        /// <summary>
        /// Same as GetIntValue for the Float port, which needs an AIFloatVariableNode connected.
        /// </summary>
        public float GetFloatValue()
        {
            AIFloatVariableNode intVariable = FloatInput.GetNodeAcrossConnection() as AIFloatVariableNode;
            return intVariable.FloatValue;
        }

        #region Actions
        /// <summary>
        /// Switches the move's meeple to an abbot when one is available; MeepleData is dereferenced
        /// without a null check, so this type needs a move that places a meeple.
        /// </summary>
        private void AbbeyAdjustmentNode()
        {
            if (AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.Abbot))
            {
                AICanvasProxy.CurrentAction.MeepleData.MeepleType = EMeepleType.Abbot;
            }
            else
            {
                if (AICanvasProxy.CurrentAction.MeepleData.MeepleType == EMeepleType.BigFollower)
                {
                }
            }
        }

        /// <summary>
        /// Decides whether a cathedral move, or a move on a city that holds a cathedral, is worth
        /// playing. It finds the city through the current tile's first castle slot and gathers the
        /// distinct tiles that fit each open edge. If any edge has no fitting tile it returns,
        /// zeroing the score when the AI owns the city. Otherwise it either weighs the chance of
        /// completing the city within the AI's share of tiles, or checks whether the move reduces a
        /// cathedral city's open edges.
        /// </summary>
        private void CathedralAdjustmentNode()
        {
            List<Region> regions = new List<Region>();
            foreach (MeepleSlot meepleSlot in AICanvasProxy.Board.CurrentTileData.m_MeepleSlot)
            {
                if (meepleSlot.MeepleSlotType == EMeepleSlotType.Castle)
                {
                    regions = AICanvasProxy.Board.BoardState.GetRegionByTile(AICanvasProxy.Board.CurrentTileData.m_Key, meepleSlot);
                    break;
                }
            }
            if (regions.Count == 0)
                return;
            // The first region returned for a castle slot is cast directly, so it has to be a
            // CastleRegion.
            CastleRegion castleRegion = (CastleRegion)regions[0];


            List<TileData> possibleTilesForCathedral = new List<TileData>();
            AICanvasProxy.Board.GetTilePositionPossibilities(AICanvasProxy.Board.CurrentTileData);

            foreach (EdgeData ed in castleRegion._OpenEdges)
            {
                List<TileData> possibleTiles = AICanvasProxy.Board.GetPossibleTilesList(ed.FreePosition);
                if (possibleTiles == null || possibleTiles.Count == 0)
                {
                    if (castleRegion.IsOwner(AICanvasProxy.AIPlayer))
                    {
                        AICanvasProxy.CurrentAction.SetScore(0f);
                    }
                    return;
                }
                else
                {
                    possibleTilesForCathedral.AddRange(possibleTiles);
                    // Duplicates are removed after each edge, using TileData's equality, so a tile
                    // fitting several edges is counted once in the shared count.
                    possibleTilesForCathedral = possibleTilesForCathedral.Distinct().ToList();
                }
            }
            int openEdgeCount = castleRegion._OpenEdges.Count;
            int sharedEdgeCount = possibleTilesForCathedral.Count;
            // Tiles left exclude the one being placed; the per-player share uses integer division,
            // e.g. 29 left among 3 players gives 9.
            int tileLeftCount = MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount - 1;
            int tileLeftPerPlayerCount = tileLeftCount / MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;

            // Looks for a cathedral section in the centre cell (row 3, column 3) of the 7×7
            // section grid that DoesRoadContinue also walks.
            if (MonoSingleton<GameManager>.Instance.Game.Board.CurrentTileData.m_TileGrid[3].m_TileLine[3].HasType(ETileSectionType.Cathedral))
            {
                float chanceToCompleteRegion = 0f;

                if ((sharedEdgeCount / (float)openEdgeCount) > INNS_CATH_FORCE_AI_PLAY_VALUE)
                {
                    AICanvasProxy.CurrentAction.IncScore(100f);
                    return;
                }

                // A city that already has a cathedral has its score set to 0 here; the final
                // branch below then either sets 0 again or adds 100.
                if (castleRegion.NumberOfCathedral > 0)
                {
                    AICanvasProxy.CurrentAction.SetScore(0f);
                }

                // For each count i from the open edges up to the AI's share, adds C(shared, open)
                // × C(left − shared, share − i) / C(left, share). Example: 10 left, share 5, 4
                // fitting tiles, 2 open edges: 6×20/252 + 6×15/252 + 6×6/252 + 6×1/252 ≈ 1.0. When
                // the open edges exceed the share, the loop never runs and the chance stays 0.
                for (int i = openEdgeCount; i <= tileLeftPerPlayerCount; i++)
                {
                    double allPossibilities = Combinaison(tileLeftCount, tileLeftPerPlayerCount);
                    double desiredTilesProbability = Combinaison(sharedEdgeCount, openEdgeCount);
                    double otherTilesProbability = Combinaison((tileLeftCount - sharedEdgeCount), (tileLeftPerPlayerCount - i));

                    chanceToCompleteRegion += (float)((desiredTilesProbability * otherTilesProbability) / allPossibilities);
                }
                // Below 0.95 on a city the AI owns zeros the score; every other case, including a
                // city the AI does not own, adds 100.
                if (chanceToCompleteRegion < 0.95f && castleRegion.IsOwner(AICanvasProxy.AIPlayer))
                {
                    AICanvasProxy.CurrentAction.SetScore(0f);
                }
                else
                {
                    AICanvasProxy.CurrentAction.IncScore(100f);
                }
            }
            else
            {
                // Non-cathedral tile: only a city that already has a cathedral is judged, by
                // comparing its open edges here with the region of the same GUID on the game
                // manager's board; fewer edges here adds 100, otherwise the score is zeroed.
                if (castleRegion.NumberOfCathedral > 0)
                {
                    int nbOpenEdges = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetRegion(castleRegion.GUID).NumberOfOpenEdges();
                    if (castleRegion.NumberOfOpenEdges() < nbOpenEdges)
                    {
                        AICanvasProxy.CurrentAction.IncScore(100f);
                    }
                    else
                    {
                        AICanvasProxy.CurrentAction.SetScore(0f);
                    }
                }
            }
        }

        /// <summary>
        /// Binomial coefficient C(n, r) as a double: 1 for r = 0, 0 for negative r or r above n,
        /// else a running product of (n − r + k)/k for k = 1..r, which is a whole number after each
        /// step. Example: C(6,3): 4, then 4×5/2 = 10, then 10×6/3 = 20.
        /// </summary>
        public double Combinaison(int n, int r)
        {
            if (r == 0)
                return 1d;
            if (r < 0 || r > n)
                return 0d;
            double result = 1d;
            for (int k = 1; k <= r; k++)
            {
                result = result * (n - r + k) / k;
            }
            return result;
        }

        /// <summary>
        /// Inn counterpart of the cathedral routine for the road through the current tile's first
        /// road slot. It returns at once when that road has no inn or no open edge. For each open
        /// edge it keeps only fitting tiles whose road does not run on to another side, and returns
        /// once an edge has none left, zeroing the score when the AI owns the road. It then uses
        /// the same completion chance and force-play ratio, with an extra cut-off on the share of
        /// remaining tiles that fit.
        /// </summary>
        private void InnsAdjustmentNode()
        {
            List<Region> regions = new List<Region>();
            foreach (MeepleSlot meepleSlot in AICanvasProxy.Board.CurrentTileData.m_MeepleSlot)
            {
                if (meepleSlot.MeepleSlotType == EMeepleSlotType.Road)
                {
                    regions = AICanvasProxy.Board.BoardState.GetRegionByTile(AICanvasProxy.Board.CurrentTileData.m_Key, meepleSlot);
                    break;
                }
            }
            if (regions.Count == 0)
                return;
            // The first region returned for a road slot is cast directly, so it has to be a
            // RoadRegion.
            RoadRegion roadRegion = (RoadRegion)regions[0];

            if (roadRegion.NumberOnInns == 0 || roadRegion._NumberOpenEdge == 0)
                return;


            List<TileData> possibleTilesForInns = new List<TileData>();
            AICanvasProxy.Board.GetTilePositionPossibilities(AICanvasProxy.Board.CurrentTileData);

            foreach (EdgeData ed in roadRegion._OpenEdges)
            {
                List<TileData> possibleTiles = AICanvasProxy.Board.GetPossibleTilesList(ed.FreePosition);
                if (possibleTiles == null || possibleTiles.Count == 0)
                {
                    if (roadRegion.IsOwner(AICanvasProxy.AIPlayer))
                    {
                        AICanvasProxy.CurrentAction.SetScore(0f);
                    }
                    return;
                }
                // Walks the list backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (int i = possibleTiles.Count - 1; i >= 0; i--)
                {
                    // The start cell is the first road cell found among the side midpoints, in the
                    // order (3,0), (0,3), (6,3), (3,6); a tile with none of them starts from
                    // (0,0), the default Vector2.
                    Vector2 startPos = new Vector2();
                    if (possibleTiles[i].m_TileGrid[0].m_TileLine[3].HasType(ETileSectionType.Road))
                    {
                        startPos.x = 3f;
                        startPos.y = 0f;
                    }
                    else if (possibleTiles[i].m_TileGrid[3].m_TileLine[0].HasType(ETileSectionType.Road))
                    {
                        startPos.x = 0f;
                        startPos.y = 3f;
                    }
                    else if (possibleTiles[i].m_TileGrid[3].m_TileLine[6].HasType(ETileSectionType.Road))
                    {
                        startPos.x = 6f;
                        startPos.y = 3f;
                    }
                    else if (possibleTiles[i].m_TileGrid[6].m_TileLine[3].HasType(ETileSectionType.Road))
                    {
                        startPos.x = 3f;
                        startPos.y = 6f;
                    }

                    List<Vector2> visitedPositions = new List<Vector2>();
                    // A tile whose road walk ends on a side midpoint is dropped, leaving only
                    // tiles where the road stops inside the tile.
                    if (DoesRoadContinue(possibleTiles[i], startPos, visitedPositions))
                    {
                        possibleTiles.RemoveAt(i);
                    }


                    // Checked after every removal, so the method returns as soon as an edge runs
                    // out of candidate tiles.
                    if (possibleTiles == null || possibleTiles.Count == 0)
                    {
                        if (roadRegion.IsOwner(AICanvasProxy.AIPlayer))
                        {
                            AICanvasProxy.CurrentAction.SetScore(0f);
                        }
                        return;
                    }
                }
                possibleTilesForInns.AddRange(possibleTiles);
                possibleTilesForInns = possibleTilesForInns.Distinct().ToList();
            }
            int openEdgeCount = roadRegion._OpenEdges.Count;
            int sharedEdgeCount = possibleTilesForInns.Count;
            int tileLeftCount = MonoSingleton<GameManager>.Instance.Game.Board.TileLeftCount - 1;
            int tileLeftPerPlayerCount = tileLeftCount / MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;

            // TileContainType scans every section, so an inn anywhere on the current tile counts.
            if (TileContainType(MonoSingleton<GameManager>.Instance.Game.Board.CurrentTileData, ETileSectionType.Inn))
            {
                float chanceToCompleteRegion = 0f;

                if ((sharedEdgeCount / (float)openEdgeCount) > INNS_CATH_FORCE_AI_PLAY_VALUE)
                {
                    AICanvasProxy.CurrentAction.IncScore(100f);
                    return;
                }


                // When fewer than 70% of the remaining tiles fit, the score is zeroed and the
                // method stops; e.g. 10 fitting tiles out of 20 left gives 0.5.
                if (tileLeftCount > 0 && ((sharedEdgeCount / (float)tileLeftCount) < 0.7))
                {
                    AICanvasProxy.CurrentAction.SetScore(0f);
                    return;
                }


                for (int i = openEdgeCount; i <= tileLeftPerPlayerCount; i++)
                {
                    double allPossibilities = Combinaison(tileLeftCount, tileLeftPerPlayerCount);
                    double desiredTilesProbability = Combinaison(sharedEdgeCount, openEdgeCount);
                    double otherTilesProbability = Combinaison((tileLeftCount - sharedEdgeCount), (tileLeftPerPlayerCount - i));

                    chanceToCompleteRegion += (float)((desiredTilesProbability * otherTilesProbability) / allPossibilities);
                }
                if (chanceToCompleteRegion < 0.95f && roadRegion.IsOwner(AICanvasProxy.AIPlayer))
                {
                    AICanvasProxy.CurrentAction.SetScore(0f);
                }
                else
                {
                    AICanvasProxy.CurrentAction.IncScore(100f);
                }
            }
            else
            {
                if (roadRegion.NumberOnInns > 0)
                {
                    // A road with an inn, played with a non-inn tile, adds 100 when it has no open
                    // edges, or when the AI owns it and more than two fitting tiles exist per open
                    // edge; otherwise the score is zeroed.
                    if (openEdgeCount == 0 || ((sharedEdgeCount / (float)openEdgeCount) > 2f && roadRegion.IsOwner(AICanvasProxy.AIPlayer)))
                    {
                        AICanvasProxy.CurrentAction.IncScore(100f);
                    }
                    else
                    {
                        AICanvasProxy.CurrentAction.SetScore(0f);
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any section in any row of the grid has the given type; an empty grid
        /// gives false.
        /// </summary>
        private bool TileContainType(TileData tileData, ETileSectionType type)
        {
            foreach (TileLine tileLine in tileData.m_TileGrid)
            {
                foreach (TileSection tileSection in tileLine.m_TileLine)
                {
                    if (tileSection.HasType(type))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the road from a cell, always stepping to the first unvisited road neighbour in
        /// the order x+1, x−1, y+1, y−1, and returns true when the walk stops on one of the four
        /// side midpoints. Example: a straight road from (3,0) through (3,1)…(3,6) stops on a
        /// midpoint and gives true; a road from (3,0) that ends at the centre (3,3) gives false. A
        /// start already in the visited list gives false.
        /// </summary>
        private bool DoesRoadContinue(TileData tileData, Vector2 position, List<Vector2> checkedPositions)
        {
            // Works on a copy, so the list passed in by the caller is left unchanged.
            List<Vector2> _checkedPositions = new List<Vector2>(checkedPositions);

            if (_checkedPositions.Contains(position))
            {
                return false;
            }
            _checkedPositions.Add(position);

            bool result = false;
            // Bounds are tested before indexing, and && short-circuits, so the walk never reads
            // outside the 0–6 range.
            if (!_checkedPositions.Contains(new Vector2(position.x + 1f, position.y)) && position.x + 1f <= 6f && tileData.m_TileGrid[(int)position.y].m_TileLine[(int)position.x + 1].HasType(ETileSectionType.Road))
            {
                result = true;
                return DoesRoadContinue(tileData, new Vector2(position.x + 1f, position.y), _checkedPositions);
            }
            if (!_checkedPositions.Contains(new Vector2(position.x - 1f, position.y)) && position.x - 1f >= 0f && tileData.m_TileGrid[(int)position.y].m_TileLine[(int)position.x - 1].HasType(ETileSectionType.Road))
            {
                result = true;
                return DoesRoadContinue(tileData, new Vector2(position.x - 1f, position.y), _checkedPositions);
            }
            if (!_checkedPositions.Contains(new Vector2(position.x, position.y + 1f)) && position.y + 1f <= 6f && tileData.m_TileGrid[(int)position.y + 1].m_TileLine[(int)position.x].HasType(ETileSectionType.Road))
            {
                result = true;
                return DoesRoadContinue(tileData, new Vector2(position.x, position.y + 1f), _checkedPositions);
            }
            if (!_checkedPositions.Contains(new Vector2(position.x, position.y - 1f)) && position.y - 1f >= 0f && tileData.m_TileGrid[(int)position.y - 1].m_TileLine[(int)position.x].HasType(ETileSectionType.Road))
            {
                result = true;
                return DoesRoadContinue(tileData, new Vector2(position.x, position.y - 1f), _checkedPositions);
            }

            // Reached only when no unvisited road neighbour remains, so this tests where the walk
            // ended.
            if (position == new Vector2(0f, 3f) || position == new Vector2(3f, 0f) || position == new Vector2(6f, 3f) || position == new Vector2(3f, 6f))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Takes the first newly created garden region the AI owns (matched by LocalPlayerID) and
        /// adds 9 minus the tiles still needed to close it, e.g. 3 needed adds 6. It then switches
        /// the move's meeple to an abbot when one is available, dereferencing MeepleData without a
        /// null check.
        /// </summary>
        private void GardenAdjustmentNode()
        {
            Region newRegion = AICanvasProxy.NewlyCreatedRegion.FirstOrDefault((Region r) => r.GetRegionOwners().Exists((CarcPlayer ow) => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID) && r is GardenRegion);
            if (newRegion == null)
            {
                return;
            }

            GardenRegion gardenRegion = (GardenRegion)newRegion;

            float result = 9f - gardenRegion.NumberTilesNeededToClose();
            AICanvasProxy.CurrentAction.IncScore(result);

            if (AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.Abbot))
            {
                AICanvasProxy.CurrentAction.MeepleData.MeepleType = EMeepleType.Abbot;
            }
        }

        /// <summary>
        /// Scores a move that starts a one-tile city or road owned by the AI by how many free
        /// positions next to the AI's other cities and roads would let the same tile join them. For
        /// each such region and each free position next to its tiles, it copies the board, tries
        /// the move's tile there in every allowed rotation, and counts the position once if the
        /// region grows. The number of counted positions is added to the score.
        /// </summary>
        private void CreateNewOneTileRegionPoints()
        {
            Region newlyCreatedRegion = AICanvasProxy.NewlyCreatedRegion.FirstOrDefault((Region r) => r.GetRegionOwners().Exists((CarcPlayer ow) => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID) && (r is CastleRegion || r is RoadRegion) && r._TileRegionData.Count == 1);
            if (newlyCreatedRegion == null)
            {
                return;
            }

            List<Region> regionToMerge = AICanvasProxy.Board.BoardState.GetRegionsOwnedByPlayer(AICanvasProxy.AIPlayer, true).Where((Region r) => (r is RoadRegion || r is CastleRegion) && r.GUID != newlyCreatedRegion.GUID).ToList<Region>();
            if (regionToMerge.Count == 0)
            {
                return;
            }

            Board tempBoard = null;
            List<BoardPosition> mergedPositions = new List<BoardPosition>();
            List<BoardPosition> testedRegionBP = new List<BoardPosition>();
            Board originalBoardGraph = MonoSingleton<GameManager>.Instance.Game.Board;

            for (int i = 0; i < regionToMerge.Count; i++)
            {
                // Tried positions reset per region, so a position can be tried once for each
                // region but only once within a region.
                testedRegionBP.Clear();
                for (int iTileData = 0; iTileData < regionToMerge[i]._TileRegionData.Count; iTileData++)
                {
                    List<BoardPosition> posToTry = Board.GetAllAdjacentFreePositions(originalBoardGraph, originalBoardGraph.GetTileDataByID(regionToMerge[i]._TileRegionData[iTileData].m_TileDataKey).Position);

                    for (int iPos = 0; iPos < posToTry.Count; iPos++)
                    {
                        if (testedRegionBP.Exists((BoardPosition bp) => bp == posToTry[iPos]))
                        {
                            //Region already tried
                            continue;
                        }

                        // A new board copy for every position tried, so placements made for one
                        // position do not carry into the next.
                        tempBoard = MonoSingleton<GameManager>.Instance.Game.GetBoardGraphCopy();
                        // These consistency checks run only when debug logging is on.
                        if (ApplicationManager.useDebugLog)
                        {
                            if (!tempBoard.IsDeepCopy)
                            {
                                Debug.LogError("AIActionNode::CreateNewOneTileRegionPoints create board copy but is not a copy");
                            }
                            else if (!tempBoard.BoardState.IsCopy)
                            {
                                Debug.LogError("AICanvas:: EvaluateAIGraph AI works with real BoardState");
                            }
                        }

                        // Position and Rotation are set on the result of CreateCopy rather than on
                        // the tile data read from the board.
                        TileData testedTile = tempBoard.GetTileDataByID(AICanvasProxy.CurrentAction.TileKey);

                        if (testedTile != null)
                        {
                            testedTile = testedTile.CreateCopy();
                        }

                        if (ApplicationManager.useDebugLog)
                        {
                            if (!testedTile.IsCopy)
                            {
                                Debug.LogError("AIActionNode::CreateNewOneTileRegionPoints create TileData copy but is not a copy");
                            }
                        }

                        testedTile.Position = posToTry[iPos];

                        // Rotations come from the connection computed against the proxy's board,
                        // while the placements happen on tempBoard.
                        TileConnection tileConnection = Board.GetTileConnection(posToTry[iPos], testedTile, AICanvasProxy.Board);
                        foreach (ETileEdge rotation in tileConnection.m_Rotation)
                        {
                            testedTile.Rotation = rotation;
                            Debug.LogError("++++++++++++++++++++++++++++++++++");
                            Tile.PlaceTile(testedTile, tempBoard);

                            MergeableRegion region = tempBoard.BoardState.GetRegion(regionToMerge[i].GUID) as MergeableRegion;

                            // Growth is judged by the tile count of the region with the same GUID
                            // on the copy versus the original; the first rotation that grows it
                            // records the position and skips the remaining rotations.
                            if (region._TileRegionData.Count > regionToMerge[i]._TileRegionData.Count)
                            {
                                mergedPositions.Add(posToTry[iPos]);
                                Tile.RemoveTile(testedTile, tempBoard);
                                break;
                            }

                            Tile.RemoveTile(testedTile, tempBoard);
                        }
                        testedRegionBP.Add(posToTry[iPos]);
                    }
                }
            }

            // The count is added as the score change, e.g. two joinable positions add 2.
            AICanvasProxy.CurrentAction.IncScore(mergedPositions.Count);
        }

        private void PreventMeeplePlay()
        {

        }

        /// <summary>
        /// Equals x / sqrt(x² + 1), which rises toward 1 for large positive x and toward −1 for
        /// large negative x; e.g. x = 1 gives about 0.707.
        /// </summary>
        private float HorizontalAsymptoteFunction(float xValue)
        {
            return (2f * xValue / Mathf.Sqrt(Mathf.Pow(xValue, 2f) + 1f)) / 2f;
        }

        /// <summary>
        /// Adds the AI's point change from this move, truncated toward zero by the int cast; e.g.
        /// 4.7 adds 4 and −2.5 adds −2.
        /// </summary>
        private void GiveBasicPointsWonOrLost()
        {
            float scoreDiff = AICanvasProxy.PlayerPoints[AICanvasProxy.AIPlayer] - AICanvasProxy.PlayerPointsBeforeAction[AICanvasProxy.AIPlayer];
         
            AICanvasProxy.CurrentAction.IncScore((int)scoreDiff);
        }

        /// <summary>
        /// Scales the score down by how much opponents gained relative to the AI. When the AI
        /// gained, each opponent's gain over the AI's gain is a ratio, and the largest is kept. If
        /// the AI gained nothing and some opponent gained, the ratio is 1 and the loop stops. The
        /// score is multiplied by 1 minus that ratio, clamped to 0.1..1. Example: AI +10, best
        /// opponent +4 gives 0.6; opponent +15 gives −0.5, clamped to 0.1.
        /// </summary>
        private void PointsToOpponentsNode()
        {
            float myDifference = AICanvasProxy.PlayerPoints[AICanvasProxy.AIPlayer] - AICanvasProxy.PlayerPointsBeforeAction[AICanvasProxy.AIPlayer];

            float biggestDiff = 0f;

            foreach (NordadexPlayer player in AICanvasProxy.PlayerPoints.Keys)
            {
                //bypass current player
                if (player.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                {
                    continue;
                }

                float playerDifference = AICanvasProxy.PlayerPoints[player] - AICanvasProxy.PlayerPointsBeforeAction[player];
                float tempDiff = 0f;
                if (myDifference > 0f)
                {
                    tempDiff = playerDifference / myDifference;
                }
                else if (playerDifference > 0f)
                {
                    biggestDiff = 1f;
                    break;
                }

                if (tempDiff > biggestDiff)
                {
                    biggestDiff = tempDiff;
                }
            }

            float multiplier = 1f - biggestDiff;

            multiplier = Mathf.Clamp(multiplier, 0.1f, 1f);

            AICanvasProxy.CurrentAction.MulScore(multiplier);
        }

        private void ReduceOpponentFromIncRegionScore()
        {
        }

        /// <summary>
        /// Finds the smallest distance from the move to any tile of a non-field region the AI owns,
        /// ignoring distance 0 and starting from CloseFeatureDistance truncated to int. It then
        /// adds (CloseFeatureDistance − that distance) × Closeness. Example: CloseFeatureDistance
        /// 5, nearest owned tile at 2, Closeness 0.5 adds 1.5; with nothing closer than 5 it adds
        /// 0.
        /// </summary>
        private void CloseToOwnedRegion()
        {         
            float dist = AICanvasProxy.CloseFeatureDistance;
            int minDist = (int)dist;

            foreach (Region region in AICanvasProxy.RegionsOwnedByPlayer)
            {
                //exclude field from closing region ownership points
                if (region is FieldRegion)
                {
                    continue;
                }
                int tempDist;

                foreach (TileRegionData tileRegionData in region._TileRegionData)
                {
                    tempDist = TileData.Distance(AICanvasProxy.CurrentAction.Position, AICanvasProxy.Board.GetTileDataByID(tileRegionData.m_TileDataKey).Position);
                    if (tempDist < 1)
                    {
                        continue;
                    }

                    if (tempDist < minDist)
                    {
                        minDist = tempDist;
                    }
                }
            }

            float evalDist = (AICanvasProxy.CloseFeatureDistance - minDist) * AICanvasProxy.Closeness;

            AICanvasProxy.CurrentAction.IncScore(evalDist);
        }

        /// <summary>
        /// Gathers the regions owned by every other player and skips fields, closed regions and any
        /// the AI also owns. It takes the smallest distance from the move to their tiles, capped at
        /// CloseFeatureDistance truncated, and adds that distance × Closeness, so here a larger
        /// distance adds more. Example: nearest opponent tile at 2 with Closeness 0.5 adds 1.
        /// </summary>
        public void CloseToOpponentRegion()
        {
            List<Region> enemyRegions = new List<Region>();

            foreach (NordadexPlayer player in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex.Values)
            {
                //bypass current player
                if (player.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                {
                    continue;
                }

                // The cast requires every player in PlayersBySlotIndex to be a CarcPlayer.
                enemyRegions.AddRange(AICanvasProxy.Board.BoardState.GetRegionsOwnedByPlayer((CarcPlayer)player, true));
            }

            float dist = AICanvasProxy.CloseFeatureDistance;
            int minDist = (int)dist;
            foreach (Region region in enemyRegions)
            {
                //exclude field from closing region ownership points
                if (region is FieldRegion)
                {
                    continue;
                }
                //exclude closed region
                if (region.IsRegionClosed())
                {
                    continue;
                }
                //exclude own region
                if (region.GetRegionOwners().Exists((CarcPlayer own) => { return own.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID; }))
                {
                    continue;
                }
                
                foreach (TileRegionData tileRegionData in region._TileRegionData)
                {
                    int centerEnemyDist = TileData.Distance(AICanvasProxy.CurrentAction.Position, AICanvasProxy.Board.GetTileDataByID(tileRegionData.m_TileDataKey).Position);
                    if (centerEnemyDist < minDist)
                    {
                        minDist = centerEnemyDist;
                    }
                }                
            }

            float evalDist = (minDist) * AICanvasProxy.Closeness;

            AICanvasProxy.CurrentAction.IncScore(evalDist);
        }

        /// <summary>
        /// Sums the minimum additional points of regions closed by this move that the AI shares
        /// with at least one other owner, adds the number of meeples the AI has out (initial minus
        /// left), and adds that total × CloseShared × Aggressiveness. The meeple count is added
        /// even when no shared region closes; e.g. one shared region worth 6 and 2 meeples out
        /// gives 8.
        /// </summary>
        void CloseSharedRegion()
        {
            float tempScore = AICanvasProxy.ClosedRegionsByAction.Where((Region r) =>
            {
                List<CarcPlayer> owners = r.GetRegionOwners();
                return owners.Contains(AICanvasProxy.AIPlayer) && owners.Count > 1;
            }).Sum((Region r) => r.EvaluateMinimumAdditionalPoints()) + ((AICanvasProxy.AIPlayer.InitialMeepleCount - AICanvasProxy.AIPlayer.MeepleCountLeft));

            AICanvasProxy.CurrentAction.IncScore(tempScore * AICanvasProxy.CloseShared * AICanvasProxy.Aggressiveness);
        }
        /// <summary>
        /// Sums only opponents' point drops across this move; gains are ignored, e.g. an opponent
        /// going from 20 to 15 adds 5.
        /// </summary>
        private float GetOpponentLostScoreSum()
        {
            float result = 0f;
            foreach (var keyValue in AICanvasProxy.PlayerPointsBeforeAction)
            {
                if (keyValue.Key == AICanvasProxy.AIPlayer)
                {
                    continue; // not an opponent
                }

                if (keyValue.Value > AICanvasProxy.PlayerPoints[keyValue.Key])
                {
                    result += keyValue.Value - AICanvasProxy.PlayerPoints[keyValue.Key];
                }
            }

            return result;
        }

        /// <summary>
        /// Multiplies the score by the sum of per-type weights of the regions newly owned by the
        /// AI; types not listed add nothing, and with no newly owned regions the multiplier is 0,
        /// which zeros the score. Example: one castle and one road give ScoreForCastle +
        /// ScoreForOtherRegions.
        /// </summary>
        private void AdjustScoreForRegion()
        {
            float multi = 0;
            for (int i = 0; i < AICanvasProxy.NewlyOwnedRegions.Count; i++)
            {
                switch (AICanvasProxy.NewlyOwnedRegions[i].RegionType)
                {
                    case ERegion.Castle:
                        multi += AICanvasProxy.ScoreForCastle;
                        break;
                    case ERegion.Road:
                    case ERegion.Abbey:
                    case ERegion.Garden:
                        multi += AICanvasProxy.ScoreForOtherRegions;
                        break;
                    case ERegion.Field:
                        multi += AICanvasProxy.ScoreForField;
                        break;
                }
            }

            AICanvasProxy.CurrentAction.MulScore(multi);
        }

        /// <summary>
        /// Adds the value of regions that this move newly gives to the AI, scaled by the integer m
        /// from the Int port. Fields count minimum points × m plus, for each unclosed castle the
        /// field holds, its closing chance × CLOSE_CASTLE_IN_FIELD_PTS. Mergeable regions count
        /// minimum points × NewFeatureMultiplicator × m, and any other region counts its score ×
        /// closing chance × m. A total below MeepleThreshold is zeroed when a meeple is placed.
        /// </summary>
        private void TakeRegionOwnershipPointsGain()
        {
            float opponentLostScoreSum = GetOpponentLostScoreSum();

            float ownershipPoints = 0f;

            // GetIntValue needs an AIIntVariableNode wired to the Int port, so this type cannot
            // run without one.
            int m = GetIntValue();
            for (int i = 0; i < AICanvasProxy.NewlyOwnedRegions.Count; i++)
            {
                float minimumPoints = AICanvas.GetMinimumPoints(AICanvasProxy, AICanvasProxy.NewlyOwnedRegions[i], AICanvasProxy.AIAgent.AILevel);

                if (AICanvasProxy.NewlyOwnedRegions[i] is FieldRegion)
                {
                    //add bonus for field closing per claimed castle in field
                    FieldRegion field = AICanvasProxy.NewlyOwnedRegions[i] as FieldRegion;
                    float castleChance = 0f;
                    for (int j = 0; j < field._CastleRegionsOwnedByField.Count; j++)
                    {
                        if (!field._CastleRegionsOwnedByField[j].IsRegionClosed())
                            castleChance += AICanvas.GetChanceToCloseRegion(field._CastleRegionsOwnedByField[j], AICanvasProxy, AICanvasProxy.AIAgent.AILevel);
                    }
                    // Example: two unclosed castles with chances 0.5 and 0.25 give 0.75 ×
                    // CLOSE_CASTLE_IN_FIELD_PTS.
                    float fieldPoints = castleChance * FieldRegion.CLOSE_CASTLE_IN_FIELD_PTS;
                    ownershipPoints += minimumPoints * m + fieldPoints;

                    // With aggressiveness at most 1, the whole running total accumulated so far is
                    // scaled; e.g. 10 from earlier regions plus 6 from this field, with
                    // aggressiveness 0.5, gives 8.
                    if(AICanvasProxy.Aggressiveness <= 1f)
                    {
                        ownershipPoints *= AICanvasProxy.Aggressiveness;
                    }
                }
                else
                {
                    if (AICanvasProxy.NewlyOwnedRegions[i] is MergeableRegion)
                    {
                        minimumPoints *= AICanvasProxy.NewFeatureMultiplicator;
                    }
                    else
                    {
                        minimumPoints = AICanvasProxy.NewlyOwnedRegions[i].GetRegionScore(false) * AICanvas.GetChanceToCloseRegion(AICanvasProxy.NewlyOwnedRegions[i], AICanvasProxy, AICanvasProxy.AIAgent.AILevel);
                    }

                    ownershipPoints += minimumPoints * m;
                }

                // Big follower upgrade for a mergeable region whose score exceeds
                // BigMeepleMaxScore, under the same availability, meeple and slot checks as the
                // attack routine; skipped when the current tile's name equals the given tile name.
                if (AICanvasProxy.Board.CurrentTileData.m_Name != "p_tile_innscath_09" && AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.BigFollower) && AICanvasProxy.CurrentAction.MeepleData != null && AICanvasProxy.CurrentAction.MeepleSlot.AcceptMeepleType(EMeepleType.BigFollower) && AICanvasProxy.NewlyOwnedRegions[i] is MergeableRegion)
                {
                    if (AICanvasProxy.NewlyOwnedRegions[i].GetRegionScore(false) > AICanvasProxy.BigMeepleMaxScore)
                    {
                        if (AICanvasProxy.CurrentAction.MeepleData.MeepleSlot.GUID == AICanvasProxy.NewlyOwnedRegions[i].GUID)
                            AICanvasProxy.CurrentAction.MeepleData.MeepleType = EMeepleType.BigFollower;
                    }
                }
            }        

            // Put threshold to 0 if meeple threshold is not met
            if (AICanvasProxy.CurrentAction.MeepleData != null && ownershipPoints < AICanvasProxy.MeepleThreshold)
            {
                ownershipPoints = 0;
            }
            AICanvasProxy.CurrentAction.IncScore(ownershipPoints);
        }

        private void MultiplyScoreByAggressiveness()
        {
            AICanvasProxy.CurrentAction.SetScore(AICanvasProxy.CurrentAction.GetScore() * AICanvasProxy.Aggressiveness);
        }

        /// <summary>
        /// Example with CityInOwnField 4: closing with aggressiveness 0.5 adds 2; creating adds 4
        /// unless a meeple is placed and 4 is below MeepleThreshold, in which case it adds 0.
        /// </summary>
        private void IncreaseScore(bool isClosing)
        {
            float point = AICanvasProxy.CityInOwnField;
            if (isClosing)
            {
                    point *= AICanvasProxy.Aggressiveness;
            }
            else
            {
                // Put threshold to 0 if meeple threshold is not met
                if (AICanvasProxy.CurrentAction.MeepleData != null && point < AICanvasProxy.MeepleThreshold)
                    point = 0;
            }

            AICanvasProxy.CurrentAction.IncScore(point);
        }

        /// <summary>
        /// Adds the minimum points of ClosingRegionEdge × EndOneSide × the share of its edges still
        /// open. Only mergeable regions score, and one with zero total edges returns before the
        /// division. Example: 8 points, EndOneSide 0.5 and 2 of 4 edges open give 2; a result below
        /// MeepleThreshold is zeroed when a meeple is placed.
        /// </summary>
        private void IncreaseScoreCloseRegionEdge()
        {
            float ownershipPoints = AICanvas.GetMinimumPoints(AICanvasProxy, AICanvasProxy.ClosingRegionEdge, AICanvasProxy.AIAgent.AILevel);

            ownershipPoints *= AICanvasProxy.EndOneSide;
            float multiplier = 1f;
            if (AICanvasProxy.ClosingRegionEdge is MergeableRegion)
            {
                MergeableRegion mergeableRegionToClose = AICanvasProxy.ClosingRegionEdge as MergeableRegion;
                if (mergeableRegionToClose._TotalNumberEdge == 0)
                    return;

                multiplier *= mergeableRegionToClose._NumberOpenEdge / (float)mergeableRegionToClose._TotalNumberEdge;           

                ownershipPoints *= multiplier;

                // Put threshold to 0 if meeple threshold is not met
                if (AICanvasProxy.CurrentAction.MeepleData != null && ownershipPoints < AICanvasProxy.MeepleThreshold)
                {
                    ownershipPoints = 0;
                }

                AICanvasProxy.CurrentAction.IncScore(ownershipPoints);
            }            
        }

        private void GivePointToGainEmptyToFeature()
        {

        }

        /// <summary>
        /// Finds the region that the AI shares with others after this move but did not share
        /// before, by comparing the shared regions in RegionsOwnedByPlayer with the shared root
        /// regions on the game board's state by GUID. It then adds that region's minimum points ×
        /// JoinAndSplitFeature. First throws InvalidOperationException when no such region exists,
        /// so this type needs a move that creates a new shared region.
        /// </summary>
        private void SplitRegionOwnershipGained()
        {
            List<Region> mergedRegions = AICanvasProxy.RegionsOwnedByPlayer.Where((Region r) => r.GetRegionOwners().Count > 1).ToList();
            List<Region> currentSplitRegions = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AICanvasProxy.AIPlayer].Where((Region r) => r.GetRegionOwners().Count > 1).ToList();
            Region regionToSplit = mergedRegions.First((Region r) => !currentSplitRegions.Exists((Region reg) => reg.GUID == r.GUID));
            float splittedPoints = AICanvas.GetMinimumPoints(AICanvasProxy, regionToSplit, AICanvasProxy.AIAgent.AILevel);

            float ownershipPoints = splittedPoints * AICanvasProxy.JoinAndSplitFeature;

            AICanvasProxy.CurrentAction.IncScore(ownershipPoints);
        }

        /// <summary>
        /// Sums the minimum additional points of regions closed by this move that the AI owns and
        /// adds the sum × Aggressiveness × CloseOwnFeature; e.g. 5 + 3 with both factors 1 adds 8.
        /// </summary>
        private void IncrementScorePerClosedOwnedFeatures()
        {
            float ownershipPoints = 0f;
            for (int i = 0; i < AICanvasProxy.ClosedRegionsByAction.Count; i++)
            {
                if (AICanvasProxy.ClosedRegionsByAction[i].GetRegionOwners().Contains(AICanvasProxy.AIPlayer))
                {
                    float minimumPoints = AICanvasProxy.ClosedRegionsByAction[i].EvaluateMinimumAdditionalPoints();
                    ownershipPoints += minimumPoints;
                }
            }
            AICanvasProxy.CurrentAction.IncScore(ownershipPoints * AICanvasProxy.Aggressiveness * AICanvasProxy.CloseOwnFeature);
        }

        /// <summary>
        /// Penalises moves that leave regions no tile can complete and moves that cut the AI's own
        /// options. The score is multiplied by DeadTileMalus raised to the number of regions
        /// blocked by dead tiles, capped at the AI's share of remaining tiles; e.g. 2 blocked with
        /// a malus of 0.8 gives 0.64. The fractional losses on the AI's own blocked regions are
        /// then summed, and the score is multiplied by 1 minus that sum, floored at 0.
        /// </summary>
        private void DeadTileToSelfAdjustmentNode()
        {
            float remainingTilesInStack = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length - MonoSingleton<GameManager>.Instance.Game.Board.m_CurTileIndex;

            //Adjust for number of players in the game
            remainingTilesInStack /= MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;


            //Adjust tile score depending on the number of dead tile due to the action            
            float numOfDeadTilesCap = AICanvasProxy.NumRegionBlockedByDeadTiles;

            // Cap example: 20 tiles left among 4 players gives 5, so 7 dead-tile regions count as
            // 5.
            if (numOfDeadTilesCap >= remainingTilesInStack)
            {
                numOfDeadTilesCap = remainingTilesInStack;
            }

            if (AICanvasProxy.NumRegionBlockedByDeadTiles > 0)
            {
                AICanvasProxy.CurrentAction.MulScore(Mathf.Pow(AICanvasProxy.DeadTileMalus, numOfDeadTilesCap));
            }
           
            if (AICanvasProxy.InfoMyselfBlock.Count > 0)
            {
                float tempScore = 0f;
                for (int i = 0; i < AICanvasProxy.InfoMyselfBlock.Count; i++)
                {
                    // Example: losing 3 of 10 possibilities and 1 of 4 gives 0.3 + 0.25 = 0.55, so
                    // the score is multiplied by 0.45.
                    tempScore += (AICanvasProxy.InfoMyselfBlock[i].NumberOfPossibilitiesBefore - AICanvasProxy.InfoMyselfBlock[i].NumberOfPossibilitiesAfter) / (float)AICanvasProxy.InfoMyselfBlock[i].NumberOfPossibilitiesBefore;
                }
                tempScore = Mathf.Max(0, 1 - tempScore);

                AICanvasProxy.CurrentAction.MulScore(tempScore);
            }             
        }

        /// <summary>
        /// For each region this move extends that the AI owns, it adds the score the move gained
        /// plus the region's minimum potential points. Fields, regions not found among the AI's
        /// root regions on the game board by GUID, and regions AICanvas.IsBlocked reports are
        /// skipped. The total rises by 10% when no meeple is placed and is scaled by
        /// AddToOwnFeature. Example: a region going from 6 to 9 with potential 4 adds 7, or 7.7
        /// with no meeple.
        /// </summary>
        private void IncrementScoreForAddedTileToRegion()
        {
            float scoreToGain = 0f;


            List<Region> playerOwnedRootRegions = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AICanvasProxy.AIPlayer];

            foreach (var keyValue in AICanvasProxy.BuffedRegionsByAction)
            {               
                List<CarcPlayer> owners = keyValue.Key.GetRegionOwners();
                if (owners.Contains(AICanvasProxy.AIPlayer))
                {
                    if (keyValue.Key.RegionType == ERegion.Field)
                    {
                        continue; //no bonus is calculated for fields
                    }
                    Region regionBeforeAction = playerOwnedRootRegions.FirstOrDefault((Region r) => r.GUID == keyValue.Key.GUID);
                    if (regionBeforeAction == null)
                    {
                        continue;
                    }
                    if (AICanvas.IsBlocked(AICanvasProxy, regionBeforeAction))
                    {
                        continue;
                    }
                    
                    float tempScore = keyValue.Key.GetRegionScore(false) - regionBeforeAction.GetRegionScore(false);
                    
                    float minimumPointsPotential = AICanvas.GetMinimumPoints(AICanvasProxy, keyValue.Key, AICanvasProxy.AIAgent.AILevel);
                    
                    scoreToGain += tempScore + minimumPointsPotential;                    
                }
            }

            if(AICanvasProxy.CurrentAction.MeepleData == null)
            {
                scoreToGain *= 1.1f;
            }

            scoreToGain *= AICanvasProxy.AddToOwnFeature;

            // Put threshold to 0 if meeple threshold is not met
            if (AICanvasProxy.CurrentAction.MeepleData != null && scoreToGain < AICanvasProxy.MeepleThreshold)
            {
                scoreToGain = 0;
            }
             
            AICanvasProxy.CurrentAction.IncScore(scoreToGain);
        }

        /// <summary>
        /// True for a castle region whose attributes include CathedralMask or a road region whose
        /// attributes include InnMask; Enum.HasFlag is true only when every bit of the mask is set.
        /// </summary>
        private bool MustByPass(Region aRegion)
        {
            if (aRegion is CastleRegion)
            {
                CastleRegion temp = (CastleRegion)aRegion;
                if (temp.RegionAttributes.HasFlag(CastleRegion.EAttributes.CathedralMask))
                {
                    return true;
                }
            }
            if (aRegion is RoadRegion)
            {
                RoadRegion temp = (RoadRegion)aRegion;
                if(temp.RegionAttributes.HasFlag( RoadRegion.EAttributes.InnMask))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the score to the integer from the Int port, which needs an AIIntVariableNode
        /// connected.
        /// </summary>
        private void SetScore()
        {
            AICanvasProxy.CurrentAction.SetScore(GetIntValue());
        }
        #endregion
    }
}
