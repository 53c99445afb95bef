public partial class MaskFlag
{
    /// <summary>
    /// Base has EGameVersion.Classic's underlying value, so casts between the two enums agree.
    /// </summary>
    public enum EExtensionFlags
    {
        Base = EGameVersion.Classic
    }
}
