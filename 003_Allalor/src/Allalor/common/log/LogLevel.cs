// Ordered: Log drops messages below its Level.
namespace allalor.common.log
{
    public enum LogLevel
    {
        TRACE,
        DEBUG,
        INFO,
        WARNING,
        ERROR,
        FATAL
    }
}
