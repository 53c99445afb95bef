/*
 * Plain data holders for the AI's evaluation. BlockData records a blocked region, whether the
 * blocker is the AI itself, and counts of possibilities before and after, which start at zero.
 * AttackData groups the positions, edge connection, candidate tiles and scores for one attack on a
 * region.
 */
using UnityEngine;
using System.Collections.Generic;
using Eppy;

public class BlockData
{
    public BlockData(Region aRegion, bool aAmIBlockingMyself)
    {
        NumberOfPossibilitiesBefore = 0;
        NumberOfPossibilitiesAfter = 0;
        RegionBlocked = aRegion;
        AmIBlockingMyself = aAmIBlockingMyself;
}
    public int NumberOfPossibilitiesBefore;
    public int NumberOfPossibilitiesAfter;
    public Region RegionBlocked;
    public bool AmIBlockingMyself;


}

public class AttackData
{
    /// <summary>
    /// Each reference field gets a fresh empty object or list, so callers can write into them
    /// without allocating first. Both Region references start null and RegionType starts at
    /// ERegion.None.
    /// </summary>
    public AttackData()
    {
        Origin = new BoardPosition();
        NextTile = new BoardPosition();
        Target = new BoardPosition();
        EdgeConnection = new EdgeConnect();
        PossibleTileToMakeConnection = new List<TileData>();
        RegionType = ERegion.None;
        Score = 0;
        OriginRegion = null;
        AttackedRegion = null;
        NumberOfTilesMatchingToAttack = 0;
        OwnershipPoints = 0; 
    }

    public BoardPosition Origin;
    public BoardPosition NextTile;
    public BoardPosition Target;
    public EdgeConnect EdgeConnection;
    public List<TileData> PossibleTileToMakeConnection;
    public ERegion RegionType;
    public float Score;
    public Region OriginRegion;
    public Region AttackedRegion;
    public int NumberOfTilesMatchingToAttack;
    public float OwnershipPoints;
}
