/// <summary>
/// Hands out unique int ids (regions, meeple slots) for one game; Reset starts again from 1.
/// </summary>
public static class IntGuid
{
    private static int s_Last = 0;

    public static int GetNew()
    {
        return ++s_Last;
    }

    public static void Reset()
    {
        s_Last = 0;
    }
}
