// Member names are the store product ids (read back with Enum.Parse).
public enum EIAP_Unified_Mobile
{
    Abbot,
    River,
    InnsAndCathedrals,
    TradersAndBuilders,
    PrincessNDrangon
}
