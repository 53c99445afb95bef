/// <summary>
/// Player presence states; IN_GAME and ABSENT are aliases sharing values 0 and 2.
/// </summary>
public enum EPlayerPresence
{
    InGame,
    Present,
    Absent,
    IN_GAME = InGame,
    ABSENT = Absent
}
