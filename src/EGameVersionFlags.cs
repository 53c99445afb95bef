/// <summary>
/// Its single member shares EGameVersion.InnsAndCathedrals' value, which is 3.
/// </summary>
public enum EGameVersionFlags
{
    Inns_Cathedrals = EGameVersion.InnsAndCathedrals
}
