/*
 * Record of one tile edge: which edge, an optional side, the tile section used on it, a tile data
 * key and a free board position. The Create factories fill every property, and the static helpers
 * search a list of these records for a given edge or side.
 */
using System.Collections.Generic;

public class EdgeData
{
    public BoardPosition FreePosition
    {
        get;
        set;
    }

    public int TileDataKey
    {
        get;
        set;
    }

    public ETileEdge Edge
    {
        get;
        set;
    }

    public ETileEdge Side
    {
        get;
        set;
    }

    public TileSection SectionUsed
    {
        get;
        set;
    }

    /// <summary>
    /// Leaves Side as ETileEdge.None, so ContainsSide(list, ETileEdge.None) matches records made by
    /// this overload.
    /// </summary>
    public static EdgeData Create(ETileEdge aEdge, TileSection aSection, int aTileDataKey, BoardPosition aPosition)
    {
        return new EdgeData()
        {
            Edge = aEdge,
            SectionUsed = aSection,
            TileDataKey = aTileDataKey,
            FreePosition = aPosition,
            Side = ETileEdge.None
           
        };
    }

    public static EdgeData Create(ETileEdge aEdge, TileSection aSection, int aTileDataKey, BoardPosition aPosition, ETileEdge aSide)
    {
        return new EdgeData()
        {
            Edge = aEdge,
            SectionUsed = aSection,
            TileDataKey = aTileDataKey,
            FreePosition = aPosition,
            Side = aSide
        };
    }

    public static bool ContainsEdge(List<EdgeData> aEdgeList, ETileEdge aEdge)
    {
        // Find returns null when nothing matches, so the result is true if at least one record has
        // this edge.
        EdgeData edge = aEdgeList.Find(delegate (EdgeData tEdge)
        {
            return tEdge.Edge == aEdge;
        });

        return edge != null;
    }

    public static bool ContainsSide(List<EdgeData> aEdgeList, ETileEdge aSide)
    {
        EdgeData edge = aEdgeList.Find(delegate (EdgeData tEdge)
        {
            return tEdge.Side == aSide;
        });

        return edge != null;
    }


    public override string ToString()
    {
        // A missing section prints as "null"; Side is not part of the output.
        string aUsedSection = "null";
        if (SectionUsed != null)
        {
            aUsedSection = TileSection.GetSectionTypeHelper(SectionUsed);
        }


        return "{EdgeData{" + Edge.ToString() + ", Section used: " + aUsedSection + ", Key: " +  TileDataKey.ToString() + ", Free Position: " + FreePosition.ToString() + "}}" ;
    }
   
}
