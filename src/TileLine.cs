using System.Collections.Generic;
using System;

[Serializable]
public class TileLine
{
    public bool IsCopy;

    public TileSection[] m_TileLine = new TileSection[TileData.GRIDLENGTH];

    public TileLine()
    {

    }

    /// <summary>
    /// Return the middle tileSection of TileLine
    /// </summary>
    public TileSection MiddleSection
    {
        get
        {
            return m_TileLine[3];
        }
    }


    /// <summary>
    /// Create a copy of this
    /// </summary>
    public TileLine CreateCopy(TileData aModel)
    {
        TileLine lNewTileLine = new TileLine();
        for (int i = 0; i < TileData.GRIDLENGTH; i++)
        {
            lNewTileLine.m_TileLine[i] = m_TileLine[i].CreateCopy(aModel);
        }

        lNewTileLine.IsCopy = true;
        return lNewTileLine;
    }

   

    /// <summary>
    /// Copy from another TileLine
    /// </summary>
    public void CopyFrom(TileLine aModel, TileData aOwner)
    {
        for (int i = 0; i < TileData.GRIDLENGTH; i++)
        {
            m_TileLine[i].CopyFrom(aModel.m_TileLine[i], aOwner);
        }
        this.IsCopy = true;
    }

    /// <summary>
    /// Mutlisection compare part
    /// </summary>
    /// <param name="t1">First TileLine</param>
    /// <param name="t2">Second TileLine</param>
    /// <returns></returns>
    public static bool operator ==(TileLine t1, TileLine t2)
    {
        if ( t1.m_TileLine.Length != t2.m_TileLine.Length)
        {
            return false;
        }
        for (int i = 1; i < t1.m_TileLine.Length - 1; i++)
        {
            if ((t1.m_TileLine[i].m_TileSectionType & t2.m_TileLine[i].m_TileSectionType) == 0)
            {
                if (!(MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Castle) && MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Road)) && // The only allowed different types
                        !(MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Castle) && MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Road)) && // The only allowed different types
                        !(MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Castle) && MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Garden)) && // The only allowed different types
                        !(MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Castle) && MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Garden)) && // The only allowed different types
                        !(MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Garden) && MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Road)) && // The only allowed different types
                        !(MaskFlag.HasFlag(t2.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Garden) && MaskFlag.HasFlag(t1.m_TileLine[i].m_TileSectionType, (int)ETileSectionType.Road)))  // The only allowed different types
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Mutlisection difference part
    /// </summary>
    /// <param name="t1">First TileLine</param>
    /// <param name="t2">Second TileLine</param>
    /// <returns></returns>
    public static bool operator !=(TileLine t1, TileLine t2)
    {
        return !(t1 == t2);
    }

    // Should always override GetHashCode and Equals if we override == 
    public override bool Equals(object obj) { return base.Equals(obj); }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>
    /// Tell if this tile line contains a section of aType
    /// </summary>
    /// <param name="aType">ETileSectionType to check</param>
    /// <returns>True : tileline contains aType / False : doesn't contain it</returns>
    public bool Contains(ETileSectionType aType)
    {
        for (int i = 1; i < m_TileLine.Length - 1; i++)
        {
            if (MaskFlag.HasFlag(m_TileLine[i].m_TileSectionType, (int)aType))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Test if middle section is the same type as provided parameters
    /// </summary>
    /// <param name="aType">Type to be tested</param>
    /// <returns>True if the same / false if not</returns>
    public bool IsMiddleSectionTypeEqual(ETileSectionType aType)
    {
        return MaskFlag.HasFlag(m_TileLine[3].m_TileSectionType, (int)aType);
    }

    /// <summary>
    /// Retrieve TileLine's all RegionId exculeding regions on each tip
    /// </summary>
    public List<int> GetRegionIds()
    {
        List<int> lList = new List<int>();
        for (int i = 1; i < m_TileLine.Length - 1; i++)
        {
            if (!lList.Contains(m_TileLine[i].RegionId) && m_TileLine[i].RegionId > 0)
            {
                lList.Add(m_TileLine[i].RegionId);
            }
        }
        return lList;
    }
}
