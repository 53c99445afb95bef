/// <summary>
/// The same three option bits as EOption, 3 to 5, renamed.
/// </summary>
public enum EOptionCarcassone
{
    RealFarmer = EGameOption.Fields,
    ExplicitDeadTile = EGameOption.DeadTile,
    TileList = EGameOption.TileRemainingList
}
