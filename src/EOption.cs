/// <summary>
/// Option names valued as EGameOption bit indices 3, 4 and 5.
/// </summary>
public enum EOption
{
    Fields = EGameOption.Fields,
    DeadTiles = EGameOption.DeadTile,
    TileList = EGameOption.TileRemainingList
}
