public enum MyLogType
{
    Nordadex
}
