/*
 * A popup screen that takes its config through SetInfos, plays a sound on each countdown animation
 * event, and runs the configured closure callback when the timer completes.
 */
using System;
using allalor.screenmanager;
using UnityEngine;

public class CountdownPopup : BaseScreen
{
    public struct SCountdownPopupConfig
    {
        public Action mClosureCallback;
    }

    private SCountdownPopupConfig m_ScreenInfos;

    public CountdownPopup()
    {

    }

    public override void SetInfos(System.Object aInfos)
    {
        // The cast throws if aInfos is not a boxed SCountdownPopupConfig, so callers must pass
        // exactly that struct.
        m_ScreenInfos = (SCountdownPopupConfig)aInfos;
    }


    /// <summary>
    /// the countdown is over so announce start of the game
    /// </summary>
    public void OnTimerCompleted()
    {
        if(m_ScreenInfos.mClosureCallback != null)
            m_ScreenInfos.mClosureCallback();
    }

	public void OnNumberDisplay(object aAnimEvent)
	{
		// An event whose int parameter is 3, 2 or 1 plays the placement sound, and any other
		// value, such as 0, plays the validation sound.
		if( ((AnimationEvent)aAnimEvent).intParameter == 3 ||
			((AnimationEvent)aAnimEvent).intParameter == 2 ||
			((AnimationEvent)aAnimEvent).intParameter == 1)
		{
			// Sound plays only when the SoundManager exists and the game state is not loading.
			if( MonoSingleton<SoundManager>.IsInstantiated && 
				!MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
			{
				MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced, null);
			}
		}
		else
		{
			if( MonoSingleton<SoundManager>.IsInstantiated && 
				!MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.IsLoading)
			{
				MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.Validation, null);
			}
		}
	}
}
