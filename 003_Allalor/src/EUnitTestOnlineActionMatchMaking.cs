public enum EUnitTestOnlineActionMatchMaking
{
    CreatePublic
}
