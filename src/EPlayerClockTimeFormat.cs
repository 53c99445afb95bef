/// <summary>
/// Formats for a player's clock time; None, value 0, is default.
/// </summary>
public enum EPlayerClockTimeFormat
{
    None,
    TwoHighestDivisible,
    HighestDivisibleMaxIsDays
}
