public enum EPlaylist
{
    InGameLoop
}
