/*
 * Holds every Region of one board in a dictionary keyed by GUID and answers ownership, closure and
 * type queries over it. Mergeable regions form trees through ParentRegion and _ChildRegions, and
 * most queries keep only roots (regions with no parent). MergeRegions joins distinct trees under a
 * newly created parent and raises MergeRegionEvent, while RemoveRegion unlinks a region from its
 * tree. Reset returns every region to its pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;
using System.Text;

public class BoardState
{
    /// <summary>
    /// Arguments are the new parent and the former roots it absorbed.
    /// </summary>
    public Action<MergeableRegion, List<MergeableRegion>> MergeRegionEvent; //First is the Parent that absorbs its children
    /// <summary>
    /// Contains both root and child regions of merge trees.
    /// </summary>
    Dictionary<int, Region> _Regions;
    /// <summary>
    /// Rebuilt in place by CalculateAllRegionsOwnedForAllPlayer, so holders of this reference see
    /// the latest result.
    /// </summary>
    public Dictionary<CarcPlayer, List<Region>> m_RegionsOwnedByPlayerOnlyRoot = new Dictionary<CarcPlayer, List<Region>>();

    public BoardState(bool aIsCopy = false)
    {
        _Regions = new Dictionary<int, Region>();

        IsCopy = aIsCopy;
    }

    public void RaiseMergeRegionEvent(MergeableRegion aParentRegion, List<MergeableRegion> aRegionsMerged)
    {
        // With no subscribers, raising the event does nothing.
        if (MergeRegionEvent != null)
        {
            MergeRegionEvent(aParentRegion, aRegionsMerged);
        }
    }

    bool _IsCopy;
    public bool IsCopy
    {
        get { return _IsCopy; }
        set { _IsCopy = value; }
    }

    public void Reset()
    {
        // Every region goes back to its pool before the dictionary is cleared, so references held
        // elsewhere point at objects that CreateNew may hand out again.
        foreach (KeyValuePair<int, Region> lKeyValuePair in _Regions)
        {
            lKeyValuePair.Value.ToPool();
        }
        _Regions.Clear();

        _IsCopy = false;
    }

    public Region GetRegion(int aRegionGuid)
    {
        // Unknown GUIDs give null instead of throwing.
        return _Regions.ContainsKey(aRegionGuid) ? _Regions[aRegionGuid] : null;
    }

    public List<Region> GetAllRegions()
    {
        // Returns a new list, so callers may modify it without touching the dictionary.
        return _Regions.Values.ToList();
    }

    public List<Region> GetRegionByTile(int aTileDataKey, MeepleSlot aSlot)
    {
        List<Region> lReturnValue = new List<Region>();
        // Linear scan. The result holds every region for which TileRegionExist is true, so it may
        // hold several regions or be empty.
        foreach (Region lRegionValue in _Regions.Values)
        {
            if (lRegionValue.TileRegionExist(aTileDataKey, aSlot))
            {
                lReturnValue.Add(lRegionValue);
            }
        }
        return lReturnValue;
    }

    public void CalculateAllRegionsOwnedForAllPlayer(bool aOnlyRootRegions)
    {
        Dictionary<CarcPlayer, List<Region>> lPlayerIdsOwned = m_RegionsOwnedByPlayerOnlyRoot;
        // The same dictionary is cleared and refilled. Add throws if one player appears under two
        // slot indices.
        lPlayerIdsOwned.Clear();

        // Quick compute of each player owns which region
        foreach (var lInfo in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
        {
            List<Region> lRegionList = GetRegionsOwnedByPlayer((CarcPlayer)lInfo.Value, aOnlyRootRegions);
            lPlayerIdsOwned.Add((CarcPlayer)lInfo.Value, lRegionList);
        }
    }

    /// <summary>
    /// Calls IsPlayerOwnerOfRegion on each region
    /// </summary>
    /// <param name="aPlayer">player to test for</param>
    /// <param name="aOnlyRootRegions">only look at root regions</param>
    /// <returns>list of regions that the player aPlayer owns</returns>
    public List<Region> GetRegionsOwnedByPlayer(CarcPlayer aPlayer, bool aOnlyRootRegions = true)
    {
        // Capacity is preset to the region count, the largest possible result.
        List<Region> lRegionOwnedByPlayer = new List<Region>(_Regions.Count);

        Region lRegion = null;
        foreach (KeyValuePair<int, Region> lRegionKeyValue in _Regions)
        {
            lRegion = lRegionKeyValue.Value;
            if (lRegion.IsPlayerOwnerOfRegion(aPlayer))
            {
                //if we look at the root region and it is actually a child region, dont add it to the list
                //we know its owned because there is a ChildRegion owned
                if (!aOnlyRootRegions || !(lRegion is MergeableRegion) || ((MergeableRegion)lRegion).ParentRegion == null)
                {
                    lRegionOwnedByPlayer.Add(lRegion);
                }
            }
        }
        return lRegionOwnedByPlayer;
    }

    public List<Region> GetRegionsOfTypesOwnedByOtherPlayers(CarcPlayer aMe, List<ERegion> aTypeList, bool aOnlyRootRegions = true)
    {
        List<Region> lRegionOwnedByPlayer = new List<Region>(_Regions.Count);
        foreach (Region lRegionValue in _Regions.Values)
        {
            // Keeps open regions that have at least one owner, none of them aMe, and whose type is
            // in aTypeList. A null aTypeList yields an empty list.
            if (!lRegionValue.GetRegionOwners().Contains(aMe) && lRegionValue.GetRegionOwners().Count > 0 && aTypeList != null && aTypeList.Contains(lRegionValue.RegionType) && !lRegionValue.IsRegionClosed())
            {
                //if we look at the root region and it is actually a child region, dont add it to the list
                //we know its owned because there is a ChildRegion owned
                if (!aOnlyRootRegions || !(lRegionValue is MergeableRegion) || ((MergeableRegion)lRegionValue).ParentRegion == null)
                {
                    lRegionOwnedByPlayer.Add(lRegionValue);
                }
            }
        }
        return lRegionOwnedByPlayer;
    }

    public List<Region> GetRegionsOfTypeOwnedByPlayer(CarcPlayer aPlayer, Type regionType, bool aOnlyRootRegions = true)
    {
        List<Region> lRegionOwnedByPlayer = new List<Region>(_Regions.Count);
        foreach (Region lRegionValue in _Regions.Values)
        {
            // Matches the exact runtime type, so subclasses of regionType are not matched. Unlike
            // the query above, closed regions are included.
            if (regionType == lRegionValue.GetType() && lRegionValue.GetRegionOwners().Contains(aPlayer))
            {
                //if we look at the root region and it is actually a child region, dont add it to the list
                //we know its owned because there is a ChildRegion owned
                if (!aOnlyRootRegions || !(lRegionValue is MergeableRegion) || ((MergeableRegion)lRegionValue).ParentRegion == null)
                {
                    lRegionOwnedByPlayer.Add(lRegionValue);
                }
            }
        }
        return lRegionOwnedByPlayer;
    }

    /// <summary>
    /// Get all non ended regions on the board
    /// </summary>
    public List<Region> GetAllNonClosedRegions(bool aOnlyRootRegions = true)
    {
        List<Region> lNonClosedRegions = new List<Region>();
        foreach (Region region in _Regions.Values)
        {
            //if the region has not been flagged as being done, we add it to the list
            if (!region.IsRegionClosed())
            {
                //if we look at the root region and it is actually a child region, dont add it to the list
                if (!aOnlyRootRegions || !(region is MergeableRegion) || ((MergeableRegion)region).ParentRegion == null)
                {
                    lNonClosedRegions.Add(region);
                }
            }
        }
        return lNonClosedRegions;
    }

    public void AddRegion(Region aRegionToAdd)
    {
        // The indexer replaces any region already stored under that GUID, whereas CreateNewRegion
        // uses Add and throws on a duplicate.
        _Regions[aRegionToAdd.GUID] = aRegionToAdd;
    }

    /// <summary>
    /// Does not return the region to its pool; it only detaches the region from the dictionary and
    /// from its tree.
    /// </summary>
    public void RemoveRegion(Region aRegionToRemove)
    {
        if (aRegionToRemove == null)
        {
            return;
        }
        // Removed from the dictionary first, but children are still looked up through GetRegion
        // below, so they must remain registered.
        _Regions.Remove(aRegionToRemove.GUID);

        if (aRegionToRemove is MergeableRegion)
        {
            MergeableRegion lRemovedRegion = (MergeableRegion)aRegionToRemove;
            if (lRemovedRegion.ParentRegion != null)
            {
                // Update parent
                for (int i = 0; i < lRemovedRegion.ParentRegion._ChildRegions.Count; i++)
                {
                    // Only the first matching GUID is removed from the parent's child list.
                    if (lRemovedRegion.ParentRegion._ChildRegions[i] == lRemovedRegion.GUID)
                    {
                        lRemovedRegion.ParentRegion._ChildRegions.RemoveAt(i);
                        break;
                    }
                }
            }

            // Update children
            for (int i = 0; i < lRemovedRegion._ChildRegions.Count; i++)
            {
                ((MergeableRegion)GetRegion(lRemovedRegion._ChildRegions[i])).ParentRegion = null;
            }
        }
    }

    public void RemoveRegionList(List<Region> aRegionListToRemove)
    {
        // Order matters: removing a parent first turns its children into roots, while removing a
        // child first shrinks the parent's child list.
        for (int i = 0; i < aRegionListToRemove.Count; i++)
        {
            RemoveRegion(aRegionListToRemove[i]);
        }
    }

    public void CloseRegions()
    {
        foreach (Region lRegionValue in _Regions.Values)
        {
            // Every region checks itself, children included.
            lRegionValue.CheckCloseRegion();
        }
    }

    public Region CreateNewRegion(int aRegionAttributes, Board aBoard)
    {
        Region lNewRegion = null;
        // Checks run in priority order, so attributes carrying both Road and Field bits produce a
        // FieldRegion, and any castle-related bit wins over both.
        if (MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Castle) || MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Flag) || MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.ShieldOnCastle))
        {
            lNewRegion = CastleRegion.CreateNew();
        }
        else if (MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Field))
        {
            lNewRegion = FieldRegion.CreateNew();
        }
        else if (MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Road) || MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.RoadCrossing))
        {
            lNewRegion = RoadRegion.CreateNew();
        }
        else if (MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Abbey))
        {
            lNewRegion = AbbeyRegion.CreateNew();
        }
        else if (MaskFlag.HasFlag(aRegionAttributes, (int)ERegion.Garden))
        {
            lNewRegion = GardenRegion.CreateNew();
        }

        if (lNewRegion != null)
        {
            // The new region inherits the board and its deep-copy flag. When no flag matches,
            // nothing is registered and null is returned.
            _Regions.Add(lNewRegion.GUID, lNewRegion);
            lNewRegion.Board = aBoard;
            lNewRegion.IsDeepCopy = aBoard.IsDeepCopy;
        }
        else
        {
            UnityEngine.Debug.LogError("ERROR: Trying to create a region with no valid field attribute. ");
        }
        return lNewRegion;
    }

    public Region CreateNewRegion(Type aRegionType, Board aBoard)
    {
        Region lNewRegion = null;
        // Same creation as above but chosen by exact Type. MergeRegions uses this to build a
        // parent of the merged regions' type.
        if (aRegionType == typeof(CastleRegion))
        {
            lNewRegion = CastleRegion.CreateNew();
        }
        else if (aRegionType == typeof(FieldRegion))
        {
            lNewRegion = FieldRegion.CreateNew();
        }
        else if (aRegionType == typeof(RoadRegion))
        {
            lNewRegion = RoadRegion.CreateNew();
        }
        else if (aRegionType == typeof(AbbeyRegion))
        {
            lNewRegion = AbbeyRegion.CreateNew();
        }
        else if (aRegionType == typeof(GardenRegion))
        {
            lNewRegion = GardenRegion.CreateNew();
        }

        if (lNewRegion != null)
        {
            _Regions.Add(lNewRegion.GUID, lNewRegion);
            lNewRegion.Board = aBoard;
            lNewRegion.IsDeepCopy = aBoard.IsDeepCopy;
        }
        else
        {
            UnityEngine.Debug.LogError("ERROR: Region type is not valid. ");
        }
        return lNewRegion;
    }

    public bool IsRegionOccupied(int aUid)
    {
        // Unknown GUIDs count as unoccupied.
        return _Regions.ContainsKey(aUid) ? _Regions[aUid].IsOccupied() : false;
    }

    public List<Region> GetAllClosedRegions()
    {
        List<Region> lClosedRegions = new List<Region>();
        foreach (var kv in _Regions)
        {
            // Fields are never reported here, whether closed or not.
            if (kv.Value is FieldRegion)
                continue;
            if (!(kv.Value is MergeableRegion) ||
                ((MergeableRegion)kv.Value).ParentRegion == null)
            {
                if (kv.Value.IsRegionClosed())
                {
                    lClosedRegions.Add(kv.Value);
                }
            }
        }
        return lClosedRegions;
    }

    /// <summary>
    /// Called by the ScoreManager when evaluating a regions score
    /// </summary>
    public List<Region> GetAllRootRegions()
    {
        List<Region> lRootRegions = new List<Region>();
        foreach (var kv in _Regions)
        {
            // Keeps non-mergeable regions and mergeable regions that have no parent.
            if (kv.Value is MergeableRegion)
            {
                if (((MergeableRegion)kv.Value).ParentRegion == null)
                {
                    lRootRegions.Add(kv.Value);
                }
            }
            else
            {
                lRootRegions.Add(kv.Value);
            }
        }

        return lRootRegions;
    }

    public Region MergeRegions(Board aBoard, List<int> aGuidsOfRegionsToMerge)
    {
        if (aGuidsOfRegionsToMerge.Count == 0)
        {
            UnityEngine.Debug.LogError("Why would you send an empty list to merge regions together???");
            return null;
        }

        List<MergeableRegion> lRegionsToMerge = new List<MergeableRegion>();

        // GUIDs that are missing or belong to non-mergeable regions are skipped without an error.
        for (int i = 0; i < aGuidsOfRegionsToMerge.Count; i++)
        {
            if (_Regions.ContainsKey(aGuidsOfRegionsToMerge[i]) && _Regions[aGuidsOfRegionsToMerge[i]] is MergeableRegion)
            {
                lRegionsToMerge.Add((MergeableRegion)_Regions[aGuidsOfRegionsToMerge[i]]);
            }
        }

        if (lRegionsToMerge.Count == 0)
        {
            return null;
        }

        // Check if they are all of the same type
        Type regionsType = lRegionsToMerge[0].GetType();
        // Every region must share the first one's concrete type. Otherwise each type is logged and
        // nothing is merged.
        if (!lRegionsToMerge.TrueForAll(r => r.GetType() == regionsType))
        {
            StringBuilder lBuild = new StringBuilder();
            lBuild.Append("You are trying to merge regions that are not all of the same type:\n");
            for (int i = 0; i < lRegionsToMerge.Count; i++)
            {
                lBuild.Append("\tRegion " + i + " has type " + lRegionsToMerge[i].GetType() + "\n");
            }

            UnityEngine.Debug.LogError(lBuild);
            return null;
        }

        // Find all the parent regions of the regions to merge
        List<MergeableRegion> lParentRegions = new List<MergeableRegion>();
        MergeableRegion lParentRegion = null;
        for (int i = 0; i < lRegionsToMerge.Count; i++)
        {
            // Duplicates are dropped, so regions that already share a tree add a single root.
            lParentRegion = lRegionsToMerge[i].GetRootRegion();
            if (!lParentRegions.Contains(lParentRegion))
            {
                lParentRegions.Add(lParentRegion);
            }
        }

        // With fewer than two distinct roots there is nothing to join. For example, GUIDs [4, 7,
        // 9], where 7's root is 4 and 9 is its own root, give roots {4, 9}, so a new parent is
        // created above 4 and 9.
        if (lParentRegions.Count <= 1)
        {
            return null;
        }

        MergeableRegion lNewRegion = null;

        // Create a new parent and add the parent regions as children
        lNewRegion = (MergeableRegion)CreateNewRegion(regionsType, aBoard);
        if (lNewRegion != null)
        {
            // The former roots become children of the new region, which is itself registered as a
            // root.
            lNewRegion.AddChildRegions(lParentRegions);
        }

        // regions to merge have become children of a new parent
        RaiseMergeRegionEvent(lNewRegion, lParentRegions);
        return lNewRegion;
    }
}
