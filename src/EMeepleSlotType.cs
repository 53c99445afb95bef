/// <summary>
/// Kinds of meeple slot from None through Garden, valued 0 to 5.
/// </summary>
public enum EMeepleSlotType
{
    None,
    Castle,
    Road,
    Field,
    Abbey,
    Garden
}
