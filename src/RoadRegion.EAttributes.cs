public partial class RoadRegion
{
    public enum EAttributes
    {
        /// <summary>
        /// InnMask is defined as ETileSectionType.Inn, so their values stay equal.
        /// </summary>
        InnMask = ETileSectionType.Inn
    }
}
