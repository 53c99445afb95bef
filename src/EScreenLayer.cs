/// <summary>
/// Screen layers; declares no members, so no layer has a name.
/// </summary>
public enum EScreenLayer
{
}
