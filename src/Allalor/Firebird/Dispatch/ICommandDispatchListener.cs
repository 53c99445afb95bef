namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Receives the commands a Dispatcher broadcasts.
    /// </summary>
    public interface ICommandDispatchListener
    {
        void OnCommandReceived(Dispatch aCommand);
    }
}
