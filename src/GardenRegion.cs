using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GardenRegion : Region {
    // Public Variables
    protected const int NUMBER_REQUIRED_TILE = 9; // The total number of tiles that need to be placed around it (including the middle tile) to have a finished garden


    // Private Variables
    private static FastPool<GardenRegion> m_Pool = new FastPool<GardenRegion>();

    /// <summary>
    /// used to display potentialPointMultiplictor
    /// </summary>
    public static float PotentialPointMultiplier = 0.9f;

    /// <summary>
    /// get the middle tile of the garden
    /// </summary>
    public TileData MiddleTile { get; protected set; }

    /// <summary>
    /// constructor
    /// </summary>
    public GardenRegion() {
        RegionType = ERegion.Garden;
    }


    /// <summary>
    /// return every position that could possibly lead to one open edge (one possible position for a tile to play around the center tile).
    /// </summary>
    /// <returns></returns>
    public override List<BoardPosition> GetFreePositions() {
        List<BoardPosition> tmpFreePositions = new List<BoardPosition>();
        if (MiddleTile != null) {
            for (int x = -1; x <= 1; x++) {
                for (int y = -1; y <= 1; y++) {
                    if (x == 0 && y == 0) { continue; }
                    bool skip = false;
                    foreach (TileRegionData tileRegionData in _TileRegionData) {
                        TileData td = this.Board.GetTileDataByID(tileRegionData.m_TileDataKey);
                        if (td.Position.x == MiddleTile.Position.x + x && td.Position.y == MiddleTile.Position.y + y) {
                            skip = true;
                            break;
                        }
                    }
                    if (!skip) {
                        tmpFreePositions.Add(new BoardPosition(MiddleTile.Position.x + x, MiddleTile.Position.y + y));
                    }
                }
            }
        }
        return tmpFreePositions;
    }

    /// <summary>
    /// get the number of open edge remaing before the region is closed
    /// </summary>
    /// <returns>number of open edge remaning</returns>
    public override int NumberOfOpenEdges() {
        return (NUMBER_REQUIRED_TILE) - (_TileRegionData.Count);
    }

    public override bool IsOccupied() {
        return _Meeples.Count > 0;
    }

    /// <summary>
    /// set the middle tile to the garden region
    /// </summary>
    /// <param name="aMiddleTile">middle tile</param>
    public override void SetMiddleTile(TileData aMiddleTile) {
        MiddleTile = aMiddleTile;
    }

    public override bool IsRegionClosed() {
        return (_TileRegionData.Count >= 9) || m_ForceToClose;
    }

    public override int NumberTilesNeededToClose() {
        return 9 - _TileRegionData.Count;
    }

    public override bool IsBlockedBy(Board aBoard, BoardPosition aBoardPosition) {
        if (MiddleTile != null) {
            BoardPosition distance = MiddleTile.Distance(aBoardPosition);
            return (distance.x <= 1) && (distance.y <= 1);
        } else {
            return false;
        }
    }

    public override Region CreateRegionCopy(Board aBoard) {
        GardenRegion cloneRegion = GardenRegion.CreateNew();
        cloneRegion.IsDeepCopy = true;
        cloneRegion.MiddleTile = aBoard.GetTileDataByID(this.MiddleTile.m_Key);
        return cloneRegion;
    }

    // Pool part

    public static GardenRegion CreateNew() {
        GardenRegion poolItem = m_Pool.Get();
        poolItem.ResetRegion();
        return poolItem;
    }
    public override void ToPool() {
        MiddleTile = null;
        ResetRegion();
        m_Pool.Put(this);
    }

    public override void ResetRegion() {
        base.ResetRegion();
        m_RegionMeepleSlotType = EMeepleSlotType.Garden;
    }
    protected override void Add_TileRegionData(TileRegionData aTileRegionData) {
        if (!IsRegionClosed()) {
            base.Add_TileRegionData(aTileRegionData);
        }
    }

    // Evaluation part
    public override float EvaluateMinimumAdditionalPoints() {
        return NUMBER_REQUIRED_TILE;
    }

    /// <summary>
    /// When the garden is closed, all Tiles of the Garden display a feedback for the owner
    /// </summary>
    protected override void CloseRegion() {
        // Show Score on all Tiles of the Garden Region
        for (int i = 0; i < _TileRegionData.Count; i++) {
            MonoSingleton<TileManager>.Instance.GetTileInstance(_TileRegionData[i].m_TileDataKey).ShowScoreFeedback(GetRegionOwners());
        }

        base.CloseRegion();

        // Play SFX
        if (MonoSingleton<SoundManager>.IsInstantiated && !MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading) {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.CompleteCloister);
        }
    }

    public override int GetRegionScore(bool aEndOfGame) {
        return _TileRegionData.Count;
    }

    public override RegionReward EvaluateRegionRewards(bool aEndOfGame) {
        int pointsFactor = 1;
        return new RegionReward() {
            PointsWon = pointsFactor * _TileRegionData.Count,
            m_ScoreType = EScoreType.Garden
        };
    }

    public override float EvaluateRegionPotentialPointsForPlayer() {
        return _TileRegionData.Count;
    }
}
