namespace Allalor.Firebird.Dispatch
{
    public enum EDispatchType
    {
        COMMAND,
        REPORT
    }
}
