// Priority order of click targets: a higher index wins, index 0 is the fallback.
namespace allalor.carcassonne.input
{
    public enum EInputSelectionOrder
    {
        TilePlacement,
        TileRotation,
        PlaceMeeple,
        TakeBackMeeple
    }
}
