/// <summary>
/// Online matchmaking actions for unit tests; CreatePublic is the only one.
/// </summary>
public enum EUnitTestOnlineActionMatchMaking
{
    CreatePublic
}
