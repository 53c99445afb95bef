/// <summary>
/// Music playlists; InGameLoop, value 0, is the only member here.
/// </summary>
public enum EPlaylist
{
    InGameLoop
}
