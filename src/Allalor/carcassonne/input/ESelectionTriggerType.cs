/*
 * One bit per value, so triggers combine with bitwise OR.
 */
namespace allalor.carcassonne.input
{
    [System.Flags]
    public enum ESelectionTriggerType
    {
        OnDown = 1,
        OnUp = 2,
        OnMove = 4
    }
}
