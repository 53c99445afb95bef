/// <summary>
/// Android purchasable expansions valued 0 to 4; matching EGameVersion values are one higher.
/// </summary>
public enum EIAP_Android_Mobile
{
    Abbot,
    River,
    InnsAndCathedrals,
    TradersAndBuilders,
    PrincessNDrangon
}
