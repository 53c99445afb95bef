/*
 * Keeps, for a field region, the GUIDs of the top castle regions it touches, and turns closed
 * castles into per-player field points. Castles arrive through AddCastleToField, AddChildRegion
 * and MergeChildElements. AddCastleToField climbs each castle's parent chain so that only the top
 * castle is recorded, then repeats the add on every parent field, so a root field holds the
 * castles of all its merged children. Scoring happens only on the root field: it walks itself and
 * its child regions with shared visited lists, gives each owner 3 or 4 points per closed castle
 * root (each root counted once), merges the rewards per player and keeps the highest in
 * m_HighestRewards. Instances come from a static pool and are reset both when taken and when
 * returned.
 */
using Eppy;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// region for the field meeple.
/// </summary>
public class FieldRegion : MergeableRegion
{
    // Public Variables

    // Private and protected Variables

    private static FastPool<FieldRegion> m_Pool = new FastPool<FieldRegion>();

    /// <summary>
    /// List of castle region contain in this field for this player
    /// list of castle GUID belong to the owner the field
    /// </summary>
    public List<int> _CastleGuidsOwnedByField { get; protected set; }

    /// <summary>
    /// Return a list of castle region that belong to the owner of the field
    /// </summary>
    public List<CastleRegion> _CastleRegionsOwnedByField {
        // Resolves each stored GUID to its root region and adds that root only once. For example,
        // GUIDs 5 and 9 whose castles were merged under root 5 yield a single entry.
        get {
            List<CastleRegion> _tmp = new List<CastleRegion>();
            foreach (int CastleRegionGuid in _CastleGuidsOwnedByField) {
                // A GUID that no longer resolves to a MergeableRegion is logged and skipped, so
                // the result can be shorter than the GUID list.
                MergeableRegion _regiontmp = this.Board.BoardState.GetRegion(CastleRegionGuid) as MergeableRegion;
                if (_regiontmp == null) {
                    Debug.LogError("FieldRegion :: _CastleRegionsOwnedByField ERROR : catleID = " + CastleRegionGuid);
                    continue;
                }
                // If the root is not a CastleRegion, the as cast gives null, and that null goes
                // into the list like any other entry.
                CastleRegion _castle = _regiontmp.GetRootRegion() as CastleRegion; 
                if (!_tmp.Contains(_castle)) {
                    _tmp.Add(_castle);
                }
            }
            return _tmp;
        }
    }

    /// <summary>
    /// points you earn for closing a Castle in a Field
    /// </summary>
    public static int CLOSE_CASTLE_IN_FIELD_PTS = 3;

    /// <summary>
    /// points you earn for closing a Castle in a Field when a Pig is in the same field
    /// </summary>
    public static int CLOSE_CASTLE_IN_FIELD_PTS_WITH_PIG = 4;

    /// <summary>
    /// Used to display potentialPointMultiplictor
    /// </summary> 
    public static float PotentialPointMultiplier = 0.9f;

    // Constructor

    public FieldRegion() {
        // The meeple slot type is not set here; ResetRegion sets it, and every pooled instance
        // passes through ResetRegion.
        RegionType = ERegion.Field;
    }

    // Public methods

    /// <summary>
    /// get the number of open edge remaing before the region is closed
    /// </summary>
    /// <returns>number of open edge remaning</returns>
    public override int NumberTilesNeededToClose() {
        // A field never waits on tiles to close; whether it is closed comes only from
        // IsRegionClosed.
        return 0;
    }

    /// <summary>
    /// aVisitedRegionList is shared by reference through every recursive call, both down castle
    /// parents and up field parents, and it is what stops cycles. aRecursiveCall is only printed in
    /// logs.
    /// </summary>
    public void AddCastleToField(CastleRegion aFinishedCastleToAdd, List<Region> aVisitedRegionList = null, int aRecursiveCall = 0) {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
            Debug.Log(Time.frameCount  + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Region Guid:" + GUID + " CastlesGuid:" + aFinishedCastleToAdd.GUID);
        }
        // A null list means this is the outermost call, so a fresh visited set is started here.
        if (aVisitedRegionList == null) {
            aVisitedRegionList = new List<Region>();
        }

        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Recursive call #" + aRecursiveCall);
        }

