public enum EUnitTestOnlineFilter
{
    UnitTest
}
