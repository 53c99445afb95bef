/*
 * Maps EMusics values to asset keys; Begin, Feature and Win share their sting keys with the
 * matching ESFXs cues, and unmapped values throw ArgumentOutOfRangeException.
 */
using System;

public static class EMusicsExtension
{
    public static string GetKey(this EMusics aSound)
    {
        switch(aSound)
        {
            case EMusics.Game:
                return "Carc_music_game";
            case EMusics.Main:
                return "Carc_music_main";
            case EMusics.Begin:
                return "Carc_stings_begin";
            case EMusics.Feature:
                return "Carc_stings_feature";
            case EMusics.Win:
                return "Carc_stings_win";
            default:
                throw new ArgumentOutOfRangeException("aSound", aSound, null);
        }
    }
}
