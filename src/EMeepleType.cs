// Bit indices of MeepleSlot.MeepleType masks (the abbot is bit 3) and indices of HUDScreen.MeepleButtons.
public enum EMeepleType
{
    None,
    Follower,
    BigFollower,
    Abbot,
    Pig,
    Builder,
    BigMeeple = BigFollower
}
