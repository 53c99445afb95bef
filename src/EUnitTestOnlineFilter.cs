/// <summary>
/// Online filters for unit tests; UnitTest, value 0, is the only one.
/// </summary>
public enum EUnitTestOnlineFilter
{
    UnitTest
}