        // The list is created before the null-castle check, so even a call with a null castle
        // leaves _CastleGuidsOwnedByField non-null for later readers.
        if (_CastleGuidsOwnedByField == null) {
            _CastleGuidsOwnedByField = new List<int>();
        }

        if (aFinishedCastleToAdd == null) {
            return;
        }

        // A castle already on the visited list ends this branch at once. This is what stops a
        // castle chain whose parents loop back on themselves.
        if (!aVisitedRegionList.Contains(aFinishedCastleToAdd)) {
            aVisitedRegionList.Add(aFinishedCastleToAdd);

            //just in case we look for the main castle region and inherit all the castle in parent
            if (aFinishedCastleToAdd.ParentRegion != null && aFinishedCastleToAdd.ParentRegion.GUID != aFinishedCastleToAdd.GUID) {
                this.AddCastleToField(aFinishedCastleToAdd.ParentRegion as CastleRegion, aVisitedRegionList, aRecursiveCall++);
            } else {
                // The Contains check keeps each GUID at most once, so repeated merges do not
                // inflate the castle count.
                if (!_CastleGuidsOwnedByField.Contains(aFinishedCastleToAdd.GUID)) {
                    _CastleGuidsOwnedByField.Add(aFinishedCastleToAdd.GUID);

                    if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                        if(IsDeepCopy == false) {
                            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Field " + _GUID + " is NOT copy" );
                            if (aFinishedCastleToAdd.IsDeepCopy == false) {
                                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Castle " + aFinishedCastleToAdd.GUID + " is NOT a copy");
                            } else {
                                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Castle " + aFinishedCastleToAdd.GUID + " is a copy");
                            }
                        } else {
                            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Field " + _GUID + " is a copy");
                            if (aFinishedCastleToAdd.IsDeepCopy == false) {
                                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Castle " + aFinishedCastleToAdd.GUID + " is NOT a copy" );
                            } else {
                                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Castle " + aFinishedCastleToAdd.GUID + " is a copy" );
                            }
                        }
                    }
                }
                    
                

                // Marking this field as visited lets the check below refuse to climb into a parent
                // that loops back to this field.
                aVisitedRegionList.Add(this);
                // Each parent field also gets the castle, so the root of the field hierarchy ends
                // up holding the castles of every descendant.
                if (ParentRegion != null && ParentRegion.GUID != GUID && !aVisitedRegionList.Contains(ParentRegion)) {
                    if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                        Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " FieldRegion::AddCastleToField " + "Parent Guid:" + ParentRegion.GUID);
                    }
                    // The castle is removed from the visited list so that the parent's call does
                    // not stop at the visited check and skip storing it.
                    aVisitedRegionList.Remove(aFinishedCastleToAdd);
                    ((FieldRegion)ParentRegion).AddCastleToField(aFinishedCastleToAdd, aVisitedRegionList, aRecursiveCall++);
                }
            }
        } else {
            return;
        }

    }

    /// <summary>
    /// Mirrors AddCastleToField without a visited list. It climbs to the castle with no parent,
    /// removes that GUID here, then repeats the removal on each parent field.
    /// </summary>
    public void RemoveCastleToField(CastleRegion aFinishedCastleToRemove) {
        //just in case we look for the main castle regiona nd remove all the castle in parent
        if (aFinishedCastleToRemove.ParentRegion != null) {
            this.RemoveCastleToField(aFinishedCastleToRemove.ParentRegion as CastleRegion);
        } else {
            // Contains followed by Remove means a missing GUID is simply ignored.
            if (_CastleGuidsOwnedByField.Contains(aFinishedCastleToRemove.GUID)) {
                _CastleGuidsOwnedByField.Remove(aFinishedCastleToRemove.GUID);
            }
            // With no visited guard, this climb relies on the field parent chain ending at a
            // region whose ParentRegion is null.
            if (ParentRegion != null) {
                ((FieldRegion)ParentRegion).RemoveCastleToField(aFinishedCastleToRemove);
            }
        }
    }

    /// <summary>
    /// UpdateRewards runs first, and the score is then read from m_HighestRewards, the value that
    /// GetRewardsPerRegionOwners raises.
    /// </summary>
    public override int GetRegionScore(bool aEndOfGame) {
        UpdateRewards();
        return m_HighestRewards.PointsWon;
    }

    public override RegionReward EvaluateRegionRewards(bool aEndOfGame) {
        UpdateRewards();
        return m_HighestRewards;
    }

    /// <summary>
    /// A field with no parent reports open. When the parent is itself a FieldRegion, the question
    /// moves up the chain until a region with no parent answers false.
    /// </summary>
    public override bool IsRegionClosed() {
        bool hasParent = ParentRegion == null ? false : ParentRegion.IsRegionClosed();
        return hasParent;
    }

    /// <summary>
    /// return a list of player so we can award them
    /// Scoring for small fields - Most Common Situation. If a castle inside of a field is completed during
    /// the game, immediately award 3 points to the majority owner.If the field is closed by the end of
    /// the game, you also award 3 points for each completely enclosed castle in the field to the major
    /// </summary>
    /// <param name="aEndOfGame">are we at the end of the game, because scoring change</param>
    public override List<Tuple<CarcPlayer, RegionReward>> GetRewardsPerRegionOwners(bool aEndOfGame = false) {
        // Returns an empty list when nothing applies. Only the root of a field hierarchy produces
        // rewards, so merged children never score twice.
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
            Debug.Log("FieldRegion::GetRewardsPerRegionOwners " + aEndOfGame);
        }
        List<Tuple<CarcPlayer, RegionReward>> rewards = new List<Tuple<CarcPlayer, RegionReward>>();

        // A null castle list means the field was never reset or given a castle, so there is
        // nothing to pay.
        if (_CastleGuidsOwnedByField == null) {
            return rewards;
        }

        FieldRegion _root = this;
        //did we merge region ?
        if (_ParentRegionGuid != -1 && ParentRegion != null) {
            // Two regions that are each other's parent would make GetRootRegion and the child walk
            // loop, so scoring stops with an empty list.
            if (ParentRegion.ParentRegion != null && ParentRegion.ParentRegion.GUID == this._GUID) {
                if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                    Debug.LogError("FieldRegion::GetRewardsPerRegionOwners cette region a un parent et le parent a cette region comme parent !!!");
                }
                return rewards;
            }
            // If this field is not its own root, the root scores on behalf of the whole hierarchy
            // and this call returns nothing.
            _root = (FieldRegion)this.GetRootRegion();
            if (_root != this) {
                if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                    Debug.LogError("FieldRegion::GetRewardsPerRegionOwners cette region a un parent donc ce n'est pas a elle de compter les points !!!");
                }
                return rewards;
            }
        }

        // The owners are taken from this root; child regions reuse the same owner list in the walk
        // below.
        List<CarcPlayer> owners = this.GetRegionOwners();
        int nbOwners = owners.Count;

        if (nbOwners > 0) {
            // Passing null visited lists starts a fresh walk, so each scoring pass counts every
            // castle root again from zero.
            rewards = CompileRewardOnFieldHierarchyForPlayer(owners, null, null);

            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                for (int d = 0; d < rewards.Count; d++) {
                    Debug.Log("REWARDS Region: " + _GUID + " " + rewards[d].Item1.Name + " has " + rewards[d].Item2.PointsWon + " points");
                }
            }
            

        } else {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                Debug.Log("FieldRegion::GetRewardsPerRegionOwners la region appartien a aucun des joueurs");
            }
        }

        // m_HighestRewards is only ever replaced by a larger PointsWon; it is never lowered within
        // this method.
        for (int i = 0; i < rewards.Count; i++) {
            if (rewards[i].Item2.PointsWon > m_HighestRewards.PointsWon) {
                m_HighestRewards = rewards[i].Item2;
            }
        }

        return rewards;
    }

    /// <summary>
    /// using recursive calls to gather the number of final closed castle have
    /// to sort wich player should get the rewards.
    /// we check all childs
    /// </summary>
    /// <param name="aOwners">list of player sharing the region</param>
    /// <param name="aGuidRegionVisited">list of region id visited</param>
    /// <param name="aGuidCastleVisited">list of castle id visited</param>
    /// <returns>list of player sharing the region for this region and his children</returns>
    public List<Tuple<CarcPlayer, RegionReward>> CompileRewardOnFieldHierarchyForPlayer(List<CarcPlayer> aOwners, List<int> aGuidRegionVisited, List<int> aGuidCastleVisited) {
        // The visited lists are created once at the top call and then shared by reference with
        // every child call, so siblings cannot count the same region or castle twice.
        List<Tuple<CarcPlayer, RegionReward>> rewards = new List<Tuple<CarcPlayer, RegionReward>>();
        if(aGuidRegionVisited == null) {
            aGuidRegionVisited = new List<int>();
        }
        if(aGuidCastleVisited == null) {
            aGuidCastleVisited = new List<int>();
        }
        // Castles of a region already visited are skipped, but its children are still walked
        // below.
        if (!aGuidRegionVisited.Contains(this.GUID)) {
            if (_CastleGuidsOwnedByField.Count > 0) {
                for (int i = 0; i < _CastleGuidsOwnedByField.Count; i++) {
                    // The explicit cast throws if the stored GUID resolves to a region that is not
                    // mergeable; a missing region is only logged.
                    MergeableRegion tmpRegion = (MergeableRegion) this.Board.BoardState.GetRegion(_CastleGuidsOwnedByField[i]);
                    if(tmpRegion == null) {
                        string tmpMsg = "FieldRegion::CompileRewardOnFieldHierarchyForPlayer" + " region:" + _CastleGuidsOwnedByField[i] + " not exist, WHY???   ";
                        tmpMsg += "(" + i + "/" + _CastleGuidsOwnedByField.Count + ")";
                        Debug.LogError(tmpMsg);
                    } else {
                        string tmpMsg = "FieldRegion::CompileRewardOnFieldHierarchyForPlayer" + " region:" + _CastleGuidsOwnedByField[i] + " ";
                        if(tmpRegion is CastleRegion) {
                            tmpMsg += " is CastleRegion";
                        }
                        if (tmpRegion is FieldRegion) {
                            tmpMsg += " is FieldRegion";
                        }
                        tmpMsg += "(" + i + "/" + _CastleGuidsOwnedByField.Count + ")";
                        if (ApplicationManager.useDebugLog) {
                            Debug.Log(tmpMsg);
                        }

                        MergeableRegion _tmpReg = tmpRegion;
                        // Castles are counted by their root GUID, so two stored GUIDs that belong
                        // to one merged castle pay only once.
                        MergeableRegion _castle = _tmpReg.GetRootRegion();
                        // The root is marked visited even when it is still open. An open castle is
                        // therefore skipped for the rest of this walk, even if it is reached again
                        // from a child.
                        if (!aGuidCastleVisited.Contains(_castle.GUID)) {
                            // Each owner gets a separate reward per closed castle. For example,
                            // with owners A and B, where only B has a pig here, one closed castle
                            // gives A 3 points and B 4 points.
                            if (_castle.IsRegionClosed() && aOwners != null && aOwners.Count > 0) {
                                for (int j = 0; j < aOwners.Count; j++) {
                                    int points = CLOSE_CASTLE_IN_FIELD_PTS;
                                    // The pig check looks at the meeples of the region whose
                                    // castle list is being read, which can be a child rather than
                                    // the root.
                                    if (this.HasPigMeepleInField(aOwners[j])) {
                                        points = CLOSE_CASTLE_IN_FIELD_PTS_WITH_PIG;
                                    }
                                    RegionReward _newReward = new RegionReward() {
                                        PointsWon = points,
                                        m_ScoreType = EScoreType.Field
                                    };
                                    List<Tuple<CarcPlayer, RegionReward>> _newRewards = new List<Tuple<CarcPlayer, RegionReward>>();
                                    _newRewards.Add(new Tuple<CarcPlayer, RegionReward>(aOwners[j], _newReward));
                                    rewards = CombineRewardsByPlayers(rewards, _newRewards);
                                }
                            }
                            // This marks the castle root as visited for the whole walk.
                            aGuidCastleVisited.Add(_castle.GUID);
                        }
                    }
                }
            }
            aGuidRegionVisited.Add(this.GUID);
        }        
        // The children are found by GUID through BoardState and cast to FieldRegion, and their
        // rewards are merged per player into this result.
        if (_ChildRegions.Count > 0) {
            for (int i = 0; i < _ChildRegions.Count; i++) {
                List<Tuple<CarcPlayer, RegionReward>> _childRewards = ((FieldRegion) this.Board.BoardState.GetRegion(_ChildRegions[i])).CompileRewardOnFieldHierarchyForPlayer(aOwners, aGuidRegionVisited, aGuidCastleVisited);
                rewards = CombineRewardsByPlayers(rewards, _childRewards);
            }
        }

        return rewards;

    }


    /// <summary>
    /// Merges the rewards in B into list A, matching players by LocalPlayerID, and returns A
    /// itself, changed in place. A null list on either side is treated as empty.
    /// </summary>
    private List<Tuple<CarcPlayer, RegionReward>> CombineRewardsByPlayers(List<Tuple<CarcPlayer, RegionReward>> aRewardsA, List<Tuple<CarcPlayer, RegionReward>> aRewardsB) {
        if (aRewardsA == null) {
            aRewardsA = new List<Tuple<CarcPlayer, RegionReward>>();
        }
        if (aRewardsB == null) {
            aRewardsB = new List<Tuple<CarcPlayer, RegionReward>>();
        }

        for (int i = 0; i < aRewardsB.Count; i++) {
            // Once the first entry is added, A is no longer empty, so later entries of B go
            // through the matching branch.
            if (aRewardsA.Count <= 0) {
                aRewardsA.Add(new Tuple<CarcPlayer, RegionReward>(aRewardsB[i].Item1, aRewardsB[i].Item2));
            } else {
                int indexPlayer = -1;
                // The scan does not stop at the first match; if several entries share an id, the
                // last one is used.
                for (int j = 0; j < aRewardsA.Count; j++) {
                    if (aRewardsA[j].Item1.LocalPlayerID == aRewardsB[i].Item1.LocalPlayerID) {
                        indexPlayer = j;
                    }
                }
                if (indexPlayer != -1) {
                    // The matched reward object in A is combined in place. The tuples in A share
                    // RegionReward instances with the lists they came from.
                    aRewardsA[indexPlayer].Item2.CombineReward(aRewardsB[i].Item2);
                } else {
                    aRewardsA.Add(new Tuple<CarcPlayer, RegionReward>(aRewardsB[i].Item1, aRewardsB[i].Item2));
                }
            }
        }

        return aRewardsA;
    }

    /// <summary>
    /// Compares each meeple's Owner to the given player with ==, and needs a Pig-type meeple.
    /// </summary>
    private bool HasPigMeepleInField(NordadexPlayer aPlayer) {
        return _Meeples.Exists(p => (p.Owner == aPlayer) && (p.MeepleType == EMeepleType.Pig));
    }

    /// <summary>
    /// add a tile to a field.
    /// </summary>
    /// <param name="aTileDataKeyToAddToRegion">key of the tile to add</param>
    /// <param name="aMeepleSlot">special meeple slot we could add to this field</param>
    public override void AddTileToRegion(int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot) {
        base.AddTileToRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
    }

    public override void RemoveTileFromRegion(int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot) {
        base.RemoveTileFromRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
    }

    /// <summary>
    /// add another region to the field region
    /// </summary>
    /// <param name="aNewChild">new child to this field</param>
    public override void AddChildRegion(MergeableRegion aNewChild) {
        // Castles are copied from the child's resolved roots, and AddCastleToField also pushes
        // them up through this field's own parents, before the child is linked by the base call.
        List<CastleRegion> _tmpListCastle = ((FieldRegion)aNewChild)._CastleRegionsOwnedByField;
        for (int j = 0; j < _tmpListCastle.Count; j++) {
            this.AddCastleToField(_tmpListCastle[j]);
        }
        // The loop below only logs; it changes no state. It reads the castle list of the child's
        // ParentRegion after the base call has linked it.
        base.AddChildRegion(aNewChild);

        //verify if all castle in the new child is present in this region parent
        CastleRegion _castle = null;
        // A GUID that is not a CastleRegion resolves to null through GetCastleRegion and is logged
        // as null.
        for (int i = 0; i < ((FieldRegion)aNewChild.ParentRegion)._CastleGuidsOwnedByField.Count; i++) {
            _castle = GetCastleRegion(((FieldRegion)aNewChild.ParentRegion)._CastleGuidsOwnedByField[i]);
            if (_castle != null) {
                if (_castle.IsDeepCopy && !this.IsDeepCopy && ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                    Debug.LogError("try to merge castle " + ((FieldRegion)aNewChild.ParentRegion)._CastleGuidsOwnedByField[i] + " copy on the real field region");
                }
            } else {
                if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                    Debug.LogError("FieldRegion::AddChildRegion castle " + ((FieldRegion)aNewChild.ParentRegion)._CastleGuidsOwnedByField[i] + " is null");
                }
            }
        }

    }

    /// <summary>
    /// When merging two Regions, the child must transfer all its elements to its parent
    /// </summary>
    /// <param name="aChildRegion">Child Region whose meeple data will be merged in this one</param>
    public override void MergeChildElements(Region aChildRegion) {
        // The base elements are merged first; then each castle GUID of the child is added again
        // through AddCastleToField, which lifts it to its top castle and removes duplicates.
        base.MergeChildElements(aChildRegion);
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
            Debug.Log("FieldRegion::MergeChildElements" + " merge castle from " + aChildRegion.GUID + " in " + GUID);
        }
        for (int i = 0; i < ((FieldRegion)aChildRegion)._CastleGuidsOwnedByField.Count; i++) {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion) {
                Debug.Log("FieldRegion::MergeChildElements" + " guid castle " + ((FieldRegion)aChildRegion)._CastleGuidsOwnedByField[i]);
            }
            // GetCastleRegion gives null for GUIDs that are not CastleRegions, and
            // AddCastleToField ignores null.
            this.AddCastleToField(GetCastleRegion(((FieldRegion)aChildRegion)._CastleGuidsOwnedByField[i]));
        }
    }

    /// <summary>
    /// Only counts closed castles at 3 points each, with no pig bonus. For example, two closed
    /// castles out of three give 6.
    /// </summary>
    public override float EvaluateRegionPotentialPointsForPlayer() {
        //estimate points for closed castle
        int pointsPerCastle = CLOSE_CASTLE_IN_FIELD_PTS;
        // Goes through _CastleRegionsOwnedByField, so GUIDs sharing one root are counted once.
        return _CastleRegionsOwnedByField.Where<CastleRegion>(c => c.IsRegionClosed()).ToList<CastleRegion>().Count * pointsPerCastle;
    }

    /// <summary>
    /// The as cast returns null for a missing GUID or for a region of another type.
    /// </summary>
    private CastleRegion GetCastleRegion(int aRegionGUID) {
        CastleRegion castle = this.Board.BoardState.GetRegion(aRegionGUID) as CastleRegion;
        return castle;
    }

    /// <summary>
    /// After this, _CastleGuidsOwnedByField is always non-null and empty, which
    /// CreateMergeableRegionCopy and LogRegionsStats rely on.
    /// </summary>
    public override void ResetRegion() {
        base.ResetRegion();
        if (_CastleGuidsOwnedByField == null) {
            _CastleGuidsOwnedByField = new List<int>();
        } else {
            _CastleGuidsOwnedByField.Clear();
        }
        m_RegionMeepleSlotType = EMeepleSlotType.Field;
    }

    /// <summary>
    /// Creates a copy of this MergeableRegion
    /// </summary>
    /// <returns>Region</returns>
    public override MergeableRegion CreateMergeableRegionCopy() {
        // CreateNew resets the pooled item, so the AddRange below starts from an empty list.
        FieldRegion newCopy = FieldRegion.CreateNew();
        // Only the castle GUID list is copied here; every other field of the copy is whatever
        // ResetRegion leaves.
        newCopy._CastleGuidsOwnedByField.AddRange(this._CastleGuidsOwnedByField);

        return newCopy;
    }

    /// <summary>
    /// Every instance handed out is reset first, whether the pool reused an old one or made a new
    /// one.
    /// </summary>
    public static FieldRegion CreateNew() {
        FieldRegion poolItem = m_Pool.Get();
        poolItem.ResetRegion();
        return poolItem;
    }

    /// <summary>
    /// The region is reset before it goes back to the pool, so pooled items keep no castles.
    /// </summary>
    public override void ToPool() {
        ResetRegion();
        m_Pool.Put(this);
    }

    /// <summary>
    /// A field is given no guaranteed extra points.
    /// </summary>
    public override float EvaluateMinimumAdditionalPoints() {
        return 0;
    }

    protected override void RemoveAt_TileRegionData(int aIndex) {
        base.RemoveAt_TileRegionData(aIndex);
    }

    /// <summary>
    /// Appends a field section after the base stats, listing the parent GUID, the child GUIDs, the
    /// tile data count and the castle GUIDs, and sends it to Debug.Log as a single multi-line
    /// entry.
    /// </summary>
    public override void LogRegionsStats() {
        base.LogRegionsStats();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("--Field--");
        sb.AppendLine();
        sb.Append("GUI:").Append(_GUID);
        sb.AppendLine();
        if (ParentRegion != null) {
            sb.Append("Has Parent: true").Append(" GUID Parent").Append(_ParentRegionGuid);
        } else {
            sb.Append("Has Parent: false");
        }
        sb.AppendLine();
        if (_ChildRegions.Count > 0) {
            sb.Append("Has child data: true ").Append("GUID child: ");
            for (int i = 0; i < _ChildRegions.Count; i++) {
                sb.Append(_ChildRegions[i]).Append(" ");
            }
        } else {
            sb.Append("Has child data: false");
        }
        sb.AppendLine();
        if (_TileRegionData.Count > 0) {
            sb.Append("Has Tile region data: ").Append(_TileRegionData.Count);
        } else {
            sb.Append("Has Tile region data: 0");
        }
        sb.AppendLine();
        // This reads Count with no null check, so it needs the list that ResetRegion creates.
        if (_CastleGuidsOwnedByField.Count > 0) {
            sb.Append("Has Castle: ").Append(_CastleGuidsOwnedByField.Count).Append(" Guid:");
            for (int i = 0; i < _CastleGuidsOwnedByField.Count; i++) {
                sb.Append(_CastleGuidsOwnedByField[i]).Append(" ");
            }
        } else {
            sb.Append("Has Castle: 0");
        }
        Debug.Log(sb);
    }
}
