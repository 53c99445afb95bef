/// <summary>
/// Hands out ids that are unique for the run (one per screen instance).
/// </summary>
public static class UniqueIdentifier
{
    private static int s_Last = 0;

    public static int GetNext()
    {
        return ++s_Last;
    }
}
