/*
 * Describes one candidate move for the computer opponent: the tile, its position and rotation, an
 * optional meeple placement, and a running score. The constructor fixes the move and zeroes the
 * score. Evaluation code then changes the score through set, add, subtract and multiply calls, so
 * the order of those calls decides the result.
 */
using System.Collections.Generic;

public class AIPossibleAction
{
    public List<string> Log = new List<string>();

    private float m_Score;

    public AIPossibleAction(int aTileKey, BoardPosition aPosition, ETileEdge aRotation, MeepleSlot aMeepleSlot = null, MeepleData aMeepleData = null)
    {
        Position = aPosition;
        Rotation = aRotation;
        MeepleSlot = aMeepleSlot;
        TileKey = aTileKey;
        MeepleData = aMeepleData;
        m_Score = 0;
    }

    public BoardPosition Position { get; private set; }
    public ETileEdge Rotation { get; private set; }
    public MeepleSlot MeepleSlot { get; private set; }
    public MeepleData MeepleData { get; private set; }
    public int TileKey { get; private set; }

    /// <summary>
    /// The constructor does not set this, so it stays 0 until assigned.
    /// </summary>
    public float ThresholdScore { get; set; }

    /// <summary>
    /// Makes the candidate a tile-only move; the tile, position and rotation are kept.
    /// </summary>
    public void ResetMeeple()
    {
        MeepleSlot = null;
        MeepleData = null;
    }

    public float GetScore()
    {
        return m_Score;
    }

    public void SetScore(float aValue)
    {
        m_Score = aValue;
    }

    public void IncScore(float aValue)
    {
        m_Score += aValue;
    }

    public void DecScore(float aValue)
    {
        m_Score -= aValue;
    }

    /// <summary>
    /// Order matters: from 0, IncScore(2) then MulScore(3) gives 6, but MulScore(3) then
    /// IncScore(2) gives 2.
    /// </summary>
    public void MulScore(float aValue)
    {
        m_Score *= aValue;
    }

    public void AddToLog(NodeEditorFramework.Standard.AIYesNoConditionNode.AIYesNoConditionType aConditionType, bool aConditionValue)
    {
    }

    public void AddToLog(NodeEditorFramework.Standard.EAIActionNodeType aActionType)
    {
    }

    public void AddToLog(string aLogInfo)
    {
    }
}
