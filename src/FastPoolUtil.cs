using System.Collections.Generic;

/// <summary>
/// The shared pools of the board and AI code: positions, tile data copies and work lists.
/// Lists come back empty. Tile data copies handed out are remembered, so RecoverAllUsedTileData
/// can take back at the end of a turn the copies the AI left; a pooled copy keeps its grid, which
/// TileData.CreateCopy reuses.
/// </summary>
public static class FastPoolUtil
{
    private static readonly FastPool<BoardPosition> s_BoardPositions = new FastPool<BoardPosition>();
    private static readonly FastPool<TileData> s_TileDatas = new FastPool<TileData>();
    private static readonly HashSet<TileData> s_UsedTileDatas = new HashSet<TileData>();
    private static readonly FastPool<List<int>> s_ListInts = new FastPool<List<int>>();
    private static readonly FastPool<List<TileSection>> s_ListTileSections = new FastPool<List<TileSection>>();
    private static readonly FastPool<List<EdgeData>> s_ListEdgeDatas = new FastPool<List<EdgeData>>();
    private static readonly FastPool<List<TileData>> s_ListTileDatas = new FastPool<List<TileData>>();

    public static BoardPosition GetBoardPosition()
    {
        return s_BoardPositions.Get();
    }

    public static TileData GetTileData()
    {
        TileData tileData = s_TileDatas.Get();
        tileData.IsInPool = false;
        tileData.m_RefCount = 0;
        s_UsedTileDatas.Add(tileData);
        return tileData;
    }

    public static List<int> GetListInt()
    {
        return s_ListInts.Get();
    }

    public static List<TileSection> GetListTileSection()
    {
        return s_ListTileSections.Get();
    }

    public static List<EdgeData> GetListEdgeData()
    {
        return s_ListEdgeDatas.Get();
    }

    public static List<TileData> GetListTileData()
    {
        return s_ListTileDatas.Get();
    }

    public static void Put(BoardPosition aPosition)
    {
        if (aPosition != null)
        {
            s_BoardPositions.Put(aPosition);
        }
    }

    public static void Put(TileData aTileData)
    {
        if (aTileData == null || aTileData.IsInPool)
        {
            return;
        }
        aTileData.IsInPool = true;
        aTileData.m_RefCount = 0;
        s_UsedTileDatas.Remove(aTileData);
        s_TileDatas.Put(aTileData);
    }

    public static void Put(List<int> aList)
    {
        PutList(s_ListInts, aList);
    }

    public static void Put(List<TileSection> aList)
    {
        PutList(s_ListTileSections, aList);
    }

    public static void Put(List<EdgeData> aList)
    {
        PutList(s_ListEdgeDatas, aList);
    }

    public static void Put(List<TileData> aList)
    {
        PutList(s_ListTileDatas, aList);
    }

    private static void PutList<T>(FastPool<List<T>> aPool, List<T> aList)
    {
        if (aList != null)
        {
            aList.Clear();
            aPool.Put(aList);
        }
    }

    /// <summary>
    /// Takes back every tile data copy still handed out that no board copy holds (a board copy gives
    /// its copies back when it is cleaned, by their reference counts).
    /// </summary>
    public static void RecoverAllUsedTileData()
    {
        List<TileData> used = new List<TileData>(s_UsedTileDatas);
        for (int i = 0; i < used.Count; i++)
        {
            if (used[i].m_RefCount <= 0)
            {
                Put(used[i]);
            }
        }
    }

    public static void ClearAllPool()
    {
        s_BoardPositions.Clear();
        s_TileDatas.Clear();
        s_UsedTileDatas.Clear();
        s_ListInts.Clear();
        s_ListTileSections.Clear();
        s_ListEdgeDatas.Clear();
        s_ListTileDatas.Clear();
    }
}
