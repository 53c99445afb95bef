/// <summary>
/// iOS purchasable expansions valued 0 to 4; matching EGameVersion values are one higher.
/// </summary>
public enum EIAP_IOS_Mobile
{
    Abbot,
    River,
    InnsAndCathedrals,
    TradersAndBuilders,
    PrincessNDrangon
}
