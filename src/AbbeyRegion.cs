/*
 * Models a region built around one middle tile that counts as complete once nine tiles are
 * recorded, which matches the 3x3 block that GetFreePositions scans. Instances come from a shared
 * static pool through CreateNew and go back through ToPool, and ResetRegion restores the Abbey
 * slot type on each reuse. Scoring gives one point per recorded tile. Closing fires the
 * achievement, shows score feedback on each recorded tile and plays a sound before the base close
 * logic runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class AbbeyRegion : Region
{
    /// <summary>
    /// Tile count at which the region closes. NumberOfOpenEdges and NumberTilesNeededToClose both
    /// subtract the recorded count from it, so 6 recorded tiles give 3.
    /// </summary>
    protected const int NUMBER_REQUIRED_TILE = 9;

    /// <summary>
    /// Shared by every abbey region: CreateNew takes instances from it and ToPool puts them back.
    /// </summary>
    private static FastPool<AbbeyRegion> m_Pool = new FastPool<AbbeyRegion>();

    public static float PotentialPointMultiplier = 0.9f;

    public  AbbeyRegion()
    {
        RegionType = ERegion.Abbey;
    }

    public TileData MiddleTile { get; protected set; }

    /// <summary>
    /// Returns each of the up to eight neighbour coordinates of MiddleTile whose position matches
    /// no recorded tile. Positions are compared by looking up every recorded key on Board, so the
    /// cost is eight times the recorded count. Returns an empty list while MiddleTile is null.
    /// </summary>
    public override List<BoardPosition> GetFreePositions()
    {
        List<BoardPosition> lPositions = new List<BoardPosition>();

        if (MiddleTile != null)
        {
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (i == 0 && j == 0)
                        continue;

                    bool lContains = false;

                    foreach (var item in _TileRegionData)
                    {
                        TileData lTileRegionTile = Board.GetTileDataByID(item.m_TileDataKey);
                        if (lTileRegionTile.Position.x == MiddleTile.Position.x + i &&
                            lTileRegionTile.Position.y == MiddleTile.Position.y + j)
                        {
                            lContains = true;
                            break;
                        }
                    }

                    if (!lContains)
                    {
                        BoardPosition lPos = new BoardPosition(MiddleTile.Position.x + i, MiddleTile.Position.y + j);
                        lPositions.Add(lPos);
                    }
                }
            }
        }

        return lPositions;
    }

    protected override void Add_TileRegionData(TileRegionData aTileRegionData)
    {
        // Once the region is closed, whether full or forced, further tiles are dropped.
        if (!IsRegionClosed())
        {
            base.Add_TileRegionData(aTileRegionData);
        }
    }

    public override int NumberOfOpenEdges()
    {
        return NUMBER_REQUIRED_TILE - _TileRegionData.Count;
    }

    public override bool IsOccupied()
    {
        return _Meeples.Count > 0;
    }

    public override void SetMiddleTile(TileData aMiddleTile)
    {
        MiddleTile = aMiddleTile;
    }

    public override bool IsRegionClosed()
    {
        // With m_ForceToClose set, the region reports closed with fewer than nine tiles.
        return _TileRegionData.Count >= NUMBER_REQUIRED_TILE || m_ForceToClose;
    }

    public override bool IsBlockedBy(Board aBoard, BoardPosition aBoardPosition)
    {
        if (MiddleTile != null)
        {
            BoardPosition lDist = MiddleTile.Distance(aBoardPosition);
            // True when both components returned by Distance are at most 1, so the position falls
            // in the block around the middle tile.
            return lDist.x <= 1 && lDist.y <= 1;
        }
        return false;
    }

    public override int NumberTilesNeededToClose()
    {
        return NUMBER_REQUIRED_TILE - _TileRegionData.Count;
    }

    /// <summary>
    /// The copy gets only the deep-copy flag and the middle tile, looked up by key on the given
    /// board. MiddleTile must therefore be set before copying.
    /// </summary>
    public override Region CreateRegionCopy(Board aBoard)
    {
        AbbeyRegion lRet = AbbeyRegion.CreateNew();

        lRet.IsDeepCopy = true;

        lRet.MiddleTile = aBoard.GetTileDataByID(MiddleTile.m_Key);

        return lRet;
    }

    public override void ResetRegion()
    {
        base.ResetRegion();
        // Runs after the base reset so that every pooled instance handed out is typed Abbey again.
        m_RegionMeepleSlotType = EMeepleSlotType.Abbey;
    }

    public static AbbeyRegion CreateNew()
    {
        AbbeyRegion lRet = m_Pool.Get();
        lRet.ResetRegion();
        return lRet;
    }

    public override void ToPool()
    {
        // Cleared so that a reused instance does not keep the previous tile.
        MiddleTile = null;
        ResetRegion();
        m_Pool.Put(this);
    }

    public override float EvaluateMinimumAdditionalPoints()
    {
        // A constant that does not depend on the tiles already recorded.
        return 9;
    }

    protected override void CloseRegion()
    {
        // Owners are read before base.CloseRegion runs.
        MonoSingleton<AchievementManager>.Instance.CompleteAbbey(GetRegionOwners());

        // Tile region owners is at 0 only when the other player forecloses the game
        if (GetRegionOwners().Count != 0)
        {
            for (int i = 0; i < _TileRegionData.Count; i++)
            {
                MonoSingleton<TileManager>.Instance.GetTileInstance(_TileRegionData[i].m_TileDataKey).ShowScoreFeedback(GetRegionOwners());
            }
        }

        base.CloseRegion();

        // Skipped while a saved game is loading.
        if (MonoSingleton<SoundManager>.IsInstantiated && !MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.CompleteCloister, null);
    }

    public override RegionReward EvaluateRegionRewards(bool aEndOfGame)
    {
        // aEndOfGame makes no difference here: 7 recorded tiles give 7 points whether the game has
        // ended or not.
        int lAbbeyPoints = 1;

        return new RegionReward()
        {
            PointsWon = lAbbeyPoints * _TileRegionData.Count,
            m_ScoreType = EScoreType.Abbey
        };
    }

    public override int GetRegionScore(bool aEndOfGame)
    {
        return _TileRegionData.Count;
    }

    public override float EvaluateRegionPotentialPointsForPlayer()
    {
        return _TileRegionData.Count;
    }
}
