namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Identifies a command or report. No code sends a named one yet, so it has no members; an id is
    /// any value cast to this type.
    /// </summary>
    public enum EDispatchId
    {
    }
}
