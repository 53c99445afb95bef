/*
 * Abstract base for a board region: it tracks the tiles (TileRegionData pairs of tile key and
 * meeple slot) and the meeples it contains, derives owners from weighted meeple counts, and runs
 * the close sequence, while subclasses supply scoring and closure tests. GetRewardsPerRegionOwners
 * joins GetRegionOwners with the subclass's EvaluateRegionRewards. The tile and meeple lists are
 * created only by ResetRegion, so an instance must be reset before use, as the pooled factories
 * do. m_RegionOwners and m_RegionOwnersCache are scratch buffers shared by every ownership method,
 * so each call overwrites the previous result. CheckCloseRegion and ForceCloseRegion both funnel
 * into Internal_CheckCloseRegion, which marks the region closed, calls the CloseRegion hook, then
 * either defers to a merge parent or raises OnRegionClosed.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Region
{
    /// <summary>
    /// Static, so one subscriber list serves every region; it is raised only when AddTileToRegion
    /// stores a new entry.
    /// </summary>
    public static System.Action<Region, int> OnTileAddedToRegion;

    public EMeepleSlotType m_RegionMeepleSlotType;
    /// <summary>
    /// Per-instance subscribers; Internal_CheckCloseRegion drops them for a mergeable child that
    /// has a parent, so only the parent's subscribers hear about the close.
    /// </summary>
    public System.Action<Region> OnRegionClosed;
    public bool PointsHaveBeenDistributed;

    public MaskFlag RegionAttributes;
    public ERegion RegionType;

    /// <summary>
    /// Replaced by IntGuid.GetNew on every ResetRegion; CreateDeepCopy copies it, so a copy shares
    /// its original's identity.
    /// </summary>
    protected int _GUID;
    private bool _IsDeepCopy;
    protected bool m_ForceToClose;
    protected RegionReward m_HighestRewards;

    [SerializeField]
    private Board m_Board;
    /// <summary>
    /// Set by Internal_CheckCloseRegion and checked by CheckCloseRegion and ForceCloseRegion so the
    /// close sequence runs once; ResetRegion clears it.
    /// </summary>
    private bool mRegionAlreadyClosed;

    /// <summary>
    /// Single list returned by GetRegionOwners; every call clears and refills it, so callers must
    /// not keep it across calls.
    /// </summary>
    private List<CarcPlayer> m_RegionOwners = new List<CarcPlayer>();
    /// <summary>
    /// Weighted meeple totals indexed directly by LocalPlayerID, so an ID outside 0 to 6 throws
    /// IndexOutOfRangeException.
    /// </summary>
    private float[] m_RegionOwnersCache = new float[7];

    #region Constructors

    /// <summary>
    /// _TileRegionData and _Meeples stay null here; ResetRegion creates them.
    /// </summary>
    public Region()
    {
        m_HighestRewards = new RegionReward();
        RegionAttributes = new MaskFlag();
    }

    public abstract Region CreateRegionCopy( Board aBoard );

    #endregion Constructors

    #region Virtual Properties

    public abstract float EvaluateMinimumAdditionalPoints();

    /// <summary>     Returns the number of points this region is worth right now for a player. </summary>
    public abstract float EvaluateRegionPotentialPointsForPlayer();

    public abstract RegionReward EvaluateRegionRewards(bool aEndOfGame);

    public abstract int GetRegionScore(bool aEndOfGame);

    public abstract bool IsOccupied();

    public abstract bool IsRegionClosed();

    public abstract int NumberTilesNeededToClose();

    public abstract void ToPool();

    public abstract List<BoardPosition> GetFreePositions();

    public abstract int NumberOfOpenEdges();

    #endregion Virtual Properties

    #region Methods

    /// <summary>
    /// Returns true as soon as any free position matches a dead tile on both x and y; matching is
    /// by coordinates, not by object identity.
    /// </summary>
    public bool IsBlockedByDeadTile(Board aBoard, List<BoardPosition> aDeadTileList)
    {
        List<BoardPosition> freePositions = GetFreePositions();
        foreach (BoardPosition position in freePositions) {
            if (aDeadTileList.Find(tDeadTile => tDeadTile.x == position.x && tDeadTile.y == position.y) != null) {
                return true;
            }
        }

        return false;
    }

    #endregion Methods

    #region Properties

    public List<MeepleData> _Meeples { get; protected set; }
    public List<TileRegionData> _TileRegionData { get; protected set; }

    public bool IsDeepCopy
    {
        get {
            return this._IsDeepCopy;
        }
        set {
            if (this._IsDeepCopy != value) {
                this._IsDeepCopy = value;
            }
        }
    }

    public Board Board
    {
        get {
            return m_Board;
        }
        set {
            // Only logs when region debug logging is enabled; a null board is still stored.
            if (value == null && ApplicationManager.useDebugLog
                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion) {
                Debug.LogError( "Region :: set Board is null" );
            }

            m_Board = value;
        }
    }

    public int GUID
    {
        get {
            return _GUID;
        }
    }

    #endregion Properties

    #region Events

    /// <summary>
    /// Compares exact runtime types, so a subclass of aType does not match; both regions must be
    /// non-null.
    /// </summary>
    public static bool IsBothOfType( Region aRegion1, Region aRegion2, System.Type aType )
    {
        return aRegion1.GetType() == aType && aRegion2.GetType() == aType;
    }

    /// <summary> Raise the On Tile Added To Region event. </summary> <param name="aTileDataKey"> The Tile key. </param>
    public static void RaiseOnTileAddedToRegion( Region aRegion, int aTileDataKey )
    {
        if (OnTileAddedToRegion != null)
            OnTileAddedToRegion( aRegion, aTileDataKey );
    }

    #endregion Events

    #region Methods

    /// <summary>
    ///   This will activate or deactivate the MeepleRegionViewer (3D primitive) for all of the Meeple slots in this
    ///   region.
    /// </summary>
    /// <param name="aActivate">
    ///   Set to true to activate the viewers for all the Meeples slots in this region. False to deactivate the
    ///   viewers.
    /// </param>
    public void ActivateRegionViewer( bool aActivate, bool aForceRefresh = false )
    {
        // Each slot is activated with the current owner list, recomputed per entry by
        // GetRegionOwners.
        for (int i = 0; i < _TileRegionData.Count; i++) {
            if (aActivate) {
                _TileRegionData[i].m_MeepleSlot.ActivateRegionViewer( GetRegionOwners(), aForceRefresh );
            } else {
                _TileRegionData[i].m_MeepleSlot.DeactivateRegionViewer( aForceRefresh );
            }
        }
    }

    // protected virtual for override in derived class
    /// <summary> Add TileRegionData. </summary> <param name="aTileRegionData"> The TileRegionData. </param>
    protected virtual void Add_TileRegionData( TileRegionData aTileRegionData )
    {
        // No duplicate check here; AddTileToRegion performs it before calling this.
        _TileRegionData.Add( aTileRegionData );
    }

    /// <summary> AddRange TileRegionData. </summary> <param name="aTileRegionDataList"> List of Tile. </param>
    protected virtual void AddRange_TileRegionData( List<TileRegionData> aTileRegionDataList )
    {
        // redirection to force all added items pass through virtual Add_TileRegionData
        foreach (TileRegionData tileRegionData in aTileRegionDataList) {
            // Going through the virtual single-item add lets a subclass override see every entry,
            // including those copied by CreateDeepCopy.
            Add_TileRegionData( tileRegionData );
        }
    }

    protected virtual void Remove_TileRegionData( TileRegionData aTileRegionData )
    {
        _TileRegionData.Remove( aTileRegionData );
    }

    protected virtual void RemoveAt_TileRegionData( int aIndex )
    {
        _TileRegionData.RemoveAt( aIndex );
    }

    /// <summary> Adds the meeples in parameter aMeeplesToAdd to the region. </summary>
    /// <param name="aMeeplesToAdd"> List of MeepleData. </param>
    public void AddMeeplesToRegion( List<MeepleData> aMeeplesToAdd )
    {
        foreach (MeepleData meepleData in aMeeplesToAdd) {
            AddMeepleToRegion( meepleData );
        }
    }

    /// <summary> Adds the meeple in parameter to this region. </summary> <param name="aMeepleToAddToRegion"> The meeple. </param>
    public virtual void AddMeepleToRegion( MeepleData aMeepleToAddToRegion )
    {
        // A duplicate meeple is ignored rather than stored twice, so the weighted totals never
        // count one meeple twice.
        if (_Meeples.Contains( aMeepleToAddToRegion )) {
            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion) {
                Debug.LogError( "!!! Meeple already added to this region, this should never happen !!!" );
            }

            return;
        }

        _Meeples.Add( aMeepleToAddToRegion );
    }

    /// <summary> Adds a tile attribute to the attributes of the region. </summary>
    /// <param name="aAttributeToAdd"> The attribute value. </param>
    public virtual void AddRegionAttribute( ETileAttribute aAttributeToAdd )
    {
        // The enum value is used directly as the flag bits, so each attribute is added at most
        // once.
        int attributeFlag = (int)aAttributeToAdd;
        if (RegionAttributes.HasFlag( attributeFlag ) == false)
            RegionAttributes.AddFlag( attributeFlag );
    }

    /// <summary> Adds a list of FeatureType in parameter. </summary>
    public void AddRegionAttributes( List<ETileAttribute> aAttributesToAdd )
    {
        int count = aAttributesToAdd.Count;
        for (int i = 0; i < count; i++) {
            AddRegionAttribute( aAttributesToAdd[i] );
        }
    }

    /// <summary> Adds a list of tiles to this region, without Meeple Slots. </summary>
    public void AddTileListToRegion( List<TileData> aTileListToAddToRegion )
    {
        int count = aTileListToAddToRegion.Count;
        for (int i = 0; i < count; i++) {
            // Entries get a null slot; the same key added twice with no slot is skipped by the
            // duplicate check.
            AddTileToRegion( aTileListToAddToRegion[i].m_Key, null );
        }
    }

    /// <summary> Adds the tile in parameter to this region. </summary>
    /// <param name="aTileDataKeyToAddToRegion"> The tile key. </param>
    public virtual void AddTileToRegion( int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot )
    {
        // Identity is the pair of key and slot: tile 5 with slot A and tile 5 with slot B become
        // two entries, while a second tile 5 with slot A is skipped.
        if (TileRegionExist( aTileDataKeyToAddToRegion, aMeepleSlot ))
            return;

        Add_TileRegionData( new TileRegionData( aTileDataKeyToAddToRegion, aMeepleSlot ) );
        // Fired after the entry is stored, and only for new entries.
        RaiseOnTileAddedToRegion( this, aTileDataKeyToAddToRegion );
    }

    public void CheckCloseRegion()
    {
        // If the region was marked closed but the subclass no longer reports it closed, the mark
        // is cleared (only on the main thread) so the region can close again later.
        if (!IsRegionClosed() && mRegionAlreadyClosed && MonoSingleton<GameManager>.Instance.Game.IsMainThread) {
            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion) {
                Debug.LogError( "DEBUG SAM_CASTLE_BUG Region::CheckCloseRegion REGION SHOULD NOT BE ALREADY CLOSED, this patch avoids problems later in the game" + GUID );
            }

            mRegionAlreadyClosed = false;
        }

        // Runs the close sequence only on the transition from open to closed.
        if (IsRegionClosed() == false || mRegionAlreadyClosed) {
            return;
        }

        Internal_CheckCloseRegion();
    }

    public Region CreateDeepCopy( Board aBoard )
    {
        // The subclass creates the new instance; its lists must already exist for the copies below
        // to work.
        Region DeepCopy = CreateRegionCopy( aBoard );

        // Only references are copied, so the copy and the original share the same TileRegionData
        // and MeepleData objects in separate lists.
        DeepCopy.AddRange_TileRegionData( _TileRegionData );
        DeepCopy._Meeples.AddRange( _Meeples );

        DeepCopy._GUID = GUID;
        DeepCopy.m_Board = aBoard;
        DeepCopy.RegionType = RegionType;
        DeepCopy.PointsHaveBeenDistributed = PointsHaveBeenDistributed;
        // Copies the flag value instead of sharing the MaskFlag object, so attribute changes on
        // the copy do not reach the original.
        DeepCopy.RegionAttributes.FlagValue = RegionAttributes.FlagValue;
        DeepCopy.m_ForceToClose = m_ForceToClose;
        DeepCopy.IsDeepCopy = true;
        // Carries the closed mark over so the copy does not re-run the close sequence.
        DeepCopy.UpdateRegionAlreadyClosed( this.mRegionAlreadyClosed );

        return DeepCopy;
    }

    /// <summary> Makes all the Meeples from the _Meeple list disapear from screen. If a Meeple in the list is pointing
    /// to null this function will throw an exception. </summary> <param name="aOwner"> The owner. </param>
    public void DisapearAllMeeples( CarcPlayer aOwner = null )
    {
        // With a null aOwner every meeple is hidden; otherwise only that owner's meeples. Meeples
        // without a MeepleObject are skipped.
        for (int i = 0; i < _Meeples.Count; i++) {
            if (aOwner != null && aOwner != _Meeples[ i ].Owner) {
                continue;
            }

            if (_Meeples[ i ].MeepleObject != null) {
                _Meeples[ i ].MeepleObject.gameObject.SetActive( false );
            }
        }
    }

    public void ForceCloseRegion()
    {
        // A region already closed is not closed again.
        if (mRegionAlreadyClosed)
            return;

        // Sets the force flag for the subclass, then runs the close sequence directly without
        // consulting IsRegionClosed.
        m_ForceToClose = true;
        Internal_CheckCloseRegion();
    }

    /// <summary> Gets the middle of the Region. </summary> <returns> The Middle. </returns>
    public Vector3 GetMiddle()
    {
        // Builds the x/z bounding box of the tile instances, then returns the position of the tile
        // nearest its center, not the center itself.
        Vector2 min;
        Vector2 max;

        min.x = 10000;
        min.y = 10000;
        max.x = -10000;
        max.y = -10000;

        foreach (TileRegionData data in _TileRegionData) {
            Tile tileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance( data.m_TileDataKey );
            if (tileInstance == null) {
                continue;
            }

            if (tileInstance.transform.position.x < min.x)
                min.x = tileInstance.transform.position.x;

            if (tileInstance.transform.position.z < min.y)
                min.y = tileInstance.transform.position.z;

            if (tileInstance.transform.position.x > max.x)
                max.x = tileInstance.transform.position.x;

            if (tileInstance.transform.position.z > max.y)
                max.y = tileInstance.transform.position.z;
        }

        // With no tile instances found the sentinels cancel out: (10000 + -10000) / 2 gives the
        // origin, which is then returned unchanged.
        Vector3 middle = new Vector3( ( min.x + max.x ) / 2, 0, ( min.y + max.y ) / 2 );

        float dist = 99999;

        Vector3 tZero = middle;
        foreach (TileRegionData tile in _TileRegionData) {
            Tile tileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance( tile.m_TileDataKey );
            if (tileInstance == null) {
                continue;
            }

            // Example: tiles at x 0, 2 and 10 give a center of 5; tile 2 is 3 away and tile 10 is
            // 5 away, so tile 2's position is returned.
            float tDist = Vector3.Distance( middle, tileInstance.transform.position );
            if (tDist < dist) {
                dist = tDist;
                tZero = tileInstance.transform.position;
            }
        }

        return tZero;
    }

    /// <summary>
    /// Players are matched by LocalPlayerID; EMeepleType.None counts every meeple type.
    /// </summary>
    public int GetNumberMeeplesInRegion( NordadexPlayer aPlayer, EMeepleType aMeepleType = EMeepleType.None )
    {
        int count = 0;
        foreach (MeepleData val in _Meeples) {
            if (val.Owner.LocalPlayerID == aPlayer.LocalPlayerID) {
                if (aMeepleType == EMeepleType.None || aMeepleType == val.MeepleType)
                    count++;
            }
        }

        return count;
    }

    /// <summary> Gets the middle Meeple of a Region. Used for non-shared regions, so zeppelins and wagons. </summary>
    /// <returns> The Middle Meeple Position. </returns>
    public Vector3 GetRegionMiddleMeeple( CarcPlayer aOwner = null )
    {
        // Center of the bounding box of the meeple slot positions, optionally only aOwner's
        // meeples; with no matching meeple the result is the origin.
        Vector2 min;
        Vector2 max;

        min.x = 10000;
        min.y = 10000;
        max.x = -10000;
        max.y = -10000;

        foreach (MeepleData val in _Meeples) {
            if (aOwner != null && aOwner != val.Owner) {
                continue;
            }

            if (min.x > val.MeepleSlot.transform.position.x) {
                min.x = val.MeepleSlot.transform.position.x;
            }

            if (min.y > val.MeepleSlot.transform.position.z) {
                min.y = val.MeepleSlot.transform.position.z;
            }

            if (max.x < val.MeepleSlot.transform.position.x) {
                max.x = val.MeepleSlot.transform.position.x;
            }

            if (max.y < val.MeepleSlot.transform.position.z) {
                max.y = val.MeepleSlot.transform.position.z;
            }
        }

        Vector3 middle = new Vector3( ( min.x + max.x ) / 2, 0, ( min.y + max.y ) / 2 );

        return middle;
    }

    /// <summary> Tells whether the player is one of the owners of the Region. </summary> <returns> True if the player owns the Region. </returns>
    public bool IsPlayerOwnerOfRegion( CarcPlayer aPlayer )
    {
        // True when the player's weighted total equals the highest total, so ties make several
        // owners. Example: a big follower (2) against two followers (2) makes both players owners.
        int meepleCount = _Meeples.Count;
        if (meepleCount == 0) {
            return false;
        }

        int playerCount = m_RegionOwnersCache.Length;
        for (int i = 0; i < playerCount; i++) {
            m_RegionOwnersCache[ i ] = 0;
        }

        bool hasPoints = false;
        float playerPoints = 0;
        MeepleData currentMeeple = null;
        for (int i = 0; i < meepleCount; i++) {
            float tPoints = 0;
            currentMeeple = _Meeples[ i ];
            // Followers and abbots weigh 1, big followers 2, every other meeple type 0.
            switch (currentMeeple.MeepleType) {
            case EMeepleType.Follower:
            case EMeepleType.Abbot:
                tPoints = 1;
                break;
            case EMeepleType.BigFollower:
                tPoints = 2;
                break;
            default:
                break;
            }

            // Zero-weight meeples are left out, so a player holding only those has no ownership.
            if (tPoints <= 0)
                continue;

            m_RegionOwnersCache[ currentMeeple.Owner.LocalPlayerID ] += tPoints;

            if (currentMeeple.Owner == aPlayer) {
                playerPoints += tPoints;
                hasPoints = true;
            }
        }

        if (hasPoints == false)
            return false;

        // Determine the highest score.
        float maxValue = 0;
        for (int i = 0; i < playerCount; i++) {
            if (m_RegionOwnersCache[ i ] > maxValue)
                maxValue = m_RegionOwnersCache[ i ];
        }

        // playerPoints > 0 is already guaranteed once hasPoints is true.
        return playerPoints == maxValue && playerPoints > 0;
    }

    /// <summary>
    /// Returns the highest weighted total of any player, or 0 without meeples. It clears
    /// m_RegionOwners without refilling it. Example: one follower for player 0 and a big follower
    /// for player 1 returns 2.
    /// </summary>
    public virtual float GetOwnershipPoints()
    {
        m_RegionOwners.Clear();
        if (_Meeples.Count == 0) {
            return 0;
        }

        for (int i = 0; i < m_RegionOwnersCache.Length; i++) {
            m_RegionOwnersCache[ i ] = 0;
        }

        float points = 0;
        // With at least one meeple every total is 0 or more, so -1 is always replaced.
        float maxOwners = -1;
        for (int i = 0; i < _Meeples.Count; i++) {
            switch (_Meeples[ i ].MeepleType) {
            case EMeepleType.Follower:
            case EMeepleType.Abbot:
                points += 1f;
                break;
            case EMeepleType.BigFollower:
                points += 2f;
                break;
            default:
                break;
            }

            m_RegionOwnersCache[ _Meeples[ i ].Owner.LocalPlayerID ] += points;

            // Reset so each meeple adds only its own weight.
            points = 0f;
            if (m_RegionOwnersCache[ _Meeples[ i ].Owner.LocalPlayerID ] > maxOwners) {
                maxOwners = m_RegionOwnersCache[ _Meeples[ i ].Owner.LocalPlayerID ];
            }
        }

        return maxOwners;
    }

    /// <summary>
    /// Returns every player whose weighted total equals the highest positive total, mapped from
    /// index to player through GameInfo. Example: totals [1, 2, 2, 0, ...] return players 1 and 2.
    /// </summary>
    public List<CarcPlayer> GetRegionOwners()
    {
        m_RegionOwners.Clear();
        if (_Meeples.Count == 0) {
            return m_RegionOwners;
        }

        for (int i = 0; i < m_RegionOwnersCache.Length; i++) {
            m_RegionOwnersCache[ i ] = 0;
        }

        for (int i = 0; i < _Meeples.Count; i++) {
            float points = 0;
            switch (_Meeples[ i ].MeepleType) {
            case EMeepleType.Follower:
            case EMeepleType.Abbot:
                points += 1;
                break;
            case EMeepleType.BigFollower:
                points += 2;
                break;
            default:
                break;
            }

            if (points > 0)
                m_RegionOwnersCache[ _Meeples[ i ].Owner.LocalPlayerID ] += points;
        }

        // Determine the highest score.
        float maxValue = 0;
        for (int i = 0; i < m_RegionOwnersCache.Length; i++) {
            if (m_RegionOwnersCache[ i ] > maxValue)
                maxValue = m_RegionOwnersCache[ i ];
        }

        // If only zero-weight meeples are present the list stays empty.
        if (maxValue > 0) {
            CarcGameInfo gameInfo = MonoSingleton<GameManager>.Instance.GameInfo;
            // Build the list with the highest score.
            for (int i = 0; i < m_RegionOwnersCache.Length; i++) {
                if (m_RegionOwnersCache[ i ] == maxValue)
                    m_RegionOwners.Add( gameInfo.GetCarcPlayer( i ) );
            }
        }

        return m_RegionOwners;
    }

    public bool IsOwner( CarcPlayer aPlayer )
    {
        // Goes through GetRegionOwners, so it also overwrites the shared owner list.
        List<CarcPlayer> tOwners = GetRegionOwners();
        if (tOwners != null && tOwners.Count > 0) {
            for (int tIndex = 0; tIndex < tOwners.Count; tIndex++) {
                if (tOwners[ tIndex ].LocalPlayerID == aPlayer.LocalPlayerID) {
                    return true;
                }
            }
        }

        return false;
    }

    // may be overriden
    /// <summary> Gets the players that have a meeple in the Region. </summary> <returns> Players. </returns>
    public virtual List<CarcPlayer> GetRegionPlayers()
    {
        // Returns a new list on each call with every meeple owner in first-seen order, without
        // duplicates and regardless of meeple weight.
        List<CarcPlayer> players = new List<CarcPlayer>();
        if (_Meeples.Count == 0) {
            return players;
        }

        foreach (MeepleData meeple in _Meeples) {
            if (!players.Contains( meeple.Owner ))
                players.Add( meeple.Owner );
        }

        return players;
    }

    protected virtual void UpdateRewards()
    {
        // Recreates the reward holder if it is missing before computing owner rewards.
        if (m_HighestRewards == null)
            m_HighestRewards = new RegionReward();

        GetRewardsPerRegionOwners();
    }

    public virtual List<Eppy.Tuple<CarcPlayer, RegionReward>> GetRewardsPerRegionOwners( bool aEndOfGame = false )
    {
        if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion) {
            Debug.Log( "Region::GetRewardsPerRegionOwners " + aEndOfGame );
        }

        List<Eppy.Tuple<CarcPlayer, RegionReward>> highestRewards = new List<Eppy.Tuple<CarcPlayer, RegionReward>>();

        List<CarcPlayer> regionOwners = GetRegionOwners();
        int numOwners = regionOwners.Count;

        //	Compute the reward for the owners.
        if (numOwners > 0) {
            // Evaluated once, and the same RegionReward object is paired with every tied owner, so
            // a change to one pair's reward shows in all of them.
            RegionReward reward = EvaluateRegionRewards( aEndOfGame );

            for (int i = 0; i < numOwners; ++i) {
                highestRewards.Add( new Eppy.Tuple<CarcPlayer, RegionReward>( regionOwners[ i ], reward ) );
            }

            return highestRewards;
        }

        return highestRewards;
    }

    /// <summary>   Query if this region contains tileData at distance of the region. </summary>
    /// <param name="aTile">    The tile. </param>
    /// <param name="distance"> The distance. </param>
    /// <returns>   True if tile in region at distance of region, false if not. </returns>
    public bool IsTileInRegionAtDistanceOfRegion( TileData aTile, int distance )
    {
        // True if any tile of the region is within distance of aTile (inclusive) by
        // TileData.Distance; each key is looked up on the region's board.
        TileData tmpTileData = null;
        foreach (TileRegionData data in _TileRegionData) {
            tmpTileData = m_Board.GetTileDataByID( data.m_TileDataKey );
            if (TileData.Distance( tmpTileData.Position, aTile.Position ) <= distance) {
                return true;
            }
        }

        return false;
    }

    public void RaiseOnRegionClosed()
    {
        if (OnRegionClosed != null)
            OnRegionClosed( this );
    }

    public virtual void RemoveMeepleFromRegion( MeepleData aMeepleToRemoveFromRegion )
    {
        // Removing an absent meeple is ignored and only logged.
        if (!_Meeples.Contains( aMeepleToRemoveFromRegion )) {
            if (ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogRegion) {
                Debug.LogError( "!!! Meeple is not in this region, call to this function should never happen !!!" );
            }

            return;
        }

        _Meeples.Remove( aMeepleToRemoveFromRegion );
    }

    /// <summary> Removes the tile from this region. </summary> <param name="aTileDataKeyToAddToRegion"> The tile key. </param>
    public virtual void RemoveTileFromRegion( int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot )
    {
        // Both key and slot must match; only the first matching entry is removed, and a missing
        // one is ignored.
        int tileRegionIndex = GetTileRegionIndex( aTileDataKeyToAddToRegion, aMeepleSlot );

        if (tileRegionIndex == -1)
            return;

        RemoveAt_TileRegionData( tileRegionIndex );
    }

    /// <summary>
    ///   Resets the region so it can be reused from the pool.
    /// </summary>
    public virtual void ResetRegion()
    {
        // A new identity on each reset, so a pooled region never reuses its former GUID.
        _GUID = IntGuid.GetNew();
        RegionAttributes.ClearAllFlags();
        // if _TileRegionData is pointing to the same List than one of its copies this will break all those regions!
        if (_TileRegionData == null)
            _TileRegionData = new List<TileRegionData>();
        else
            _TileRegionData.Clear();

        // The same as _TileRegionData above
        if (_Meeples == null)
            _Meeples = new List<MeepleData>();
        else
            _Meeples.Clear();

        // Only clears the shared owner buffer; the weight cache is zeroed by whichever ownership
        // method runs next.
        m_RegionOwners.Clear();

        RegionAttributes.ClearAllFlags();
        m_ForceToClose = false;
        m_RegionMeepleSlotType = EMeepleSlotType.None;
        mRegionAlreadyClosed = false;
        IsDeepCopy = false;

        PointsHaveBeenDistributed = false;
    }

    /// <summary>
    /// Empty hook for subclasses that track a middle tile.
    /// </summary>
    public virtual void SetMiddleTile( TileData aMiddleTile )
    {
    }

    /// <summary>
    /// Shows a pooled floating score over the meeple's slot and returns it to the pool after 1
    /// second. An aScore of -1, or an Abbey or Garden region, falls back to GetRegionScore with the
    /// game-over state.
    /// </summary>
    public void SpawnPointFX( MeepleData aMeepleData, int aScore = -1 )
    {
        RegionScore regScore = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject( EPooledObject.ERegionScore )
            .GetComponent<RegionScore>();

        if (aScore != -1 && RegionType != ERegion.Abbey && RegionType != ERegion.Garden) {
            regScore.SetTextAmount( aScore.ToString() );
        } else {
            regScore.SetTextAmount( GetRegionScore( MonoSingleton<GameManager>.Instance.Game.GameFlow.IsGameOver() ).ToString() );
        }

        // Raised 0.3 above the slot and scaled to 0.01, with the label colored like the meeple.
        regScore.transform.position = aMeepleData.MeepleSlot.gameObject.transform.position;
        regScore.transform.position += new Vector3( 0, 0.3f, 0 );
        regScore.transform.localScale = Vector3.one * 0.01f;
        regScore.SetTextColor( aMeepleData.MeepleColor );

        // The sound is skipped while a saved game is loading.
        if (MonoSingleton<SoundManager>.IsInstantiated && !MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading) {
            MonoSingleton<SoundManager>.Instance.PlaySound( ESFXs.PointsScored );
        }

        LeanTween.delayedCall( 1, () => {
            MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject( regScore.gameObject );
        } );
    }

    /// <summary>
    /// Every tile shows score feedback, but a point effect spawns only for aOwner's first meeple;
    /// with a null aOwner no point effect spawns.
    /// </summary>
    public void SpawnPointFXForAllMeeples( CarcPlayer aOwner = null )
    {
        for (int i = 0; i < _TileRegionData.Count; i++) {
            Tile tTileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance(_TileRegionData[i].m_TileDataKey);
            tTileInstance.ShowScoreFeedback( GetRegionOwners() );
        }

        foreach (MeepleData meeple in _Meeples) {
            if (aOwner != null && aOwner == meeple.Owner) {
                SpawnPointFX( meeple );
                break;
            }
        }
    }

    public bool TileRegionExist( int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot )
    {
        return GetTileRegionIndex( aTileDataKeyToAddToRegion, aMeepleSlot ) != -1;
    }

    protected virtual void CloseRegion()
    {
    }

    /// <summary>
    /// Linear scan that returns the first index matching both key and slot, or -1.
    /// </summary>
    protected int GetTileRegionIndex( int aTileDataKeyToAddToRegion, MeepleSlot aMeepleSlot )
    {
        for (var i = 0; i < _TileRegionData.Count; i++) {
            if (_TileRegionData[ i ].m_TileDataKey == aTileDataKeyToAddToRegion && _TileRegionData[ i ].m_MeepleSlot == aMeepleSlot) {
                return i;
            }
        }

        return -1;
    }

    protected void Internal_CheckCloseRegion()
    {
        // The mark is set before the CloseRegion hook runs, so any CheckCloseRegion reached from
        // the hook returns early.
        UpdateRegionAlreadyClosed( true );
        CloseRegion();
        // A merged child with a parent hands closing to the parent and does not raise its own
        // event.
        if (this is MergeableRegion &&
            ((MergeableRegion)this).ParentRegion != null) {
            ( (MergeableRegion)this ).ParentRegion.CheckCloseRegion();
            this.OnRegionClosed = null;
            return;
        }

        RaiseOnRegionClosed();
    }

    private void UpdateRegionAlreadyClosed( bool aIsRegionClosed )
    {
        mRegionAlreadyClosed = aIsRegionClosed;
    }

    /// <summary>
    /// Default for regions that cannot be blocked; subclasses may override it.
    /// </summary>
    public virtual bool IsBlockedBy( Board aBoard, BoardPosition aBoardPosition )
    {
        return false;
    }

    /// <summary> Gets the nb tiles. </summary> <returns> The nb tiles. </returns>
    protected int GetNbTiles()
    {
        // Counts distinct tile keys, because one tile can appear once per slot. Example: entries
        // (5, A), (5, B) and (8, null) count as 2 tiles.
        List<int> tilesKeyList = new List<int>();

        for (int i = 0; i < _TileRegionData.Count; i++) {
            if (!tilesKeyList.Contains( _TileRegionData[ i ].m_TileDataKey )) {
                tilesKeyList.Add( _TileRegionData[ i ].m_TileDataKey );
            }
        }

        return tilesKeyList.Count;
    }

    public virtual void LogRegionsStats()
    {
        Debug.Log( "Region::LogRegionsStats ---------------------------------------------------------------------------" );
    }

    /// <summary>
    /// True if any meeple in the region has the given type, whatever its weight in ownership.
    /// </summary>
    public bool HasMeepleType( EMeepleType aMeepleType )
    {
        foreach (MeepleData m in _Meeples) {
            if (m.MeepleType == aMeepleType) {
                return true;
            }
        }

        return false;
    }
    #endregion Methods
}
