/*
 * Holds the board position assigned to this square's game object.
 */
using UnityEngine;

public class DeadSquare : MonoBehaviour
{
    protected BoardPosition m_Pos;

    public BoardPosition Position
    {
        get { return m_Pos; }
        set { m_Pos = value; }
    }
}
