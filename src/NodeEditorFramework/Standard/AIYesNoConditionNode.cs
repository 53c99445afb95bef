/*
 * An AI graph node that branches on a yes/no test of the action being weighed. In the editor,
 * NodeGUI draws the node and a popup for picking which test NodeType runs. At run time
 * EvaluateForNextNode runs the matching private check against AICanvasProxy state for the current
 * action, logs the outcome on that action, and returns the node linked to the True or False
 * output. Several checks compare the proxy's board with the game manager's board for regions with
 * the same GUID. Some write their findings back to the proxy (PointReduction, ClosingRegionEdge,
 * InfoAttack, InfoOpponentBlock, InfoMyselfBlock, NumRegionBlockedByDeadTiles), and later checks
 * such as CausedDeadTileToSelf read them, so node order in a graph can change results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Eppy;

namespace NodeEditorFramework.Standard
{
    [Node(false, "AI/Condition/Yes-No Node")]
    [System.Serializable]
    public class AIYesNoConditionNode : AIConditionNode
    {
        /// <summary>
        /// Chooses the branch in IsConditionSatisfied and is the key written to the action log.
        /// Unity stores it by its integer value.
        /// </summary>
        public AIYesNoConditionType NodeType;

        /// <summary>
        /// Kept serialized so the popup's open or closed state persists with the node. NodeGUI uses
        /// it on every draw, so Create must assign it.
        /// </summary>
        [SerializeField]
        private NodeEditorPopup m_NodeEditorPopup_NodeType = null;

        /// <summary>
        /// One 2x2 hover texture shared by every node of this type. NodeGUI creates it on first
        /// use.
        /// </summary>
        private static Texture2D s_HoverBackground = null;

        /// <summary>
        /// The numbers in the comments are the stored values. Saved graphs keep NodeType as these
        /// integers, so inserting or reordering members would change which test an existing node
        /// runs. Adding new members at the end is safe.
        /// </summary>
        public enum AIYesNoConditionType
        {
            TestAlwaysTrue,                      // 0
            TestAlwaysFalse,                     // 1
            CanPlayerCloseOwnedRegion,           // 2
            CanPlayerIncreaseOwnedRegion,        // 3
            CanTakeOwnershipOfRegion,            // 4
            IsAnOpponentLosingPoints,            // 5
            IsScoreGreaterThanMeepleThreshold,   // 6
            CanTakeSplitOwnershipOfRegion,       // 7
            CanCreateCityInOwnedField,           // 8
            CanCloseCityInOwnedField,            // 9
            CanCloseRegionEdge,                  // 10
            CanCloseSharedOwnedRegion,           // 11
            CanCloseOpponentFeature,             // 12
            WillGetMeepleBack,                   // 13
            CanReduceOpponentFromIncRegion,      // 14
            IsCloseToOtherOwnedFeature,          // 15
            IsCloseToOtherOpponentFeature,       // 16
            IsNewlyOwnedRegionAField,            // 17
            HasCreatedNewOneTileRegion,          // 18
            HasCreatedNewAbbey,                  // 19
            HasCreatedNewGarden,                 // 20
            CausedDeadTileToSelf,                // 21
            IsNeighboringEmptyTileToFeature,     // 22
            IncreasedDeadRegion,                 // 23
            CanAttackOpponentFeature,            // 24
            CanBlockOpponentFeature,             // 25
            CanIncreaseScoreWithOtherTile        // 26
        };

        /// <summary>
        /// The accessors below depend on the port order in Create: input 0 is Entry, outputs 0, 1
        /// and 2 are True, False and Level Too Low.
        /// </summary>
        public NodeInput Input
        {
            get { return Inputs[0]; }
        }

        public NodeOutput TrueOutput
        {
            get { return Outputs[0]; }
        }

        public NodeOutput FalseOutput
        {
            get { return Outputs[1]; }
        }

        /// <summary>
        /// Returns the bottom "Level Too Low" output. The base class decides when to follow it.
        /// </summary>
        public override NodeOutput NotMeetRequiredLevelOutput()
        {
            return Outputs[2];
        }

        public override Node Create(Vector2 pos)
        {
            AIYesNoConditionNode node = new AIYesNoConditionNode();

            // The height of 125 is only a starting size. The first NodeGUI call resets it to 175
            // or more.
            node.rect = new Rect(pos.x, pos.y, 200, 125);
            node.CreateInput("Entry", "AIFlow");
            node.CreateOutput("True", "AIFlow");
            node.CreateOutput("False", "AIFlow");

            // Created third, so it is Outputs[2]. It sits on the bottom edge, apart from the True
            // and False branches on the side.
            node.CreateOutput("Level Too Low", "AIFlow", NodeSide.Bottom);

            node.m_NodeEditorPopup_NodeType = new NodeEditorPopup();

            return node;
        }

        protected internal override void NodeGUI()
        {
            base.NodeGUI();
            
            // GetValues and GetNames both list members in ascending value order, so index i in one
            // list matches index i in the other. The popup index below depends on this.
            List<int> nodeTypeVals = System.Enum.GetValues(typeof(AIYesNoConditionType)).Cast<int>().ToList();
            List<string> nodeTypeNames = System.Enum.GetNames(typeof(AIYesNoConditionType)).ToList();

            // The node grows while the popup is open so the list fits inside it. With 27 members
            // that is 175 + 27 * 22 = 769 pixels tall; when closed it is 175.
            rect = new Rect(rect.x, rect.y, 200, 175 + (m_NodeEditorPopup_NodeType.isClickedComboButton ? nodeTypeVals.Count * 22 : 0));
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.FlexibleSpace();
            GUILayout.Label(Name);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            Inputs[0].DisplayLayout();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            Outputs[0].DisplayLayout();
            Outputs[1].DisplayLayout();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUI.color = Color.cyan;
            // Puts a space before each capital letter and joins the characters back together. For
            // example, CanCloseRegionEdge becomes " Can Close Region Edge", with a leading space
            // because the first letter is a capital.
            GUILayout.Label(NodeType.ToString().Select(x => (char.IsUpper(x) ? " " + x : x.ToString())).Aggregate((i, j) => i + j)); //this adds a space to capitalized letter
            GUI.color = Color.white;
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            // An empty label reserves one row of height inside the box below the title.
            GUILayout.Label(string.Empty);
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Draws the Level Too Low port centred under the main body.
            Outputs[2].DisplayLayout();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

                int _CurrentNodeTypeVal = nodeTypeVals.IndexOf((int)NodeType);

                GUIContent[] nodeTypeNames2 = new GUIContent[nodeTypeNames.Count];
                for (int i = 0; i < nodeTypeNames.Count; i++) { nodeTypeNames2[i] = new GUIContent(nodeTypeNames[i]); }

                // Built on every draw: white text, the shared hover texture as the hover
                // background, and 4 pixels of padding on each side.
                GUIStyle style = new GUIStyle();
                style.normal.textColor = Color.white;
                if (s_HoverBackground == null)
                    s_HoverBackground = new Texture2D(2, 2);
                style.onHover.background = style.hover.background = s_HoverBackground;
                style.padding.left = style.padding.right = style.padding.top = style.padding.bottom = 4;
                // Drawn at a fixed spot inside the node, below the condition title. The returned
                // index points into nodeTypeNames2, and so also into nodeTypeVals.
                _CurrentNodeTypeVal = m_NodeEditorPopup_NodeType.List(new Rect(25, 108, 150, 20), "Change Condition", nodeTypeNames2, style);
                if (nodeTypeVals != null)
                {
                    // Only assigns NodeType when the index falls inside the value list, so an
                    // index past the end leaves the type unchanged.
                    if (_CurrentNodeTypeVal < nodeTypeVals.Count)
                    {
                        NodeType = (AIYesNoConditionType)(nodeTypeVals[_CurrentNodeTypeVal]);
                    }
                }

            // Placed relative to rect.height, so it stays 20 pixels above the bottom edge as the
            // node grows or shrinks with the popup.
            GUI.Label(new Rect(25, rect.height - 20, 100, 20), "Level too low");
        }

        public override AIGraphNode EvaluateForNextNode()
        {
            return EvaluateYesNoConditionForOutputNode();
        }

        /// <summary>
        /// Logs the type and result on the current action before following a link. If the node on
        /// the chosen output is not an AIGraphNode, the `as` cast gives null.
        /// </summary>
        private AIGraphNode EvaluateYesNoConditionForOutputNode() 
        {
            if (IsConditionSatisfied())
            {
                AICanvasProxy.CurrentAction.AddToLog(NodeType, true);
                return TrueOutput.GetNodeAcrossConnection() as AIGraphNode;
            }
            else
            {
                AICanvasProxy.CurrentAction.AddToLog(NodeType, false);
                return FalseOutput.GetNodeAcrossConnection() as AIGraphNode;
            }
        }

        

        /// <summary>
        /// Every enum member has its own case. The final false only applies to a NodeType holding
        /// an integer outside the enum.
        /// </summary>
        private bool IsConditionSatisfied()
        {
            switch (NodeType)
            {
                case AIYesNoConditionType.TestAlwaysTrue:
                    return true;
                case AIYesNoConditionType.TestAlwaysFalse:
                    return false;
                case AIYesNoConditionType.CanPlayerCloseOwnedRegion:
                    return CanPlayerCloseOwnedRegion();
                case AIYesNoConditionType.CanPlayerIncreaseOwnedRegion:
                    return CanPlayerIncreaseOwnedRegion();
                case AIYesNoConditionType.CanTakeOwnershipOfRegion:
                    return CanTakeOwnershipOfRegion();
                case AIYesNoConditionType.CausedDeadTileToSelf:
                    return CausedDeadTileToSelf();
                case AIYesNoConditionType.IncreasedDeadRegion:
                    return IncreasedDeadRegion();
                case AIYesNoConditionType.IsAnOpponentLosingPoints:
                    return IsAnOpponentLosingPoints();
                case AIYesNoConditionType.IsScoreGreaterThanMeepleThreshold:
                    return IsScoreGreaterThanMeepleThreshold();
                case AIYesNoConditionType.CanTakeSplitOwnershipOfRegion:
                    return CanTakeSplitOwnershipOfRegion();
                case AIYesNoConditionType.CanCreateCityInOwnedField:
                    return CanCreateCityInOwnedField();
                case AIYesNoConditionType.CanCloseCityInOwnedField:
                    return CanCloseCityInOwnedField();
                case AIYesNoConditionType.CanCloseRegionEdge:
                    return CanCloseRegionEdge();
                case AIYesNoConditionType.CanCloseSharedOwnedRegion:
                    return CanCloseSharedOwnedRegion();
                case AIYesNoConditionType.CanCloseOpponentFeature:
                    return CanCloseOpponentFeature();
                case AIYesNoConditionType.WillGetMeepleBack:
                    return WillGetMeepleBack();
                case AIYesNoConditionType.CanReduceOpponentFromIncRegion:
                    return CanReduceOpponentFromIncRegion();
                case AIYesNoConditionType.IsCloseToOtherOpponentFeature:
                    return IsCloseToOtherOpponentFeature();
                case AIYesNoConditionType.IsCloseToOtherOwnedFeature:
                    return IsCloseToOtherOwnedFeature();
                case AIYesNoConditionType.IsNewlyOwnedRegionAField:
                    return IsNewlyOwnedRegionAField();
                case AIYesNoConditionType.IsNeighboringEmptyTileToFeature:
                    return IsNeighboringEmptyTileToFeature();
                case AIYesNoConditionType.HasCreatedNewOneTileRegion:
                    return HasCreatedNewOneTileRegion();
                case AIYesNoConditionType.HasCreatedNewAbbey:
                    return HasCreatedNewAbbey();
                case AIYesNoConditionType.HasCreatedNewGarden:
                    return HasCreatedNewGarden();
                case AIYesNoConditionType.CanAttackOpponentFeature:
                    return CanAttackOpponentFeature();
                case AIYesNoConditionType.CanBlockOpponentFeature:
                    return CanBlockOpponentFeature();
                case AIYesNoConditionType.CanIncreaseScoreWithOtherTile:
                    return CanIncreaseScoreWithOtherTile();
            }
            return false;
        }

        /// <summary>
        /// True when any region created by the action is an AbbeyRegion with an owner whose
        /// LocalPlayerID matches the AI player's.
        /// </summary>
        private bool HasCreatedNewAbbey()
        {
            bool samePlayerID = (AICanvasProxy.NewlyCreatedRegion.FirstOrDefault(
                r => r.GetRegionOwners().Exists(ow => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                && r is AbbeyRegion)) != null;
            return samePlayerID;
        }

        private bool HasCreatedNewGarden()
        {
            bool samePlayerID = false;

            // Without an available Abbot meeple this check returns false whatever regions were
            // created.
            if(AICanvasProxy.AIPlayer.HasMeepleTypeAvailable(EMeepleType.Abbot))
            {
                samePlayerID = (AICanvasProxy.NewlyCreatedRegion.FirstOrDefault(
                r => r.GetRegionOwners().Exists(ow => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                && r is GardenRegion)) != null;
            }
            return samePlayerID;
        }

        /// <summary>
        /// Matches only castle or road regions owned by the AI that have exactly one tile data
        /// entry. A two-tile road does not count.
        /// </summary>
        private bool HasCreatedNewOneTileRegion()
        {
            bool samePlayerID = (AICanvasProxy.NewlyCreatedRegion.FirstOrDefault(
                r => r.GetRegionOwners().Exists(ow => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                && (r is CastleRegion || r is RoadRegion) && r._TileRegionData.Count == 1)) != null;
            return samePlayerID;
        }

        /// <summary>
        /// Unlike CanTakeOwnershipOfRegion, this only counts newly owned regions where the AI
        /// player is among the owners.
        /// </summary>
        private bool IsNewlyOwnedRegionAField()
        {
            List<Region> fieldRegion = AICanvasProxy.NewlyOwnedRegions.Where(
                                        r => r.GetRegionOwners().Exists(ow => ow.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                                        && r is FieldRegion).ToList();
            return fieldRegion.Count > 0;
        }

        private bool IsNeighboringEmptyTileToFeature()
        {
            return false;
        }

        /// <summary>
        /// Fields are skipped. The check stops at the first tile of an AI-owned region whose
        /// distance to the action's position is strictly below CloseFeatureDistance. For example,
        /// with a limit of 3, a tile at distance 3 is not close but one at distance 2 is.
        /// </summary>
        private bool IsCloseToOtherOwnedFeature()
        {
            bool isCloseToOwnedFeature = false;
            foreach (Region aOwnedRegion in AICanvasProxy.RegionsOwnedByPlayer)
            {
                if (aOwnedRegion is FieldRegion)
                    continue;

                foreach (TileRegionData aTileData in aOwnedRegion._TileRegionData)
                {
                    TileData aRegionTileData = aOwnedRegion.Board.GetTileDataByID(aTileData.m_TileDataKey);
                    int distance = TileData.Distance(aRegionTileData.Position, AICanvasProxy.CurrentAction.Position);
                    if (distance < AICanvasProxy.CloseFeatureDistance)
                    {
                        isCloseToOwnedFeature = true;
                        // The break only leaves the tile loop. The flag check after it also leaves
                        // the region loop.
                        break;
                    }
                }
                if (isCloseToOwnedFeature)
                    break;
            }
            return isCloseToOwnedFeature;
        }

        /// <summary>
        /// Opponents are every player in PlayersBySlotIndex whose LocalPlayerID differs from the
        /// AI's. Their regions come from the proxy's board, and the same strict distance rule as
        /// IsCloseToOtherOwnedFeature is applied, returning on the first match.
        /// </summary>
        private bool IsCloseToOtherOpponentFeature()
        {
            List<Region> opponentsRegion = new List<Region>();

            foreach (NordadexPlayer aPlayer in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values)
            {
                if (aPlayer.LocalPlayerID == AICanvasProxy.AIPlayer.LocalPlayerID)
                    continue;

                opponentsRegion.AddRange(AICanvasProxy.Board.BoardState.GetRegionsOwnedByPlayer((CarcPlayer)aPlayer, true));
            }

            if (opponentsRegion == null)
                return false;

            foreach (Region aRegion in opponentsRegion)
            {
                foreach (TileRegionData aTileData in aRegion._TileRegionData)
                {
                    TileData aRegionTileData = aRegion.Board.GetTileDataByID(aTileData.m_TileDataKey);
                    if (TileData.Distance(aRegionTileData.Position, AICanvasProxy.CurrentAction.Position) < AICanvasProxy.CloseFeatureDistance)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares positions by their x and y values, not by reference. Cost is the product of the
        /// two list sizes, and an empty list on either side gives false.
        /// </summary>
        private bool AreSharingBoardPosition(List<BoardPosition> aList1, List<BoardPosition> aList2)
        {
            BoardPosition aPos1 = null;
            BoardPosition aPos2 = null;
            int xCount = aList1.Count;
            int yCount = 0;
            for (int i = 0; i < xCount; i++)
            {
                aPos1 = aList1[i];
                yCount = aList2.Count;
                for (int j = 0; j < yCount; j++)
                {
                    aPos2 = aList2[j];
                    if (aPos1.x == aPos2.x && aPos1.y == aPos2.y)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gathers the root regions of every player other than the AI object (compared by reference
        /// here) from the game manager's board, then looks only at those regions that are still
        /// open. The loop over opponents stops after the first region for which countReducedRegions
        /// becomes positive.
        /// </summary>
        private bool CanReduceOpponentFromIncRegion()
        {
            bool canReduceOpponent = false;
            List<BoardPosition> allAdjacentFreePos = Board.GetAllAdjacentFreePositions(AICanvasProxy.Board, AICanvasProxy.CurrentAction.Position);
            List<Region> opponentsRegion = new List<Region>();

            foreach (NordadexPlayer aPlayer in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values)
            {
                if (aPlayer != AICanvasProxy.AIPlayer)
                {
                    opponentsRegion.AddRange(GameManager.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[(CarcPlayer)aPlayer]);
                }
            }

            List<TileData> allRemainingTiles = AICanvasProxy.Board.GetAllRemainingTiles(false);

            // PointReduction is shared on the proxy. It is cleared here and written back at the
            // end, so any earlier content is lost on each call.
            Dictionary<Region, Tuple<int, int>> dictOfCurrValuesPerOppRegion = AICanvasProxy.PointReduction;
            dictOfCurrValuesPerOppRegion.Clear();
            int countReducedRegions = 0;
            for (int i = 0; i < opponentsRegion.Count; i++)
            {
                if (opponentsRegion[i].IsRegionClosed())
                    continue;

                for (int j = 0; j < allAdjacentFreePos.Count; j++)
                {
                    int connectableRemainingTiles1 = AIGraphNode.GetNumberOfTilesConnectableToRegion(opponentsRegion[i], allRemainingTiles);

                    // Tests the free positions of the game manager's board against the free
                    // positions next to the action.
                    if (AreSharingBoardPosition(GameManager.Instance.Game.Board.m_FreePos, allAdjacentFreePos))
                    {
                        int connectableRemainingTiles2 = AIGraphNode.GetNumberOfTilesConnectableToRegion(opponentsRegion[i], allRemainingTiles);

                        if (connectableRemainingTiles1 < connectableRemainingTiles2)
                        {
                            if (!dictOfCurrValuesPerOppRegion.ContainsKey(opponentsRegion[i]))
                            {
                                countReducedRegions++;
                            }
                            else
                            {
                                dictOfCurrValuesPerOppRegion[opponentsRegion[i]] = null;
                            }
                        }
                    }
                }

                if (countReducedRegions > 0)
                    break;
            }

            AICanvasProxy.PointReduction = dictOfCurrValuesPerOppRegion;
            
            // The remaining-tiles list goes back to the pool here, so it must not be used after
            // this line.
            FastPoolUtil.Put(allRemainingTiles);
            canReduceOpponent = countReducedRegions > 0;
            return canReduceOpponent;
        }

        /// <summary>
        /// Uses the same test as CanPlayerCloseOwnedRegion: any region closed by the action that
        /// has the AI player among its owners.
        /// </summary>
        private bool WillGetMeepleBack()
        {
            return AICanvasProxy.ClosedRegionsByAction.Count(r => r.GetRegionOwners().Contains(AICanvasProxy.AIPlayer)) > 0;
        }

        private bool CanCloseOpponentFeature()
        {
            // Counts closed regions that have at least one owner, none of whom is the AI. An
            // unowned closed region does not count.
            List<Region> opponentRegions = AICanvasProxy.ClosedRegionsByAction.Where(r => { List<CarcPlayer> owners = r.GetRegionOwners(); return owners.Count > 0 && !owners.Contains(AICanvasProxy.AIPlayer); }).ToList();
            return (opponentRegions.Count > 0);
        }

        private bool CanCloseSharedOwnedRegion()
        {
            // Needs at least two owners including the AI, so a region the AI owns alone is not
            // counted here.
            List<Region> sharedOwnedRegion = AICanvasProxy.ClosedRegionsByAction.Where(r => { List<CarcPlayer> owners = r.GetRegionOwners(); return owners.Count > 1 && owners.Contains(AICanvasProxy.AIPlayer); }).ToList();
            bool isSharedRegionClosable = sharedOwnedRegion.Count > 0;

            return isSharedRegionClosable;
        }

        /// <summary>
        /// Walks every free position next to the action and every occupied position next to that
        /// free spot. For each candidate it compares how many tiles could go on the free spot on
        /// the game manager's board against the proxy's board. Where the proxy allows fewer, the
        /// block data records both counts and is added to InfoMyselfBlock or InfoOpponentBlock.
        /// Only opponent blocks make the result true. Both lists are appended to and never cleared
        /// here, and CausedDeadTileToSelf reads InfoMyselfBlock.
        /// </summary>
        private bool CanBlockOpponentFeature()
        {
            bool canBlockOpponent = false;
            List<BoardPosition> allAdjacentFreePos = Board.GetAllAdjacentFreePositions(AICanvasProxy.Board, AICanvasProxy.CurrentAction.Position);
            for (int i = 0; i < allAdjacentFreePos.Count; i++)
            {
                List<BoardPosition> allAdjacentBusyPos = Board.GetAllAdjacentBusyPositions(AICanvasProxy.Board, allAdjacentFreePos[i], AICanvasProxy.CurrentAction.Position);
                for (int k = 0; k < allAdjacentBusyPos.Count; k++)
                {
                    List<BlockData> tileDatas = Board.GetPossibleBlockTileConnection(AICanvasProxy.CurrentAction.Position, allAdjacentFreePos[i], allAdjacentBusyPos[k], AICanvasProxy.Board, (CarcPlayer)GameManager.Instance.GameInfo.CurrentPlayer);
                    for (int l = 0; l < tileDatas.Count; l++)
                    {
                        int countPosibleNextTileAtPos1 = MonoSingleton<GameManager>.Instance.Game.Board.GetPossibleTilesCount(allAdjacentFreePos[i]);
                        int countPosibleNextTileAtPos2 = AICanvasProxy.Board.GetCountAllPosibleNextTileAtPosition(allAdjacentFreePos[i]);

                        // For example, 5 fitting tiles before and 2 after counts as a block. Equal
                        // counts do not.
                        if( countPosibleNextTileAtPos2 < countPosibleNextTileAtPos1)
                        {
                            tileDatas[l].NumberOfPossibilitiesBefore = countPosibleNextTileAtPos1;
                            tileDatas[l].NumberOfPossibilitiesAfter = countPosibleNextTileAtPos2;

                            if(tileDatas[l].AmIBlockingMyself)
                            {
                                AICanvasProxy.InfoMyselfBlock.Add(tileDatas[l]);
                            }
                            else
                            {
                                AICanvasProxy.InfoOpponentBlock.Add(tileDatas[l]);
                                canBlockOpponent = true;
                            }
                        }
                    }
                }
            }
            
            return canBlockOpponent;
        }

        private bool CanIncreaseScoreWithOtherTile()
        {
            return false;
        }

        /// <summary>
        /// Occupied neighbours come from the game manager's board, while attack connections are
        /// looked up on the proxy's board. Each attack with at least one matching remaining tile
        /// gets its tile count stored and is added to InfoAttack.
        /// </summary>
        private bool CanAttackOpponentFeature()
        {
            bool canAttackOpponent = false;
            List<BoardPosition> allAdjacentFreePos = Board.GetAllAdjacentFreePositions(AICanvasProxy.Board, AICanvasProxy.CurrentAction.Position);
            for (int i = 0; i < allAdjacentFreePos.Count; i++)
            {
                List<BoardPosition> allAdjacentBusyPos = Board.GetAllAdjacentBusyPositions(GameManager.Instance.Game.Board, allAdjacentFreePos[i], AICanvasProxy.CurrentAction.Position);
                for (int k = 0; k < allAdjacentBusyPos.Count; k++)
                {
                    AttackData tileDatas = Board.GetPossibleAttackTileConnection(AICanvasProxy.CurrentAction.Position, allAdjacentFreePos[i], allAdjacentBusyPos[k], AICanvasProxy.Board, (CarcPlayer)GameManager.Instance.GameInfo.CurrentPlayer);

                    if (tileDatas != null)
                    {
                        int count = AICanvasProxy.Board.GetCountAllPosibleNextTileForAttack(tileDatas);

                        if (count > 0)
                        {
                            tileDatas.NumberOfTilesMatchingToAttack = count;
                            AICanvasProxy.InfoAttack.Add(tileDatas);
                            canAttackOpponent = true;
                        }
                    }
                }
            }
             
            return canAttackOpponent;
        }

        /// <summary>
        /// Static, so these maps are shared by every node of this type and persist across
        /// evaluations.
        /// </summary>
        public static Dictionary<BoardPosition, Dictionary<Region, List<TileData>>> MergingTiles = new Dictionary<BoardPosition, Dictionary<Region, List<TileData>>>();
        public static Dictionary<int, float> MergedRegionPts = new Dictionary<int, float>();
        public static Dictionary<BoardPosition, List<TileData>> NonMergingTiles = new Dictionary<BoardPosition, List<TileData>>();

        /// <summary>
        /// ClosingRegionEdge is reset first so a region from an earlier action does not remain. The
        /// proxy's AI regions (non-field) are matched by GUID with the AI's root regions on the
        /// game manager's board. A mergeable region qualifies with fewer open edges on the proxy;
        /// an abbey qualifies with more tile entries. The first match is stored and ends the
        /// search.
        /// </summary>
        private bool CanCloseRegionEdge()
        {
            bool canCloseRegionEdge = false;

            // GetType comparisons match FieldRegion exactly, so a type derived from it would not
            // be filtered out.
            List<Region> playerRegions = AICanvasProxy.RegionsOwnedByPlayer.Where(r => r.GetType() != typeof(FieldRegion)).ToList();
            List<Region> opponentsRegion = GameManager.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AICanvasProxy.AIPlayer].
                                            Where(r => r.GetType() != typeof(FieldRegion)).ToList();
            AICanvasProxy.ClosingRegionEdge = null;
            foreach (Region aRegion in playerRegions)
            {
                if (aRegion is MergeableRegion)
                {
                    Region oppRegion = opponentsRegion.FirstOrDefault(r => r.GUID == aRegion.GUID);
                    if (oppRegion != null && ((MergeableRegion)aRegion)._NumberOpenEdge < ((MergeableRegion)oppRegion)._NumberOpenEdge)
                    {
                        AICanvasProxy.ClosingRegionEdge = aRegion;
                        canCloseRegionEdge = true;
                        break;
                    }
                }
                else if (aRegion is AbbeyRegion)
                {
                    Region oppRegion = opponentsRegion.FirstOrDefault(r => r.GUID == aRegion.GUID);
                    if (oppRegion != null && aRegion._TileRegionData.Count > oppRegion._TileRegionData.Count)
                    {
                        AICanvasProxy.ClosingRegionEdge = aRegion;
                        canCloseRegionEdge = true;
                        break;
                    }
                }
            }
            return canCloseRegionEdge;
        }

        /// <summary>
        /// True when some field owned by the AI on the proxy lists, among its castle GUIDs, the
        /// GUID of a castle region closed by the action.
        /// </summary>
        private bool CanCloseCityInOwnedField()
        {
            bool canCloseCityInField = false;

            List<FieldRegion> playerRegions = AICanvasProxy.RegionsOwnedByPlayer.Where(r => r.GetType() == typeof(FieldRegion)).Cast<FieldRegion>().ToList();
            List<CastleRegion> opponentsRegion = AICanvasProxy.ClosedRegionsByAction.Where(r => r.GetType() == typeof(CastleRegion)).Cast<CastleRegion>().ToList();

            foreach (FieldRegion aPlayerRegion in playerRegions)
            {
                if (opponentsRegion.Exists(c => aPlayerRegion._CastleGuidsOwnedByField.Contains(c.GUID)))
                {
                    canCloseCityInField = true;
                    break;
                }
            }
            return canCloseCityInField;
        }

        /// <summary>
        /// Compares each AI field on the proxy with the field of the same GUID on the game
        /// manager's board. It is true when the proxy's copy lists more castle GUIDs, for example 3
        /// against 2.
        /// </summary>
        private bool CanCreateCityInOwnedField()
        {
            bool canIncreaseCityInField = false;

            List<FieldRegion> playerRegions = AICanvasProxy.RegionsOwnedByPlayer.Where(r => r.GetType() == typeof(FieldRegion)).Cast<FieldRegion>().ToList();
            List<FieldRegion> opponentsRegion = GameManager.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AICanvasProxy.AIPlayer].
                                                            Where(r => r.GetType() == typeof(FieldRegion)).Cast<FieldRegion>().ToList();

            foreach (FieldRegion aPlayerRegion in playerRegions)
            {
                FieldRegion oppRegion = opponentsRegion.FirstOrDefault(r => r.GUID == aPlayerRegion.GUID);
                if (oppRegion != null && aPlayerRegion._CastleGuidsOwnedByField.Count > oppRegion._CastleGuidsOwnedByField.Count)
                {
                    canIncreaseCityInField = true;
                    break;
                }
            }
            return canIncreaseCityInField;
        }

        public bool CanPlayerCloseOwnedRegion()
        {
            bool canCloseRegion = AICanvasProxy.ClosedRegionsByAction.Count(r => r.GetRegionOwners().Contains(AICanvasProxy.AIPlayer)) > 0;
            return canCloseRegion;
        }

        public bool CanPlayerIncreaseOwnedRegion()
        {
            bool canIncreaseRegion = false;

            // Counts only regions changed by the action that are still open, are not fields, and
            // have the AI among their owners. The first such region ends the loop.
            foreach (KeyValuePair<Region, List<int>> pair in AICanvasProxy.BuffedRegionsByAction)
            {
                if ((!pair.Key.IsRegionClosed()) && pair.Key.GetType() != typeof(FieldRegion))
                {
                    List<CarcPlayer> owners = pair.Key.GetRegionOwners();
                    if (owners.Contains(AICanvasProxy.AIPlayer))
                    {
                        canIncreaseRegion = true;
                        break;
                    }
                }
            }
            return canIncreaseRegion;
        }

        /// <summary>
        /// Counts every newly owned region, whoever the owner is.
        /// </summary>
        public bool CanTakeOwnershipOfRegion()
        {
            bool newOwnedRegions = AICanvasProxy.NewlyOwnedRegions.Count > 0;
            return newOwnedRegions;
        }

        /// <summary>
        /// As a side effect, stores on the proxy how many of the AI's regions the board reports as
        /// blocked. The result is also true when InfoMyselfBlock holds entries, which only happens
        /// if CanBlockOpponentFeature ran earlier for this action.
        /// </summary>
        public bool CausedDeadTileToSelf()
        {
            int blockedRegionCount = 0;
            bool blockedRegions = AICanvasProxy.Board.IsPlayerBlockedByDeadTile(AICanvasProxy, out blockedRegionCount);
            AICanvasProxy.NumRegionBlockedByDeadTiles = blockedRegionCount;
            return blockedRegions || AICanvasProxy.InfoMyselfBlock.Count > 0;
        }

        public bool IncreasedDeadRegion()
        {
            bool causedAlreadyDeadTiles = false;

            // True as soon as any region changed by the action is one the proxy's board reports as
            // already blocked.
            foreach (KeyValuePair<Region, List<int>> pair in AICanvasProxy.BuffedRegionsByAction)
            {
                if (AICanvasProxy.Board.IsRegionAlreadyBlocked(AICanvasProxy, pair.Key))
                {
                    causedAlreadyDeadTiles = true;
                    break;
                }
            }
            return causedAlreadyDeadTiles;
        }

        /// <summary>
        /// Compares each non-AI player's points before the action with their points on the proxy.
        /// Only a strict drop counts, for example 12 before and 10 after; an unchanged score does
        /// not.
        /// </summary>
        public bool IsAnOpponentLosingPoints()
        {
            foreach (KeyValuePair<NordadexPlayer, float> pair in AICanvasProxy.PlayerPointsBeforeAction)
            {
                if (pair.Key == AICanvasProxy.AIPlayer)
                    continue;

                if (pair.Value > AICanvasProxy.PlayerPoints[pair.Key])
                {
                    return true;
                }
            }
            return false;
        }

        //Is score greater than the meeple threshold
        public bool IsScoreGreaterThanMeepleThreshold()
        {
            // Strictly greater, so a score equal to the threshold yields false.
            return AICanvasProxy.CurrentAction.GetScore() > AICanvasProxy.MeepleThreshold;
        }

        /// <summary>
        /// Counts the proxy's AI regions with more than one owner, skipping any that
        /// AICanvas.IsBlocked reports. It compares this with the AI's shared root regions on the
        /// game manager's board. The region count on the proxy must also be at least the board's.
        /// For example, 5 proxy regions with 2 unblocked shared ones against 4 board regions with 1
        /// shared gives true.
        /// </summary>
        public bool CanTakeSplitOwnershipOfRegion()
        {
            List<Region> oppRegions = GameManager.Instance.Game.Board.BoardState.m_RegionsOwnedByPlayerOnlyRoot[AICanvasProxy.AIPlayer];
            int newSplitOwnedRegionCount = 0;
            for (int i = 0; i < AICanvasProxy.RegionsOwnedByPlayer.Count; i++)
            {
                if (AICanvasProxy.RegionsOwnedByPlayer[i].GetRegionOwners().Count > 1)
                {
                    if (AICanvas.IsBlocked(AICanvasProxy, AICanvasProxy.RegionsOwnedByPlayer[i]))
                        continue;

                    newSplitOwnedRegionCount++;
                }
            }

            int oppSplitOwnedRegionCount = 0;
            for (int i = 0; i < oppRegions.Count; i++)
            {
                if (oppRegions[i].GetRegionOwners().Count > 1)
                {
                    oppSplitOwnedRegionCount++;
                }
            }

            bool canTakeSplitRegion = AICanvasProxy.RegionsOwnedByPlayer.Count >= oppRegions.Count && newSplitOwnedRegionCount > oppSplitOwnedRegionCount;

            return canTakeSplitRegion;
        }



    }
}
