/// <summary>
/// Fixed sizes of the game's rules: a tile's section grid is GridSizeX by GridSizeY cells.
/// </summary>
public static class GameRule
{
    public const int GridSizeX = TileData.GRIDLENGTH;
    public const int GridSizeY = TileData.GRIDLENGTH;
}
