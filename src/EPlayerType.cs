/// <summary>
/// Who controls a player: Human, AI or Tutorial, valued 0 to 2.
/// </summary>
public enum EPlayerType
{
    Human,
    AI,
    Tutorial
}
