/*
 * TileData holds one tile's state: board position, rotation as the edge at top, one connection
 * type per edge, and a 7x7 grid of TileLine rows of TileSection bit masks. CanConnect maps the
 * board side facing a neighbour through both rotations and compares edge types, adding river-turn
 * rules from RiverTurnOrientation and CanConnectRiverTurn when both tiles are River version.
 * CanEdgeConnect walks the grid recursively from the middle cell of one edge toward another edge.
 * CreateCopy fills a pooled TileData and either builds new lines or overwrites the lines that
 * instance already has. RiverTurnOrientation writes into one array field and returns it.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

[Serializable]
public class TileData  {

    public int m_RefCount = 0;

    [SerializeField]
    protected BoardPosition m_Pos = null;
    public string m_Name = string.Empty;
    [SerializeField]
    private ETileEdge m_EdgeAtTop = ETileEdge.Top;
    /// <summary>
    /// Indexed by edge in the tile's unrotated frame. CanConnect adds the rotation to a board-side
    /// index before reading it, so entry i faces board side i only when m_EdgeAtTop is at value 0.
    /// </summary>
    public ETileSectionType[] m_EdgeConnections; // 0 = Top, 1 = Left, 2 = Bottom, 3 = Right

    /// <summary>
    /// Rows of the section grid, with row 0 on the top edge and column 0 on the left edge of the
    /// unrotated tile. The array starts with null rows, and CreateCopy treats a null first row as
    /// meaning no lines exist yet.
    /// </summary>
    public TileLine[] m_TileGrid = new TileLine[GRIDLENGTH];
    public const int GRIDLENGTH = 7;
    public const int GRIDMIDDLE = 3;

    /// <summary>
    /// Shared buffer returned by RiverTurnOrientation. Every call overwrites and returns this same
    /// array, so a caller that keeps the result sees it change on the next call for this tile.
    /// </summary>
    private ETileEdge[] m_RiverTurnOrientation = new ETileEdge[] {ETileEdge.None,ETileEdge.None };

    public bool IsStartingTile = false;
    public bool IsEndTile= false; 

    //Avoid SerializationStack
    [NonSerialized]
    public bool IsInPool = false;

    //Allow us to know if this data is real or virtual
    public bool IsCopy = false;

    //Multiplayer
    //===========
    [HideInInspector]
    public int m_Key;

    public EGameVersion GameVersion;

    // extensions providing several meeple at a time
    public MeepleSlot[] m_MeepleSlot;
    //Added to ease ScoreAgent
    public ETileType TileType;
    /// <summary>
    /// Flag value passed to MaskFlag.HasFlag when RiverTurnOrientation tests grid cells.
    /// </summary>
    private int m_TileSectionTypeRiver = 4;

    public TileData()
    {

    }

    private bool _IsCopy
    {
        get
        {
            return this.IsCopy;
        }
        set
        {
            this.IsCopy = value;
        }
    }

    public BoardPosition Position
    {
        get { return m_Pos; }
        set { m_Pos = value; }
    }


    public ETileEdge Rotation
    {
        get { return m_EdgeAtTop; }
        set { m_EdgeAtTop = value; }
    }

    /// <summary>
    /// Advances only m_EdgeAtTop, one step with wrap-around; for example value 3 becomes (3 + 1) %
    /// 4 = 0. The section grid is not touched here; RotateSection rearranges it separately.
    /// </summary>
    public void Rotate()
    {
        m_EdgeAtTop = (ETileEdge)(((int)m_EdgeAtTop + 1) % 4);
    }

    /// <summary>
    /// check if two tile can connect
    /// </summary>
    /// <param name="aOtherTile"></param>
    /// <returns></returns>
    public bool CanConnect(TileData aOtherTileData)
    {
        // The tiles never connect when this tile has no position, when the other tile is null, or
        // when the other tile has no position.
        if (m_Pos == null || aOtherTileData == null)
            return false;

        BoardPosition lOtherPos = aOtherTileData.Position;
        if (lOtherPos == null)
            return false;

        int lIndexPos = -1;
        int lIndexOtherPos = -1;

        // Works out which side faces the other tile, using 0 = Top, 1 = Left, 2 = Bottom, 3 =
        // Right. An other tile with larger x is on this tile's side 3 and touches its own side 1;
        // larger y gives sides 0 and 2. The x comparison wins when both coordinates differ, and
        // equal positions return false.
        if(m_Pos.x < lOtherPos.x)
        {
            lIndexPos = 3;
            lIndexOtherPos = 1;
        }
        else if(m_Pos.x > lOtherPos.x)
        {
            lIndexPos = 1;
            lIndexOtherPos = 3;
        }
        else if(m_Pos.y < lOtherPos.y)
        {
            lIndexPos = 0;
            lIndexOtherPos = 2;
        }
        else if(m_Pos.y > lOtherPos.y)
        {
            lIndexPos = 2;
            lIndexOtherPos = 0;
        }
        else
        {
            return false;
        }

        // Converts board sides to stored edge indices by adding each tile's rotation. For example,
        // this tile's side 3 with m_EdgeAtTop at value 1 reads m_EdgeConnections[(3 + 1) % 4] =
        // [0], and the other tile's side 1 with rotation 2 reads its [3].
        lIndexPos = (lIndexPos + ((int)m_EdgeAtTop)) %4;
        lIndexOtherPos = (lIndexOtherPos + ((int)aOtherTileData.m_EdgeAtTop)) %4;

        // River rules apply only when both tiles are River version; a mixed pair falls back to
        // plain equality of the two edge types.
        if (this.GameVersion == EGameVersion.River 
            && aOtherTileData.GameVersion == this.GameVersion)
        {
            ETileSectionType lOtherSection = aOtherTileData.m_EdgeConnections[lIndexOtherPos];

            // The other tile's edge must itself be river, so two matching non-river edges between
            // river tiles are rejected.
            if (lOtherSection != ETileSectionType.River)
                return false;

            // When both tiles are river turns, their relative rotation must also pass
            // CanConnectRiverTurn before the edge types are compared.
            if (IsRiverTurn() && aOtherTileData.IsRiverTurn() && !CanConnectRiverTurn (aOtherTileData))
            {
                return false;
            }

            return (this.m_EdgeConnections[lIndexPos] == lOtherSection);
        }
        else
            return (this.m_EdgeConnections[lIndexPos] == aOtherTileData.m_EdgeConnections[lIndexOtherPos]);
    }
    /// <summary>
    /// Test if a Tile with a river turn can conect with another river Tile with river turn
    /// </summary>
    /// <param name="aOtherTileData"></param>
    /// <returns></returns>
    public bool CanConnectRiverTurn (TileData aOtherTileData)
    {
        // Returns false unless both tiles are River version. The checks below compare the turn
        // shapes from RiverTurnOrientation, which reads the unrotated grid, and reject certain
        // rotation differences between the two tiles.
        if (this.GameVersion != EGameVersion.River || aOtherTileData.GameVersion != EGameVersion.River)
            return false;

        ETileEdge[] lCurrentOrientation = RiverTurnOrientation();
        ETileEdge[] lOtherOrientation = aOtherTileData.RiverTurnOrientation();
        int lEdgeCount = 4;
        // Two Top/Right turns are rejected when the other tile's rotation is one or three steps
        // from this one, for example this at value 0 and the other at 1 or 3. An even difference
        // passes.
        if (lCurrentOrientation[0] == ETileEdge.Top && lCurrentOrientation[1] == ETileEdge.Right)
        {
            if (lOtherOrientation[0] == ETileEdge.Top && lOtherOrientation[1] == ETileEdge.Right)
            {
                if((int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 1) % lEdgeCount) || (int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 3) % lEdgeCount))
                {
                    return false;
                }

            }
            // Top/Right against Top/Left is rejected for equal rotations or a difference of two,
            // for example this at 1 and the other at (1 + 2) % 4 = 3.
            if (lOtherOrientation[0] == ETileEdge.Top && lOtherOrientation[1] == ETileEdge.Left)
            {
                if (aOtherTileData.Rotation == (this.m_EdgeAtTop) || (int)aOtherTileData.Rotation == ((int)this.m_EdgeAtTop+2)%lEdgeCount)
                {
                    return false;
                }
            }
            if (lOtherOrientation[0] == ETileEdge.Bottom && lOtherOrientation[1] == ETileEdge.Left)
            {
                if ((int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 1) % lEdgeCount) || (int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 3) % lEdgeCount))
                {
                    return false;
                }
            }
        }
        // Pairs with no rule here fall through to the final true. These include two Top/Left
        // turns, two Bottom/Left turns, and any tile whose orientation is None.
        if (lCurrentOrientation[0] == ETileEdge.Top && lCurrentOrientation[1] == ETileEdge.Left)
        {
            if (lOtherOrientation[0] == ETileEdge.Top && lOtherOrientation[1] == ETileEdge.Right)
            {
                if (aOtherTileData.Rotation == (this.m_EdgeAtTop) || (int)aOtherTileData.Rotation == ((int)this.m_EdgeAtTop + 2) % lEdgeCount)
                {
                    return false;
                }
            }
            if (lOtherOrientation[0] == ETileEdge.Bottom && lOtherOrientation[1] == ETileEdge.Left)
            {
                if (aOtherTileData.Rotation == (this.m_EdgeAtTop) || (int)aOtherTileData.Rotation == ((int)this.m_EdgeAtTop + 2) % lEdgeCount)
                {
                    return false;
                }
            }
        }
        if (lCurrentOrientation[0] == ETileEdge.Bottom && lCurrentOrientation[1] == ETileEdge.Left)
        {
            if (lOtherOrientation[0] == ETileEdge.Top && lOtherOrientation[1] == ETileEdge.Right)
            {
                if ((int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 1) % lEdgeCount) || (int)aOtherTileData.Rotation == (((int)this.m_EdgeAtTop + 3) % lEdgeCount))
                {
                    return false;
                }
            }
            if (lOtherOrientation[0] == ETileEdge.Top && lOtherOrientation[1] == ETileEdge.Left)
            {
                if (aOtherTileData.Rotation == (this.m_EdgeAtTop) || (int)aOtherTileData.Rotation == ((int)this.m_EdgeAtTop + 2) % lEdgeCount)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Retrieve the slot of sectionType that can receive meeple
    /// </summary>
    public List<MeepleSlot> GetMeepleSlotsOfType(ETileSectionType sectionType)
    {
        // Keeps each slot whose region section has the requested flag, looking the section up
        // through Tile.GetSection with the slot's m_AssociatedRegion. A new list is built on every
        // call, and m_MeepleSlot must be set because Where throws on a null source.
        return m_MeepleSlot.Where(m => MaskFlag.HasFlag(Tile.GetSection(this, m.m_AssociatedRegion).m_TileSectionType, (int)sectionType)).ToList();
    }

    /// <summary>
    /// Moves two steps round the four edges; for example value 3 gives (3 + 2) % 4 = 1.
    /// </summary>
    public static ETileEdge GetOppositeEdge(ETileEdge aEdge)
    {
        return (ETileEdge)(((int)aEdge + 2) % 4);
    }


    public int Distance(TileData aTileData)
    {
        return Distance(this, aTileData);
    }

    /// <summary>
    /// Calculate the distance between this and aPosition. Remark that this method introduces garbaging. To avoid the garbaging can use the other method.
    /// </summary>
    /// <param name="aPosition">the position</param>
    /// <returns></returns>
    public BoardPosition Distance(BoardPosition aPosition)
    {
        // The result comes from FastPoolUtil's pool and holds the absolute difference on each
        // axis; for example positions (2, 5) and (4, 1) give (2, 4). m_Pos must be set.
        BoardPosition distance = FastPoolUtil.GetBoardPosition();
        distance.x = Mathf.Abs(m_Pos.x - aPosition.x);
        distance.y = Mathf.Abs(m_Pos.y - aPosition.y);
        return distance;
    }

    public static int Distance(TileData aTileData1, TileData aTileData2)
    {
        // Chebyshev distance: the larger of the two axis differences. Diagonal neighbours are
        // therefore at 1, and (0, 0) to (2, 5) gives 5. Both tiles need a position.
        return Mathf.Max(Mathf.Abs(aTileData1.Position.x - aTileData2.Position.x), Mathf.Abs(aTileData1.Position.y - aTileData2.Position.y));
    }

    public static int Distance(BoardPosition aPosition1, BoardPosition aPosition2)
    {
        return Mathf.Max(Mathf.Abs(aPosition1.x - aPosition2.x), Mathf.Abs(aPosition1.y - aPosition2.y));
    }

    public TileSection GetMiddleTileSection(ETileEdge aEdge)
    {
        // Adds the rotation to the requested edge so the lookup happens in the unrotated grid,
        // then takes the middle cell of that edge's row or column. Returns null when the mapped
        // value is none of the four edges.
        switch ((ETileEdge)(((int)aEdge + (int)m_EdgeAtTop) % 4))
        {
            case ETileEdge.Top: return m_TileGrid[0].m_TileLine[GRIDMIDDLE];
            case ETileEdge.Bottom: return m_TileGrid[GRIDLENGTH - 1].m_TileLine[GRIDMIDDLE];
            case ETileEdge.Left: return m_TileGrid[GRIDMIDDLE].m_TileLine[0];
            case ETileEdge.Right: return m_TileGrid[GRIDMIDDLE].m_TileLine[GRIDLENGTH - 1];
        }

        return null;
    }

    /// <summary>
    /// Grid size for the edge walk. It must equal GRIDLENGTH, because m_TileGrid and each TileLine
    /// are sized by that constant.
    /// </summary>
    private const int GRID = 7;

    /// <summary>
    /// Region values without a case give ETileSectionType.None.
    /// </summary>
    public static ETileSectionType ConvertRegionToTileSectionFlag(ERegion aRegion)
    {
        switch (aRegion)
        {
            case ERegion.Castle:
                return ETileSectionType.Castle;
            case ERegion.Road:
                return ETileSectionType.Road;
            case ERegion.Field:
                return ETileSectionType.Field;
            case ERegion.Garden:
                return ETileSectionType.Garden;
            case ERegion.Abbey:
                return ETileSectionType.Abbey;
            default:
                return ETileSectionType.None;
        }
    }

    /// <summary>
    /// Tests whether a path of cells carrying aRegion's flag links the middle cell of aStart to any
    /// cell on aEnd. Edges are taken in the unrotated grid: unlike GetMiddleTileSection,
    /// m_EdgeAtTop is not applied.
    /// </summary>
    public bool CanEdgeConnect(ETileEdge aStart, ETileEdge aEnd, ERegion aRegion)
    {
        ETileSectionType lSection = ConvertRegionToTileSectionFlag(aRegion);
        Vector2 gridPosition = GetTileGridPositionOnEdge(aStart);
        // The grid is indexed by row then column, so y selects the TileLine and x selects the cell
        // within it.
        int typeFlag = m_TileGrid[(int)gridPosition.y].m_TileLine[(int)gridPosition.x].m_TileSectionType;
        if (MaskFlag.HasFlag(typeFlag, (int)lSection))
        {
            return CheckNextTileGrid(aStart, aEnd, (int)lSection, gridPosition);
        }
        return false;
    }

    private bool CheckNextTileGrid(ETileEdge aStart, ETileEdge aEnd, int aSectionType, Vector2 aCurrentPosition)
    {
        // Two step offsets in (column, row): the first moves from aStart into the tile, the second
        // moves sideways toward aEnd. For aStart Top the steps are (0, 1) and, when aEnd is Right,
        // (1, 0); any other aEnd steps left.
        Vector2[] lNextCheck = new Vector2[2];

        // first find which way to walk first and which Section type to match with
        switch (aStart)
        {
            case ETileEdge.Top:
                lNextCheck[0] = new Vector2(0, 1);
                if (aEnd == ETileEdge.Right)
                    lNextCheck[1] = new Vector2(1, 0);
                else
                    lNextCheck[1] = new Vector2(-1, 0);
                break;
            case ETileEdge.Bottom:
                lNextCheck[0] = new Vector2(0, -1);
                if (aEnd == ETileEdge.Right)
                    lNextCheck[1] = new Vector2(1, 0);
                else
                    lNextCheck[1] = new Vector2(-1, 0);
                break;
            case ETileEdge.Right:
                // From the right edge the inward step moves toward column 0, and the sideways step
                // goes up only when aEnd is Top.
                lNextCheck[0] = new Vector2(-1, 0);
                if (aEnd == ETileEdge.Top)
                    lNextCheck[1] = new Vector2(0, -1);
                else
                    lNextCheck[1] = new Vector2(0, 1);
                break;
            case ETileEdge.Left:
                lNextCheck[0] = new Vector2(1, 0);
                if (aEnd == ETileEdge.Top)
                    lNextCheck[1] = new Vector2(0, -1);
                else
                    lNextCheck[1] = new Vector2(0, 1);
                break;
        }

        Vector2 gridMax = new Vector2(GRID - 1, GRID - 1);

        // now for each walk see if the next tile has the same kind of section and check if it's us
        for (int i = 0; i < lNextCheck.Length; i++)
        {
            // Steps that leave the 7x7 grid are skipped.
            Vector2 nextCheck = aCurrentPosition + lNextCheck[i];

            if (nextCheck.x < 0 || nextCheck.x > gridMax.x)
                continue;

            if (nextCheck.y < 0 || nextCheck.y > gridMax.y)
                continue;

            int typeFlag = m_TileGrid[(int)nextCheck.y].m_TileLine[(int)nextCheck.x].m_TileSectionType;
            if (MaskFlag.HasFlag(typeFlag, aSectionType))
            {

                // A matching cell anywhere on the aEnd row or column ends the walk with true, not
                // only the middle cell. For example, starting Top at (3, 0) with end Right
                // succeeds on reaching any matching cell with x = 6.
                if (aEnd == ETileEdge.Top)
                {
                    if (nextCheck.y == 0)
                        return true;
                }
                else if (aEnd == ETileEdge.Bottom)
                {
                    if (nextCheck.y == gridMax.y)
                        return true;
                }
                if (aEnd == ETileEdge.Left)
                {
                    if (nextCheck.x == 0)
                        return true;
                }
                else if (aEnd == ETileEdge.Right)
                {
                    if (nextCheck.x == gridMax.x)
                        return true;
                }

                // Steps never reverse direction, so each recursive path moves one way and ends at
                // the grid border. There is no visited set, so a cell reachable by several paths
                // is examined again.
                if (CheckNextTileGrid(aStart, aEnd, aSectionType, nextCheck))
                    return true;
            }
        }
        return false;
    }

    private Vector2 GetTileGridPositionOnEdge(ETileEdge aEdge)
    {
        // Returns the middle cell of each edge as (column, row). An edge value with no case, such
        // as None, leaves (0, 0).
        Vector2 result = Vector2.zero;
        switch (aEdge)
        {
            case ETileEdge.Top:
                result.x = 3;
                result.y = 0;
                break;
            case ETileEdge.Left:
                result.y = 3;
                result.x = 0;
                break;
            case ETileEdge.Bottom:
                result.x = 3;
                result.y = GRID - 1;
                break;
            case ETileEdge.Right:
                result.y = 3;
                result.x = GRID - 1;
                break;
        }
        return result;
    }

    /// <summary>
    /// Create a copy of tiledata
    /// </summary>
    /// <returns></returns>
    public TileData CreateCopy()
    {
        // Starts from a pooled instance. The m_EdgeConnections and m_MeepleSlot arrays are shared
        // with the source, while Position gets a new BoardPosition and the grid gets its own
        // sections.
        TileData lNewTileData = FastPoolUtil.GetTileData();
        lNewTileData.m_EdgeConnections = this.m_EdgeConnections;
        lNewTileData.IsStartingTile = this.IsStartingTile;
        lNewTileData.IsEndTile = this.IsEndTile;
        lNewTileData.TileType = this.TileType;
        // m_Key must be set before the grid copy below, because every copied TileSection takes its
        // Owner from the new tile's m_Key.
        lNewTileData.m_Key = this.m_Key;
        lNewTileData.m_Name = this.m_Name;
        lNewTileData.IsStartingTile = this.IsStartingTile;
        lNewTileData.IsEndTile = this.IsEndTile;
        lNewTileData.Position = this.m_Pos == null ? null : new BoardPosition(this.m_Pos.x,this.m_Pos.y);
        lNewTileData.Rotation = this.Rotation;
        lNewTileData.GameVersion = this.GameVersion;
        lNewTileData.m_MeepleSlot = this.m_MeepleSlot;
        lNewTileData.IsCopy = true;

        //Copy new reference each time
        if (ReferenceEquals(lNewTileData.m_TileGrid[0],null))
        {
            for (int i = 0; i < this.m_TileGrid.Length; i++)
            {
                lNewTileData.m_TileGrid[i] = this.m_TileGrid[i].CreateCopy(lNewTileData);
            }
        }
        //reuse the previous reference when the tile was copied before (cause this tiledata would be returned to the pool)
        else
        {
            for (int i = 0; i < this.m_TileGrid.Length; i++)
            {
                lNewTileData.m_TileGrid[i].CopyFrom(this.m_TileGrid[i], lNewTileData);
            }
        }
        return lNewTileData;
    }

    /// <summary>
    /// Get the current orientation of the river turn as the two edges it binds.
    /// If the tile is not a river turn, both returned edges are ETileEdge.None
    /// </summary>
    public ETileEdge[] RiverTurnOrientation()
    {
        // Tests fixed cells of the unrotated grid: row 0 column 3, row 3 column 5, row 3 column 0
        // and row 6 column 3. The three recognised shapes are tried in this order and the first
        // match wins; any other layout sets both entries to None.
        if (MaskFlag.HasFlag(m_TileGrid[0].m_TileLine[3].m_TileSectionType, m_TileSectionTypeRiver) 
            && MaskFlag.HasFlag(m_TileGrid[3].m_TileLine[5].m_TileSectionType, m_TileSectionTypeRiver) )
        {
            m_RiverTurnOrientation[0] = ETileEdge.Top;
            m_RiverTurnOrientation[1] = ETileEdge.Right;
            return m_RiverTurnOrientation;
        }

        if (MaskFlag.HasFlag(m_TileGrid[0].m_TileLine[3].m_TileSectionType, m_TileSectionTypeRiver)
            && MaskFlag.HasFlag(m_TileGrid[3].m_TileLine[0].m_TileSectionType, m_TileSectionTypeRiver))
        {
            m_RiverTurnOrientation[0] = ETileEdge.Top;
            m_RiverTurnOrientation[1] = ETileEdge.Left;
            return m_RiverTurnOrientation;
        }

        if (MaskFlag.HasFlag(m_TileGrid[6].m_TileLine[3].m_TileSectionType, m_TileSectionTypeRiver)
            && MaskFlag.HasFlag(m_TileGrid[3].m_TileLine[0].m_TileSectionType, m_TileSectionTypeRiver))
        {
            m_RiverTurnOrientation[0] = ETileEdge.Bottom;
            m_RiverTurnOrientation[1] = ETileEdge.Left;
            return m_RiverTurnOrientation;
        }

        m_RiverTurnOrientation[0] = m_RiverTurnOrientation[1] = ETileEdge.None;

        return m_RiverTurnOrientation;
    }

    /// <summary>
    /// Find if this is a river turn tile
    /// </summary>
    /// <returns></returns>
    public bool IsRiverTurn()
    {
        // Only River-version tiles can be turns. For those, a turn is any tile whose
        // RiverTurnOrientation gives two edges other than None.
        if (this.GameVersion != EGameVersion.River)
            return false;

        ETileEdge[] lOrientation = RiverTurnOrientation();
        if (lOrientation[0] != ETileEdge.None && lOrientation[1] != ETileEdge.None)
        {
            return true;
        }
        return false;
    }

    public string ToStringTileSectionType()
    {
        // Writes each cell's raw integer mask followed by a comma, with a line break after each
        // grid row.
        string lConcat = string.Empty;
        for (int i = 0; i < m_TileGrid.Length; i++)
        {
            for (int j = 0; j < m_TileGrid[i].m_TileLine.Length; j++)
            {
                lConcat += m_TileGrid[i].m_TileLine[j].m_TileSectionType;
                lConcat += ",";
            }
            lConcat += "\n";
        }

        return lConcat;
    }

    public static void RotateSection(TileData aData, ETileEdge aRotation)
    {
        // Rotation values at or below Top leave the grid unchanged. Otherwise the grid is turned a
        // quarter turn clockwise, (int)aRotation times.
        if (aRotation <= ETileEdge.Top)
            return;
        // The grid is treated as square: its row count is also used as the column count.
        int l_RotatedOnce = aData.m_TileGrid.Length;

        //For each rotation
        for (int i = (int)aRotation; i > 0 ; i--)
        {
            // A temporary TileData serves only as a holder for seven fresh TileLines.
            TileData rotate90 = new TileData();
            for (int k = 0; k < TileData.GRIDLENGTH; k++)
            {
                rotate90.m_TileGrid[k] = new TileLine();
            }
            //Rotate this TileData
            for (int m = 0; m < l_RotatedOnce; m++)
            {
                for (int n = 0; n < l_RotatedOnce; n++)
                {
                    // new[m][n] = old[N - 1 - n][m] is a clockwise quarter turn; with N = 7,
                    // new[0][0] takes old[6][0], the bottom-left cell. The TileSection objects are
                    // moved, not copied, so aData keeps the same sections inside new lines.
                    rotate90.m_TileGrid[m].m_TileLine[n] = aData.m_TileGrid[l_RotatedOnce - n - 1].m_TileLine[m];
                }
            }
            aData.m_TileGrid = rotate90.m_TileGrid;
        }
        return;
    }

    /// <summary>
    /// Retrieve the meepleslot actually containing the meeple
    /// </summary>
    public MeepleSlot GetMeepleSlotUsed()
    {
        // Returns the first slot whose transform has at least one child, or null when none does.
        // m_MeepleSlot must not be null.
        for (int i = 0; i < m_MeepleSlot.Length; i++)
        {
            if (m_MeepleSlot[i].transform.childCount > 0)
            {
                return m_MeepleSlot[i];
            }
        }

        return null;
    }


    /// <summary>
    /// Does this TileData contains specified region
    /// </summary>
    public bool ContainsRegion(ERegion aRegionType)
    {
        // Region values without a case keep ETileSectionType.None. The answer comes from the
        // meeple slots through GetMeepleSlotsOfType, not from scanning m_TileGrid, so a region
        // with no slot on this tile reports false.
        ETileSectionType lType = ETileSectionType.None;
        switch (aRegionType)
        {
            case ERegion.Road: lType = ETileSectionType.Road; break;
            case ERegion.Castle: lType = ETileSectionType.Castle; break;
            case ERegion.Field: lType = ETileSectionType.Field; break;
            case ERegion.Abbey: lType = ETileSectionType.Abbey; break;
            case ERegion.Garden: lType = ETileSectionType.Garden; break;
        }

        //Only count correct meepleslot
        if (GetMeepleSlotsOfType(lType).Count > 0)
        {
            return true;
        }

        return false;
    }
}
