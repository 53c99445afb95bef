/// <summary>
/// Pairs a tile key with a meeple slot, which may be null; CreateCopy makes a new pair that
/// references the same slot object.
/// </summary>
public class TileRegionData
{
    public MeepleSlot m_MeepleSlot;
    public int m_TileDataKey;

    #region Constructors

    public TileRegionData( int aTileDataKey, MeepleSlot aMeepleSlot )
    {
        m_TileDataKey = aTileDataKey;
        m_MeepleSlot = aMeepleSlot;
    }

    public TileRegionData CreateCopy()
    {
        return new TileRegionData( m_TileDataKey, m_MeepleSlot );
    }

    #endregion Constructors
}
