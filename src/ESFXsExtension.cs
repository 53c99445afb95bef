/*
 * Maps each ESFXs cue to the string key the sound manager uses to find its asset. Any value
 * without a case, including values added to the enum later, throws ArgumentOutOfRangeException
 * instead of returning a fallback key.
 */
using System;

public static class ESFXsExtension
{
    public static string GetKey(this ESFXs aSound)
    {
        switch(aSound)
        {
            case ESFXs.ChatOpen:
                return "Carc_sfx_chatopen";
            case ESFXs.Click:
                return "Carc_sfx_click";
            case ESFXs.CompleteCity:
                // Suffixes such as _v2 are part of the returned key string itself, not a separate
                // variant chosen elsewhere.
                return "Carc_sfx_completecity_v2";
            case ESFXs.CompleteCloister:
                return "Carc_sfx_completecloister_v2";
            case ESFXs.CompleteRoad:
                return "Carc_sfx_completeroad";
            case ESFXs.Error:
                return "Carc_sfx_error";
            case ESFXs.Eye:
                return "Carc_sfx_eye_v6";
            case ESFXs.LowClock:
                return "Carc_sfx_lowclock";
            case ESFXs.MeeplePlaced:
                return "Carc_sfx_meepleplaced_v5";
            case ESFXs.OptionsOpen:
                return "Carc_sfx_optionsopen";
            case ESFXs.PlayerTurn:
                return "Carc_sfx_playerturn_v2";
            case ESFXs.PointsScored:
                return "Carc_sfx_pointscored_v2";
            case ESFXs.TilePlaced:
                return "Carc_sfx_tileplaced";
            case ESFXs.Transition:
                return "Carc_sfx_transition";
            case ESFXs.Validation:
                return "Carc_sfx_validation_v2";
            case ESFXs.GameBegins:
                // These three cues return the same sting keys that EMusics gives for Begin,
                // Feature and Win, so both enums resolve them to one asset.
                return "Carc_stings_begin";
            case ESFXs.FeatureCompleted:
                return "Carc_stings_feature";
            case ESFXs.ResultScreenWinner:
                return "Carc_stings_win";
            default:
                throw new ArgumentOutOfRangeException("aSound", aSound, null);
        }
    }
}
