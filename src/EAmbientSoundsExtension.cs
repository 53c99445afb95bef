/*
 * Maps each EAmbientSounds value to its asset key, which CarcAmbientSoundsPlayer passes to
 * SoundManager to start and stop the river sound; any value without a case throws
 * ArgumentOutOfRangeException.
 */
using System;

public static class EAmbientSoundsExtension
{
    public static string GetKey(this EAmbientSounds aSound)
    {
        switch (aSound)
        {
            case EAmbientSounds.Birds:
                return "Carc_amb_birds";
            case EAmbientSounds.Church:
                return "Carc_amb_church";
            case EAmbientSounds.Peasants:
                return "Carc_amb_peasants";
            case EAmbientSounds.River:
                return "Carc_amb_river";
            case EAmbientSounds.Roads:
                return "Carc_amb_roads";
            default:
                throw new ArgumentOutOfRangeException("aSound", aSound, null);
        }
    }
}
