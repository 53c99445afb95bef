/*
 * Pairs a board position with a list of edges, empty at construction.
 */
using System.Collections.Generic;

public class TileConnection
{
    public BoardPosition m_Pos;

    public List<ETileEdge> m_Rotation = new List<ETileEdge>();
    
    public TileConnection(BoardPosition aPos)
    {
        m_Pos = aPos;        
    }
}
