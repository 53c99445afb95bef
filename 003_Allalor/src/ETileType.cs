public enum ETileType
{
    Classic_CastleEdgeRoadStraight
}
