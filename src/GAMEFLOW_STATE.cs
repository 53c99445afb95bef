// Consecutive: GameFlow.StepDone moves to the next value.
public enum GAMEFLOW_STATE
{
    PLACETILE,
    ROTATETILE,
    PLACEMEEPLE,
    CONFIRMTURN,
    GIVEPOINT,
    CHECKENDGAME,
    WAITINGFOROTHERPLAYERS
}
