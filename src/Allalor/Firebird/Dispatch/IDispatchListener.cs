namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Receives both the commands and the reports a Dispatcher broadcasts.
    /// </summary>
    public interface IDispatchListener : ICommandDispatchListener, IReportDispatchListener
    {
    }
}
