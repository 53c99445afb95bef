namespace Allalor.Firebird.Dispatch
{
    public enum EDispatchId
    {
    }
}
