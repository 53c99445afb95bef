namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Whether a Dispatch asks for something (command) or tells what happened (report).
    /// </summary>
    public enum EDispatchType
    {
        COMMAND,
        REPORT
    }
}
