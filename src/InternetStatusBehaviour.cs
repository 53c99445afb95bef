/*
 * Reacts to internet errors for one screen. Each instance listens for the global error event and
 * registers with the ConnectionManager. Only the instance the manager reports as last stops
 * connection checks and shows a no-connection popup. Closing the popup either resumes checking or,
 * when a target screen is set, pings again and on failure swaps the current screen for the target.
 */
using allalor.screenmanager;
using UnityEngine;

public class InternetStatusBehaviour : MonoBehaviour
{
	[SerializeField]
	private EScreen m_TargetScreen;

	[SerializeField]
	private BaseScreen m_CurrentScreen;

	public void Start()
	{
		MonoSingleton<GenericEventManager>.Instance.AddListener<EInternetError>(EGlobalEvent.OnInternetError, OnInternetError);
		MonoSingleton<ConnectionManager>.Instance.AddInternetStatusBehaviour(this);
	}

	public void OnDestroy()
	{
		MonoSingleton<ConnectionManager>.Instance.RemoveInternetStatusBehaviour(this);
		if (MonoSingleton<GenericEventManager>.Instance != null)
		{
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<EInternetError>(EGlobalEvent.OnInternetError, OnInternetError);
		}
	}

	private void OnInternetError(EInternetError aError)
	{
		if (aError != EInternetError.OK)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("InternetStatusBehaviour::OnInternetError " + aError.ToString() + " from " + base.gameObject.name);
			}
			if (MonoSingleton<ConnectionManager>.Instance.IsLastInternetStatusBehaviour(this))
			{
				MonoSingleton<ConnectionManager>.Instance.Stop();
				GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, OnPopupCallback);
			}
		}
	}

	private void OnPopupCallback(GenericPopup.EPopupResult aResult)
	{
		// An EScreen value of zero is treated as having no target screen.
		if (m_TargetScreen != 0)
		{
			MonoSingleton<ConnectionManager>.Instance.Ping(OnPingCallback);
		}
		else
		{
			MonoSingleton<ConnectionManager>.Instance.Resume();
		}
	}

	private void OnPingCallback(EInternetError aError)
	{
		if (aError != EInternetError.OK)
		{
			m_CurrentScreen.LostConnection();
			if (m_TargetScreen != 0)
			{
				MonoSingleton<ScreenManager>.Instance.AttachScreen(m_TargetScreen, m_CurrentScreen.Screen, null, true);
			}
			MonoSingleton<ScreenManager>.Instance.RemoveScreen(m_CurrentScreen);
		}
		// Checking resumes whether or not the ping succeeded.
		MonoSingleton<ConnectionManager>.Instance.Resume();
	}
}
