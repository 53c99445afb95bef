namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Receives the reports a Dispatcher broadcasts.
    /// </summary>
    public interface IReportDispatchListener
    {
        void OnReportReceived(Dispatch aReport);
    }
}
