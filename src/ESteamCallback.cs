// Values are the library callback ids (logged only).
public enum ESteamCallback
{
    GameOverlayActivated = 331,
    DlcInstalled = 1005
}
