// Bit indices of GameInfo.GameOptions.
public enum EGameOption
{
    RULE_0,
    SOUND_EFFECT,
    SOUND_MUSIC,
    Fields,
    DeadTile,
    TileRemainingList
}
