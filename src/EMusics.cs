/// <summary>
/// Music tracks by name, valued 0 to 4 in declaration order.
/// </summary>
public enum EMusics
{
    Game,
    Main,
    Begin,
    Feature,
    Win
}
