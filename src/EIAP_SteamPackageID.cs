// Values are the package ids of the downloadable contents (placeholders).
public enum EIAP_SteamPackageID
{
    Abbot = 1,
    River = 2,
    InnsAndCathedrals = 3,
    TradersAndBuilders = 4,
    PrincessNDrangon = 5
}
