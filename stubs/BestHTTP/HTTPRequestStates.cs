// Stand-in for BestHTTP: HTTPRequestStates.
namespace BestHTTP
{
    /// <summary>
    /// This stub's HTTPRequest only ever sets Initial, Processing, Finished, Error and TimedOut, so
    /// the library's Queued, Aborted and ConnectionTimedOut never occur.
    /// </summary>
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }
}
