// Bit indices tested against ETileSectionType masks (BoardState.CreateNewRegion): same values as the matching section types.
public enum ERegion
{
    None,
    Castle,
    Road,
    Field,
    Abbey = 5,
    Garden,
    ShieldOnCastle,
    Flag,
    RoadCrossing
}
