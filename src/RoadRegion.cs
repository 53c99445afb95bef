using System.Collections.Generic;
using UnityEngine;

public partial class RoadRegion : MergeableRegion
{
    #region Class Attributes

    private static FastPool<RoadRegion> m_Pool = new FastPool<RoadRegion>();

    #endregion // Class Attributes

    #region Public Class Properties

    public static float PotentialPointMultiplier = 0.9f;

    #endregion // Public Class Properties

    #region Attributes

    private int _NumberOfInn;

    #endregion // Attributes

    #region Properties

    public int NumberOnInns
    {
        get {
            return _NumberOfInn;
        }
    }

    #endregion

    #region Constructors

    public RoadRegion() : base()
    {
        RegionType = ERegion.Road;
    }

    public override MergeableRegion CreateMergeableRegionCopy()
    {
        var regionToReturn = RoadRegion.CreateNew();

        regionToReturn.ResetRegion();
        regionToReturn._NumberOfInn = this._NumberOfInn;

        return regionToReturn;
    }

    #endregion Constructors

    #region Class Methods

    /// <summary> Creates a new instance of a Road Region or extract it from the pool. </summary>
    public static RoadRegion CreateNew()
    {
        RoadRegion road = m_Pool.Get();
        road.ResetRegion();

        return road;
    }

    #endregion // Class Methods

    #region Methods

    /// <summary> Resets the Region value. </summary> <seealso cref="ResetRegion" />
    public override void ResetRegion()
    {
        base.ResetRegion();

        m_RegionMeepleSlotType = EMeepleSlotType.Road;
        _NumberOfInn = 0;
    }

    /// <summary> Puts back this instance of Road Region in the pool. </summary>
    public override void ToPool()
    {
        ResetRegion();

        m_Pool.Put( this );
    }

    public override int NumberTilesNeededToClose()
    {
        return 0;
    }

    // When adding/removing inns we must update parent regions
    // We don't need to call different Add/Remove functions for road from GetRootParent...
    // because For E.g.: mRoot.ParentRoot = null; so AddInnOnRoad() in mRoot will not delegate

    /// <summary> Adds an inn on this road region. </summary> <seealso cref="AddInnOnRoad" />
    public void AddInnOnRoad()
    {
        _NumberOfInn++;
        if (ParentRegion != null) {
            ((RoadRegion)ParentRegion).AddInnOnRoad();
        }
    }

    /// <summary> Removes an inn from this road region. </summary> <seealso cref="RemoveInnOnRoad" />
    public void RemoveInnOnRoad()
    {
        _NumberOfInn--;

        if (ParentRegion != null) {
            ((RoadRegion)ParentRegion).RemoveInnOnRoad();
        }
    }

    public void CloseRoadRegion()
    {
        List<CarcPlayer> owners = GetRegionOwners();

        MonoSingleton<AchievementManager>.Instance.CompleteRoad( owners, _TileRegionData.Count, _NumberOfInn > 0 );

        // Sounds
        if (MonoSingleton<SoundManager>.IsInstantiated && !MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading) {
            MonoSingleton<SoundManager>.Instance.PlaySound( ESFXs.CompleteRoad );
        }

        for (int i = 0; i < _TileRegionData.Count; i++) {
            // Make feedback on each road tile
            Tile tTile = MonoSingleton<TileManager>.Instance.GetTileInstance( _TileRegionData[i].m_TileDataKey );
            tTile.ShowScoreFeedback( owners );
            tTile.BeingRoadConstruction( _TileRegionData[ i ].m_MeepleSlot );
        }

        MonoSingleton<GenericEventManager>.Instance.Dispatch( EGlobalEvent.OnRoadCompleted, owners );
    }

    /// <summary>
    ///   Merges the specified ChildRegion with the Current ChildRegion. This merge type only happens to Road and
    ///   City Regions when the
    ///   player is playing and is adding child roads/cities into the game board.
    /// </summary>
    /// <param name="aChildRegion"> The ChildRegion. </param>
    /// <remarks>
    ///   This function with cause ChildRegions to be updated so they know who their ChildRegion is. You should
    ///   not directly call AddTileListToRegion(ChildRegion.Tiles); otherwise the region will not be of the correct
    ///   type, attributes and inn count.
    /// </remarks>
    public override void MergeChildElements( Region aChildRegion )
    {
        base.MergeChildElements( aChildRegion );
        _NumberOfInn += ( (RoadRegion)aChildRegion )._NumberOfInn;
    }

    public override float EvaluateMinimumAdditionalPoints()
    {
        if (_NumberOfInn > 0) {
            return ( GetNbTiles() + _NumberOpenEdge ) * 2;
        }

        return GetNbTiles() + _NumberOpenEdge;
    }

    public override float EvaluateRegionPotentialPointsForPlayer()
    {
        // If it has an Inn (double the value)
        if (_NumberOfInn > 0) {
            if (IsRegionClosed())
                return GetNbTiles() * 2;
            else
                return 0;
        }

        // else, no doubling the value
        return GetNbTiles();
    }

    /// <summary> Gets the value of the Road in points. </summary> <returns> Returns the value in points. </returns>
    public override int GetRegionScore( bool aEndOfGame )
    {
        if (ParentRegion != null) {
            Debug.LogError( "ERROR: we asked a child region to evaluate its worth, this should never happen. " );
        }

        int roadValue = 1;

        // If we have an inn and there is still an open edge we can't give points at all.
        if (_NumberOfInn > 0) {
            if (_NumberOpenEdge > 0) {
                roadValue = 0;
            } else {
                roadValue = 2;
            }
        }

        int roadScore = GetNbTiles() * roadValue;

        return roadScore;
    }

    public override RegionReward EvaluateRegionRewards( bool aEndOfGame )
    {
        RegionReward reward = new RegionReward { m_ScoreType = EScoreType.Road };
        reward.PointsWon = GetRegionScore( aEndOfGame );

        return reward;
    }

    #endregion // Methods
}
