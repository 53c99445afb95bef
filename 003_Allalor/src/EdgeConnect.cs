/// <summary>
/// The pair of edges that join two tiles: the edge on the origin tile and the edge on the target.
/// </summary>
public class EdgeConnect
{
    public ETileEdge TileEdgeOrigine;
    public ETileEdge TileEdgeTarget;
}
