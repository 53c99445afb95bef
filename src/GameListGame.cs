/*
 * One row in the game list, showing a lobby and letting the player join it. The first time
 * GameDetail is set, it creates a companion stat panel; every set runs UpdateVisual, which fills
 * the row and caches whether the local player can join. OnJoinClick locks the list screen, blocks
 * repeat clicks, listens for join success or denial, applies the lobby's expansions and options to
 * GameInfo, and sends the join request. Success swaps to the waiting screen. Denial unsubscribes,
 * unlocks and shows an error popup. Update keeps the join button disabled while offline or not
 * authenticated.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using allalor.screenmanager;
using System;

public class GameListGame : MonoBehaviour
{
	public Button m_TooltipBtn;
	public Button m_JoinBtn;
	public GameObject m_ExpansionObj;
	public Image m_RobotHotSwapImage;
	public Image m_FriendPresentImage;
	public TextMeshProUGUI m_GameNameText;
	public TextMeshProUGUI m_PlayerCountText;
	public TextMeshProUGUI m_GameClockText;
	public Animator m_ArrowToolTip;

	private com.zenmerix.async.GameDetails m_GameDetail;
	private GameListStat m_Stat;
	private BaseScreen m_ParentScreen;
	private ECannotJoinReason m_CannotJoinReason;
	private bool mBlockInputs;

	public com.zenmerix.async.GameDetails GameDetail
	{
		get
		{
			return m_GameDetail;
		}
		set
		{
            // The stat panel is created and configured only on the first assignment. Later
            // assignments refresh the row but leave the panel's configuration as it was.
            if (m_GameDetail == null)
            {
                GameObject stat = Instantiate(m_ExpansionObj);
                // The panel is parented to the row's parent, so it sits beside the row, not inside
                // it. That is why OnDestroy and UpdateDisplay handle it explicitly.
                stat.transform.SetParent(transform.parent);
                stat.transform.localScale = Vector3.one;
                stat.transform.localPosition = Vector3.zero;
                m_Stat = stat.GetComponent<GameListStat>();
                m_Stat.SetGameDetails(value.configuration);
            }
            m_GameDetail = value;
			UpdateVisual();
		}
	}

    public BaseScreen ParentScreen
    {
        set
        {
            m_ParentScreen = value;
        }
    }

    private void OnDestroy()
	{

        mBlockInputs = false;
        // The listeners are removed here in case the row is destroyed while a join request is
        // still pending.
        if(MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);
        }
        Destroy(m_Stat.gameObject);
	}

	public void UpdateDisplay(bool aShowIt)
	{
		// Hiding the row also hides its stat panel. Showing the row leaves the panel closed until
		// OnShowStatClick opens it.
		if(!aShowIt)
		{
			m_Stat.gameObject.SetActive(aShowIt);
		}
		gameObject.SetActive(aShowIt);
	}

	private void UpdateVisual()
	{
		m_RobotHotSwapImage.color = (m_GameDetail.configuration.game_mode == com.zenmerix.async.GameConfiguration.GameMode.HOT_SWAP) ? MonoSingleton<GameManager>.Instance.m_RobotSwapActiveColor : MonoSingleton<GameManager>.Instance.m_RobotSwapInactiveColor;
		m_FriendPresentImage.color = MonoSingleton<GameManager>.Instance.GameInfo.IsAnyoneFriend(m_GameDetail.players) ? MonoSingleton<GameManager>.Instance.m_FriendPresentActiveColor : MonoSingleton<GameManager>.Instance.m_FriendPresentInactiveColor;
		// The configuration name is used as a localization key whose format receives the first
		// player's name, so this needs at least one player in the lobby.
		m_GameNameText.text = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, m_GameDetail.configuration.name), m_GameDetail.players[0].name);
		// The text shows the current player count over min_players, for example "2/4".
		m_PlayerCountText.text = m_GameDetail.players.Count.ToString() + "/" + m_GameDetail.configuration.min_players.ToString();
	    // The timeout is read as seconds and formatted up to a days unit.
	    m_GameClockText.text = TimeSpanUtil.GetTimeText(System.TimeSpan.FromSeconds(m_GameDetail.configuration.timeout), EPlayerClockTimeFormat.HighestDivisibleMaxIsDays);

		// The reason is cached because Update and OnTooltipClick both rely on it.
		m_CannotJoinReason = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CanJoin(m_GameDetail);
		m_JoinBtn.interactable = (m_CannotJoinReason == ECannotJoinReason.None);
		// The tooltip button is shown exactly when joining is not allowed.
		m_TooltipBtn.gameObject.SetActive(!m_JoinBtn.interactable);
	}

	void LockGameListScreenCanvas(bool aLock)
	{
		GameListScreen lScreen = MonoSingleton<ScreenManager>.Instance.GetScreen(EScreen.GameListScreen) as GameListScreen;
		if(lScreen != null)
			lScreen.LockMasterCanvas(aLock);
	}

	public void OnJoinClick()
	{
		// mBlockInputs blocks repeat join requests. Only PlayerJoinFailed and OnDestroy clear it.
		if(mBlockInputs == false)
		{
			LockGameListScreenCanvas(true);
			mBlockInputs = true;
		
			MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
			MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);

			// The lobby's expansions and options are set on GameInfo before the join request is
			// sent.
			CarcGameConfigurationData lCurrentConfiguration = (CarcGameConfigurationData)MonoSingleton<GameManager>.Instance.GameInfo.ExtractGameData(m_GameDetail.configuration);
			MonoSingleton<GameManager>.Instance.GameInfo.SetExpansion(lCurrentConfiguration.GameVersions);
			MonoSingleton<GameManager>.Instance.GameInfo.SetOption(lCurrentConfiguration.GameOptions);
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.JoinLobby(m_GameDetail.game_id);
		}
	}
	// Update is called once per frame
	public void Update () 
    {
		// This runs every frame, so the button turns off as soon as the connection or
		// authentication drops and turns back on afterwards, based on the cached reason.
		if(!MonoSingleton<ConnectionManager>.Instance.Connected || 
           MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.ConnectionState != RentaBex.WelviNor.Plugin.Network.ConnectionState.Authenticated)
		{
			m_JoinBtn.interactable = false;
		}
		else
		{
			m_JoinBtn.interactable = (m_CannotJoinReason == ECannotJoinReason.None);
		}
	}

	public void OnShowStatClick()
	{
		// This toggles the panel's visibility, and the arrow animation follows the panel's new
		// state.
		m_Stat.gameObject.SetActive(!m_Stat.isActiveAndEnabled);
		m_ArrowToolTip.SetBool("IsOpen", m_Stat.gameObject.activeSelf);
	}

	public void OnTooltipClick()
	{
		if(m_CannotJoinReason == ECannotJoinReason.None)
		{
			return;
		}
			
		var vTooltipScreen = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.TooltipScreen) as TooltipScreen;

		string text = string.Empty; 

		switch(m_CannotJoinReason)
		{
			case ECannotJoinReason.NotEnoughGamePlayed:
				text = LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_SERVERBROWSER_NO20");
				// The number of games required is inserted into the message as the literal "20".
				text = string.Format(text,"20");
				break;
			case ECannotJoinReason.NotEnoughKarma:
			case ECannotJoinReason.NotEnoughRank:
				text = LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_SERVERBROWSER_POPUP_CANNOT_JOIN_MIN_KARMA_RANKING");
				break;
			default:
				break;
		}

		vTooltipScreen.SetInfo(m_ParentScreen, m_JoinBtn.transform, new Vector3(-3f, 0f, 0f), LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_GENERIC_ERROR_TITLE"), text);
	}

	private void PlayerJoinSuccess(com.zenmerix.Player aPlayer)
	{
		// The event fires for any player joining a lobby; only the local player's join moves to
		// the waiting screen.
		if(MonoSingleton<GameManager>.Instance.GameInfo.IsMyPlayer(aPlayer) == false)
			return;

		MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.GameWaitingScreen,EScreen.GameListScreen);
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.GameListScreen);
	}
	
	private void PlayerJoinFailed(com.zenmerix.async.LobbyJoinDeniedRequest.JoinError aCause)
	{
		// Both listeners are removed so that the next click subscribes them again without
		// duplicates.
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, PlayerJoinSuccess);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.async.LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, PlayerJoinFailed);

		LockGameListScreenCanvas(false);
		mBlockInputs = false;
		
		if(ApplicationManager.useDebugLog)
			Debug.LogWarning("GameListGame :: PlayerJoinFailed : Cannot join the lobby. Maybe it is full? - cause = " + aCause);

		GenericPopup.Show("CARC_ERROR_POPUP_CANNOT_JOIN_LOBBY", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, null);
	}
}
