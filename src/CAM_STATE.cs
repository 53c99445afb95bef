/// <summary>
/// Camera states. IDLE is first, so it is the zero default.
/// </summary>
public enum CAM_STATE
{
    IDLE,
    MOVETO,
    FOLLOWTARGET
}
