// Expansion bits of GameInfo.GameVersions that bring the abbot and the big meeple.
public enum CarcassonneVersion
{
    Abbot = EGameVersion.Abbot,
    BigMeeple = EGameVersion.InnsAndCathedrals
}
