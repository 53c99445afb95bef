/*
 * Shows a popup for the server errors that no screen handles. The connection group covers errors
 * of the login stage (unknown player or device token), the info group the other refused requests.
 * Initialize starts listening; ClearPopupConnection and ClearPopupInfo stop one group, Clear both.
 */
using com.zenmerix.async;

public class NordadexEventHandler
{
    /// <summary>
    /// Both login-stage events go to OnConnectionError; keeping them in one array lets Initialize
    /// and ClearPopupConnection add and remove exactly the same set.
    /// </summary>
    private static readonly EGlobalEvent[] CONNECTION_EVENTS = { EGlobalEvent.OnUnknowPlayer, EGlobalEvent.OnUnknowDeviceToken };

    /// <summary>
    /// Every refused-request event here shares OnInfoError and its general network error text.
    /// </summary>
    private static readonly EGlobalEvent[] INFO_EVENTS =
    {
        EGlobalEvent.OnBadRequest, EGlobalEvent.OnMaintenanceMode, EGlobalEvent.OnCurrentPlayerIsBot,
        EGlobalEvent.OnPlayerAlreadyInLobby, EGlobalEvent.OnPlayerNotInLobby, EGlobalEvent.OnNotYourInvitation
    };

    /// <summary>
    /// Unlike the clear methods, this does not test GenericEventManager.Instance for null, so the
    /// manager must exist before it is called.
    /// </summary>
    public void Initialize()
    {
        foreach (EGlobalEvent globalEvent in CONNECTION_EVENTS)
        {
            MonoSingleton<GenericEventManager>.Instance.AddListener<ErrorRequest>(globalEvent, OnConnectionError);
        }
        foreach (EGlobalEvent globalEvent in INFO_EVENTS)
        {
            MonoSingleton<GenericEventManager>.Instance.AddListener<ErrorRequest>(globalEvent, OnInfoError);
        }
        // Too many offers gets its own message; it is registered here but removed only by
        // ClearPopupInfo, so it counts as part of the info group.
        MonoSingleton<GenericEventManager>.Instance.AddListener<ErrorRequest>(EGlobalEvent.OnTooManyOffers, OnTooManyOffers);
    }

    public void Clear()
    {
        ClearPopupConnection();
        ClearPopupInfo();
    }

    public void ClearPopupConnection()
    {
        // With no manager instance there is nothing to remove from, so the method returns early;
        // ClearPopupInfo does the same.
        if (MonoSingleton<GenericEventManager>.Instance == null)
        {
            return;
        }
        foreach (EGlobalEvent globalEvent in CONNECTION_EVENTS)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<ErrorRequest>(globalEvent, OnConnectionError);
        }
    }

    public void ClearPopupInfo()
    {
        if (MonoSingleton<GenericEventManager>.Instance == null)
        {
            return;
        }
        foreach (EGlobalEvent globalEvent in INFO_EVENTS)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<ErrorRequest>(globalEvent, OnInfoError);
        }
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<ErrorRequest>(EGlobalEvent.OnTooManyOffers, OnTooManyOffers);
    }

    /// <summary>
    /// The request is not read: every connection error shows the same localized key from the
    /// Error_msg section with a single Ok button and no callback.
    /// </summary>
    private void OnConnectionError(ErrorRequest aRequest)
    {
        GenericPopup.Show("CARC_ERROR_POPUP_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
    }

    private void OnInfoError(ErrorRequest aRequest)
    {
        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NETWORK_GENERAL_ERROR", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
    }

    private void OnTooManyOffers(ErrorRequest aRequest)
    {
        GenericPopup.Show("CARC_ERROR_SERVERBROWSER_POPUP_TOO_MANY_OPENED_GAMES", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
    }
}
