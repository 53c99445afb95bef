// Bit indices in TileSection masks; values must stay 0..n-1 with River at 4 (TileData).
public enum ETileSectionType
{
    None,
    Castle,
    Road,
    Field,
    River,
    Abbey,
    Garden,
    CastleShield,
    Cathedral,
    Inn
}
