/// <summary>
/// Reasons a game cannot be joined; None, value 0, is the default.
/// </summary>
public enum ECannotJoinReason
{
    None,
    NotConnected,
    NotEnoughKarma,
    NotEnoughRank,
    GameFull,
    NotEnoughGamePlayed
}
