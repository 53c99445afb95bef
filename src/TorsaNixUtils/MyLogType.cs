/*
 * Channels of LogUtils; the name prefixes each message.
 */
namespace TorsaNixUtils
{
    public enum MyLogType
    {
        Nordadex
    }
}
