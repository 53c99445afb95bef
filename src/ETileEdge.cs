// Edge order Top, Left, Bottom, Right is relied on by the rotation arithmetic (% 4).
public enum ETileEdge
{
    Top,
    Left,
    Bottom,
    Right,
    None
}
