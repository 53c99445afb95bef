/*
 * Base for end-of-game winner screens that fade in, wait for a tap or a timeout, then fade out and
 * call the close callback. ShowScreen subscribes to InputManager.OnUp before the fade-in starts,
 * so a tap during the fade-in already closes the screen. After the fade-in a lifetime coroutine
 * runs; OnInputUpHandler, reached by a tap or the timeout, unsubscribes, stops the timer and fades
 * out. Subclasses provide Initialize to fill the contents.
 */
using System.Collections;
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine;
using allalor.carcassonne.input;

public abstract class WinnerScreen : BaseScreen
{
	public CanvasGroup CanvasGroup;
	const float FADE_ANIM_TIME = 1f;
	const float COROUTINE_LIFE_TIME = 10;

	System.Action OnCloseScreenCallback;
	Coroutine LifetimeCoroutine;

	[SerializeField] protected ESFXs m_SFXOnAwake;
	[SerializeField] protected Sprite m_IcoAiEasy;
	[SerializeField] protected Sprite m_IcoAiMedium;
	[SerializeField] protected Sprite m_IcoAiHard;

	public abstract void Initialize(List<CarcPlayer> aWinners);

	protected override void Awake()
	{
		base.Awake();
		// Starts fully transparent so the first ShowScreen fades in from zero.
		CanvasGroup.alpha = 0f;
	}

	public void ShowScreen(System.Action aOnCloseScreenCallback)
	{
		OnCloseScreenCallback = aOnCloseScreenCallback;

		InputManager.Instance.OnUp += OnInputUpHandler;

		if (SoundManager.IsInstantiated) { SoundManager.Instance.PlaySound(m_SFXOnAwake, null); }
		FadeInOrOut(
			true,
			() =>
			{
				LifetimeCoroutine = StartCoroutine(StartScreenLifetimeTimeoutCoroutine());
			});
	}

	private IEnumerator StartScreenLifetimeTimeoutCoroutine()
	{
		if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
		{
			// During unit tests the screen closes after 10 / 3, about 3.33 seconds, instead of 10.
			yield return new WaitForSeconds(COROUTINE_LIFE_TIME / 3f);
		}
		else
		{
			yield return new WaitForSeconds(COROUTINE_LIFE_TIME);
		}
		// Cleared before the call so the handler does not stop the coroutine that is running it.
		LifetimeCoroutine = null;
		OnInputUpHandler(null);
	}

	private void OnInputUpHandler(TouchInfo aTouchInfo)
	{
		// Unsubscribing first means the handler runs once per ShowScreen.
		InputManager.Instance.OnUp -= OnInputUpHandler;

		if (LifetimeCoroutine != null)
		{
			StopCoroutine(LifetimeCoroutine);
			LifetimeCoroutine = null;
		}
		
		FadeInOrOut(false, OnCloseScreenCallback);
	}

	public void FadeInOrOut(bool fadeIn, System.Action aCallback = null)
	{
		// Tweens from the current alpha, so a fade that starts mid-fade continues from the visible
		// value over one second.
		LeanTween.value(gameObject, CanvasGroup.alpha, fadeIn ? 1 : 0, FADE_ANIM_TIME)
			.setOnUpdateParam(CanvasGroup)
			.setOnUpdate((val, obj) => (obj as CanvasGroup).alpha = val)
			.setOnComplete(() =>
			{
				if (aCallback != null)
				{
					aCallback();
				}
			});
	}
}
