/*
 * Component storing the board position that this selection square object represents.
 */
using UnityEngine;

public class SelectionSquare : MonoBehaviour
{
    protected BoardPosition m_Pos;
    
    public BoardPosition Position
    {
        get { return m_Pos; }
        set { m_Pos = value; }
    }
}
