/*
 * Regions form a tree in which each region stores its parent and child regions as GUIDs, and those
 * GUIDs are looked up through the board state. Merging a child copies its meeples, tile data,
 * flags, open-edge count and open-edge list into the parent. Changes to meeples, tiles,
 * attributes, edge counters and edge lists apply to the region first, then repeat on each ancestor
 * in turn, so the top region holds the combined data. The closed and occupied checks defer to the
 * parent, so the root answers for the whole merged group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

/// <summary>
/// A common base class to RoadRegion and CityRegion.
/// Both are region that can merge together
/// </summary>
public abstract class MergeableRegion : Region
{
    /// <summary>
    /// A value of -1 marks no parent; ResetRegion writes -1 here, and so does the setter when given
    /// null.
    /// </summary>
    protected int _ParentRegionGuid; //the parent of this region
    /// <summary>
    /// May stay null until ResetRegion or CreateRegionCopy creates it.
    /// </summary>
    public List<int>  _ChildRegions { get; protected set; } //the children of this region
    /// <summary>
    /// Entries are appended without a duplicate check, so the same edge can appear more than once.
    /// </summary>
    public List<EdgeData> _OpenEdges = new List<EdgeData>();      // potential next tile position

    /// <summary>
    /// This counter is kept separately from _OpenEdges.Count, and the two are updated by different
    /// methods. IsRegionClosed treats a value of zero or below as closed.
    /// </summary>
    public int _NumberOpenEdge { get; protected set; }

    /// <summary>
    /// It is changed only by SetTotalEdge, copying and reset, and is never passed on to parents.
    /// </summary>
    public int _TotalNumberEdge { get; protected set; }

    //this is done that way to be able to set a region of type RegionBase to a parent
    public MergeableRegion ParentRegion
    {
        get
        {
            // The GUID is looked up on every access, and the result is null whenever the found
            // region is not a MergeableRegion.
            return Board.BoardState.GetRegion(_ParentRegionGuid) as MergeableRegion;
        }
        set
        {
            // The setter accepts null, which clears the parent, or a parent of exactly the same
            // runtime type. A parent of any other type leaves the stored GUID unchanged and only
            // logs an error.
            if(this == null || value == null  || this.GetType() == value.GetType())
            {
                _ParentRegionGuid = value == null ? -1 : value.GUID;
            }
            else
            {
                if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion)
                    Debug.LogError("ERROR: Trying to add a region of type " + value.GetType() + " to a region of type " + this.GetType());
            }
        }
    }

    protected MergeableRegion()
    {
    }

    public MergeableRegion GetRootRegion()
    {
        // Follows parent links upward until it reaches a region with no resolvable parent, so the
        // links must not form a cycle.
        return ParentRegion == null ? this : ParentRegion.GetRootRegion();
    }

    #region common functions

    public abstract MergeableRegion CreateMergeableRegionCopy();

    public override Region CreateRegionCopy(Board aBoard)
    {
        // The subclass supplies the new instance, and the fields shared by all regions are copied
        // onto it here.
        MergeableRegion copyRegion = CreateMergeableRegionCopy();

        copyRegion.IsDeepCopy = true;
        // Only the parent's GUID is carried over, through the same runtime-type check as any other
        // assignment.
        copyRegion.ParentRegion = ParentRegion;

        // A null child list on the source is replaced here so the copy loop can run, which also
        // changes the source.
        if (_ChildRegions == null)
        {
            _ChildRegions = new List<int>();
        }

        // A list the subclass already created is reused but cleared, so the copy ends up with
        // exactly the source's child GUIDs.
        if (copyRegion._ChildRegions != null)
        {
            copyRegion._ChildRegions.Clear();
        }
        else
        {
            copyRegion._ChildRegions = new List<int>();
        }

        foreach (var region in _ChildRegions)
        {
            copyRegion._ChildRegions.Add(region);
        }

        // The same reuse-or-create step is applied to the open edges before the source's entries
        // are appended.
        if (copyRegion._OpenEdges != null)
        {
            copyRegion._OpenEdges.Clear();
        }
        else
        {
            copyRegion._OpenEdges = new List<EdgeData>();
        }

        for (int i = 0; i < _OpenEdges.Count; i++)
        {
            copyRegion._OpenEdges.Add(_OpenEdges[i]);
        }

        // Both counters are copied as they are rather than recomputed from the edge list.
        copyRegion._NumberOpenEdge = _NumberOpenEdge;
        copyRegion._TotalNumberEdge = _TotalNumberEdge;
        
        return copyRegion;
    }

    public override void ResetRegion()
    {
        if (_ChildRegions != null)
        {
            _ChildRegions.Clear();
        }
        else
        {
            _ChildRegions = new List<int>();
        }
        _NumberOpenEdge = 0;
        _TotalNumberEdge = 0;
        _OpenEdges.Clear();
        // _ParentRegionGuid is set to -1 here, so after a reset ParentRegion resolves as no parent
        // and this region acts as a root.
        _ParentRegionGuid = -1;
        _OpenEdges.Clear();

        base.ResetRegion();
    }

    public override int NumberOfOpenEdges()
    {
        // This counts list entries, which can differ from the _NumberOpenEdge counter.
        return _OpenEdges != null ? _OpenEdges.Count : 0;
    }

    /// <summary>
    /// Compares the two child lists as sets, ignoring order and repeats; for example, [1,2,2]
    /// against [2,1] returns true, because each GUID on either side appears on the other.
    /// </summary>
    public bool HasSameChildRegions(MergeableRegion aOtherRegion)
    {
        foreach (var childRegion in _ChildRegions)
        {
            if (!aOtherRegion._ChildRegions.Exists((r) => { return r == childRegion; }))
            {
                return false;
            }
        }
        foreach (var childRegion in aOtherRegion._ChildRegions)
        {
            if (!_ChildRegions.Contains(childRegion))
            {
                return false;
            }
        }
        return true;
    }

    public override bool IsRegionClosed()
    {
        // A child reports its root's state; for example, a child whose own count is 0 under a
        // parent with a count of 2 returns false.
        return ParentRegion == null ? _NumberOpenEdge <= 0 : ParentRegion.IsRegionClosed();
    }

    public override bool IsBlockedBy(Board aBoard, BoardPosition aBoardPosition)
    {
        // A region with no open edges is never blocked. Otherwise the result is true when the
        // position is a free cell next to any tile of the region.
        if (_NumberOpenEdge > 0)
        {
            for (int i = 0; i < _TileRegionData.Count; i++)
            {
                List<BoardPosition> allAdjacentFreePosition = Board.GetAllAdjacentFreePositions(aBoard, aBoard.GetTileDataByID(_TileRegionData[i].m_TileDataKey).Position);

                for (int j = 0; j < allAdjacentFreePosition.Count; j++)
                {
                    if (allAdjacentFreePosition[j].x == aBoardPosition.x && allAdjacentFreePosition[j].y == aBoardPosition.y)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// To be able to know in which case the tile is
    /// </summary>
    protected ETileEdge GetTouchingEdge(TileData aTileData, BoardPosition aBoardPosition)
    {
        BoardPosition distance = aTileData.Distance(aBoardPosition);

        // Only offsets of exactly one step along one axis give an edge: (0,1) gives Top and (-1,0)
        // gives Left, while diagonals such as (1,-1) and the same cell (0,0) stay None.
        ETileEdge edger = ETileEdge.None;
        int x = distance.x;
        int y = distance.y;

        //we want to know if the tile close to us is in fact touching us
        if (x >= -1 && x <= 1 && y >= -1 && y <= 1)
        {
            if (x == 0)
            {
                if (y == 1)
                    edger = ETileEdge.Top;
                else if (y == -1)
                    edger = ETileEdge.Bottom;
            }
            else if (y == 0)
            {
                if (x == 1)
                    edger = ETileEdge.Right;
                else if (x == -1)
                    edger = ETileEdge.Left;
            }
        }

        return edger;
    }

    public void IncrementNumberOfEdges(int aEdgeIncrement)
    {
        // The same amount is added to every ancestor; for example, +2 on a grandchild raises its
        // parent and grandparent by 2 each.
        _NumberOpenEdge += aEdgeIncrement;
        if (ParentRegion != null)
        {
            ParentRegion.IncrementNumberOfEdges(aEdgeIncrement);
        }
    }


    public void DecrementNumberOfEdges(int aEdgeDecrement)
    {
        // Mirrors IncrementNumberOfEdges: the amount is subtracted here and from every ancestor.
        _NumberOpenEdge -= aEdgeDecrement;
        if (ParentRegion != null)
        {
            ParentRegion.DecrementNumberOfEdges(aEdgeDecrement);
        }
    }

    public void SetTotalEdge(int aTotal)
    {
        // Unlike the open-edge counter, the total is not passed on to parents.
        _TotalNumberEdge = aTotal;
    }

    /// <summary>
    /// Close every child region of this region
    /// </summary>
    protected override void CloseRegion()
    {
        // Each child GUID must resolve on the board, because the result of GetRegion is used
        // without a null check.
        foreach (var childRegion in _ChildRegions)
        {
            GetRegion(childRegion).CloseRegion();
        }
    }

    #endregion

    #region This region is about adding or removing a region to a existing region and see what the consequence are

    /// <summary>
    /// Merge all child regions with this region
    /// </summary>
    /// <param name="aNewChildrenRegions"></param>
    public virtual void AddChildRegions(List<MergeableRegion> aNewChildrenRegions)
    {
        // Children are merged one at a time, so each one goes through the full AddChildRegion
        // sequence.
        for (int i = 0; i < aNewChildrenRegions.Count; i++)
        {
            AddChildRegion(aNewChildrenRegions[i]);
        }
    }

    /// <summary>
    /// Add a child region in this region and update the combined flags.
    /// The combined flags are used to save extra informations about this region.
    /// Ex: City has a crown, city has 2 pennants, road has a cattle crossing, road is part of a dungeion, etc...
    /// </summary>
    /// <param name="aNewChild"></param>
    public virtual void AddChildRegion(MergeableRegion aNewChild)
    {
        // The order is: record the GUID, set the child's parent, merge meeples and tiles, combine
        // flags, raise the counter by the child's open count, then append the child's edges. The
        // last two steps also reach this region's ancestors.
        _ChildRegions.Add(aNewChild.GUID);

        aNewChild.ParentRegion = this;
        MergeChildElements(aNewChild);

        RegionAttributes.CombineFlags(aNewChild.RegionAttributes.FlagValue);
        IncrementNumberOfEdges(aNewChild._NumberOpenEdge);
        OpenEdges(aNewChild._OpenEdges);
    }

    public virtual void MergeChildElements(Region aChildRegion)
    {
        // Meeples are skipped if already present, and tile data is skipped when the same tile key
        // and meeple slot pair already exists.
        foreach (var child in aChildRegion._Meeples)
        {
            if (!_Meeples.Contains(child))
            {
                _Meeples.Add(child);
            }
        }

        foreach (var child in aChildRegion._TileRegionData)
        {
            if (!TileRegionExist(child.m_TileDataKey, child.m_MeepleSlot))
            {
                Add_TileRegionData(child);
            }
        }
    }

    /// <summary>
    /// get the region according to it's GUID.
    /// </summary>
    /// <param name="aRegionGuid"></param>
    /// <returns></returns>

    protected MergeableRegion GetRegion(int aRegionGuid)
    {
        // Needs Board to be set; without it the method logs an error and returns null.
        if (Board != null)
        {
            return Board.BoardState.GetRegion(aRegionGuid) as MergeableRegion;
        }
        else
        {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion)
                Debug.LogError("Board is null");
            return null;
        }
    }

    public override void AddRegionAttribute(ETileAttribute aAttributeToAdd)
    {
        int attributeToAdd = (int)aAttributeToAdd;
        // The flag is added only if missing, but the call still goes up to the parent, so
        // ancestors receive it even when this region already had it.
        if (!RegionAttributes.HasFlag(attributeToAdd))
        {
            RegionAttributes.AddFlag(attributeToAdd);
        }

        if (ParentRegion != null)
        {
            ParentRegion.AddRegionAttribute(aAttributeToAdd);
        }
    }

    public override void AddMeepleToRegion(MeepleData aMeepleToAddToRegion)
    {
        // A duplicate add logs an error and returns early, so the meeple is not passed on to
        // ancestors in that case.
        if (_Meeples.Contains(aMeepleToAddToRegion))
        {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion)
                Debug.LogError("!!! Meeple already added to this region, this should never happen !!!");
            return;
        }
        _Meeples.Add(aMeepleToAddToRegion);
        if (ParentRegion != null)
        {
            ParentRegion.AddMeepleToRegion(aMeepleToAddToRegion);
        }
    }

    public override void RemoveMeepleFromRegion(MeepleData aMeepleToRemoveFromRegion)
    {
        // Removing a meeple that is absent logs an error and stops without reaching the ancestors.
        if (!_Meeples.Contains(aMeepleToRemoveFromRegion))
        {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogRegion)
                Debug.LogError("!!! Meeple is not in this region, call to this function should never happen !!!");
            return;
        }
        _Meeples.Remove(aMeepleToRemoveFromRegion);
        if (ParentRegion != null)
        {
            ParentRegion.RemoveMeepleFromRegion(aMeepleToRemoveFromRegion);
        }
    }

    public override void RemoveTileFromRegion(int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot)
    {
        // The base removal runs first, then the same removal repeats up the parent chain.
        base.RemoveTileFromRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
        if (ParentRegion != null)
        {
            ParentRegion.RemoveTileFromRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
        }
    }

    public override void AddTileToRegion(int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot)
    {
        // The tile is added here through the base method, then the same add repeats on each
        // ancestor.
        base.AddTileToRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
        if (ParentRegion != null)
        {
            ParentRegion.AddTileToRegion(aTileDataKeyToAddToRegion, aMeepleSlot);
        }
    }

    public override bool IsOccupied()
    {
        // Only the root's meeple list decides the answer, and it includes descendants' meeples
        // because adds are passed upward.
        return ParentRegion != null ? ParentRegion.IsOccupied() : _Meeples.Count > 0;
    }

    #endregion

    #region region about edges

    public void OpenEdges(List<EdgeData> tEdgeList)
    {
        // The same source list is appended here and then passed to the parent, so each ancestor
        // gains the same entries.
        for (int i = 0; i < tEdgeList.Count; i++)
        {
            _OpenEdges.Add(tEdgeList[i]);
        }

        if (ParentRegion != null)
        {
            ParentRegion.OpenEdges(tEdgeList);
        }
    }

    public override List<BoardPosition> GetFreePositions()
    {
        // Each open edge yields one position, so a position shared by several edges appears
        // several times.
        List<BoardPosition> freePositions = new List<BoardPosition>();

        for (int i = 0; i < _OpenEdges.Count; i++)
        {
            freePositions.Add(_OpenEdges[i].FreePosition);
        }

        return freePositions;
    }

    public void CloseEdges(List<EdgeData> tCloseEdge)
    {
        for (int i = 0; i < tCloseEdge.Count; i++)
        {
            // Matches are gathered into a pooled list before removal so that _OpenEdges is not
            // changed while it is being scanned. Every entry matching both the free position and
            // the tile key is removed, and the pooled list is returned afterwards.
            List<EdgeData> temp = FastPoolUtil.GetListEdgeData();
            for (int j = 0; j < _OpenEdges.Count; j++)
            {
                if (_OpenEdges[j].FreePosition.Equals(tCloseEdge[i].FreePosition) && _OpenEdges[j].TileDataKey == tCloseEdge[i].TileDataKey)
                {
                    temp.Add(_OpenEdges[j]);
                }
            }

            for (int j = 0; j < temp.Count; j++)
            {
                _OpenEdges.Remove(temp[j]);
            }
            FastPoolUtil.Put(temp);
        }

        // The parent repeats the removal on its own list; the _NumberOpenEdge counters are not
        // touched here and are adjusted through DecrementNumberOfEdges.
        if (ParentRegion != null)
        {
            ParentRegion.CloseEdges(tCloseEdge);
        }
    }
    #endregion
}
