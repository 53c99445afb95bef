/// <summary>
/// The pair of edges that join two tiles: the edge on the origin tile and the edge on the target,
/// with the middle section of each of those edges.
/// </summary>
public class EdgeConnect
{
    public ETileEdge TileEdgeOrigine;
    public ETileEdge TileEdgeTarget;
    public TileSection TileSectionOrigin;
    public TileSection TileSectionTarget;
}
