/*
 * Holds one cell of a tile's section grid: a bit mask of section types, plus a region id and an
 * owner that are not serialized. CreateCopy and CopyFrom copy the mask and region id, set Owner to
 * the given tile's m_Key and mark the result as a copy.
 */
using System;

[Serializable]
public class TileSection
{
    [BitMask]
    public int m_TileSectionType;

    [NonSerialized]
    public int RegionId = 0;

    [NonSerialized]
    public int Owner = 0;


    //Allow us to know if this section is created in real or virtual mode for scoreagent
    [NonSerialized]
    public bool IsCopy = false;

    public TileSection()
    {

    }

    public TileSection CreateCopy(TileData aModel)
    {
        TileSection lNewSection = new TileSection();
        lNewSection.m_TileSectionType = this.m_TileSectionType;
        lNewSection.RegionId = this.RegionId;
        lNewSection.Owner = aModel.m_Key;
        lNewSection.IsCopy = true;
        return lNewSection;
    }

    public void CopyFrom(TileSection aModel, TileData aOwner)
    {
        this.m_TileSectionType = aModel.m_TileSectionType;
        this.RegionId = aModel.RegionId;
        this.Owner = aOwner.m_Key;
        this.IsCopy = true;
    }

    public static string GetSectionTypeHelper(TileSection aSection)
    {
        string lResult = string.Empty;
        Array values = Enum.GetValues(typeof(ETileSectionType));

        // Each index i below the count of ETileSectionType values is passed to HasFlag, and its
        // name comes from casting i. Matching names are joined with '|' and the trailing bar is
        // removed.
        for (int i = 0; i < values.Length; i++)
        {
            if (MaskFlag.HasFlag(aSection.m_TileSectionType, i))
            {
                lResult += ((ETileSectionType)i).ToString() + "|";
            }
        }
        return lResult.Length > 0 ? lResult.Substring(0, lResult.Length - 1) : lResult;
    }

    public bool HasType(ETileSectionType aSectionType)
    {
        return MaskFlag.HasFlag(m_TileSectionType, (int)aSectionType);
    }

    public static bool AreSameType(TileSection aSection, TileSection aAnotherSection)
    {
        // Null on either side gives false; otherwise the two masks must match exactly.
        return (aSection != null) && (aAnotherSection != null) && (aSection.m_TileSectionType == aAnotherSection.m_TileSectionType);
    }

}
