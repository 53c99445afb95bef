// Expansion bit indices of GameInfo.GameVersions; expansions are 0..5 (loops run i < 6).
public enum EGameVersion
{
    None = -1,
    Classic,
    Abbot,
    River,
    InnsAndCathedrals,
    TradersAndBuilders,
    PrincessNDrangon,
    Last,
    null_value = None
}
