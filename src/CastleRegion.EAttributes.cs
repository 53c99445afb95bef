public partial class CastleRegion
{
    public enum EAttributes
    {
        /// <summary>
        /// Takes its value from ETileSectionType.Cathedral, so casting between the two keeps the
        /// value.
        /// </summary>
        CathedralMask = ETileSectionType.Cathedral
    }
}
