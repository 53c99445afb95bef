/// <summary>
/// Tile attributes; declares no members, so no attribute has a name.
/// </summary>
public enum ETileAttribute
{
}
