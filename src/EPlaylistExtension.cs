/*
 * Maps EPlaylist values to playlist keys; only InGameLoop is mapped, and every other value throws.
 */
using System;

public static class EPlaylistExtension
{
    public static string GetKey(this EPlaylist aList)
    {
        switch (aList)
        {
            case EPlaylist.InGameLoop:
                return "InGameLoop";
            default:
                throw new ArgumentOutOfRangeException("aList", aList, null);
        }
    }
}
