/*
 * Shows the player's profile. It starts with a loading panel, pings the server, and when the ping
 * succeeds with a connected player it listens for cloud game data and player-change events before
 * asking for a profile refresh; either event then fills the stat fields. Update colours an online
 * dot every frame and counts down while loading, showing a lost-connection popup once if the
 * countdown runs out. The back, achievement and logout buttons log analytics and navigate away;
 * the first two also save the favourite colour. The achievement button can first retry fetching
 * achievements behind a UI lock. OnDestroy removes the lock and the listeners.
 */
using allalor.screenmanager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ProfileScreen : BaseScreen
{
	/// <summary>
	/// Seconds the loading panel may stay visible before the lost-connection popup appears. This is
	/// only the starting value of m_DelayIntenret, which the shown code never resets.
	/// </summary>
	private const float TIMER_CONNEXION_ERROR = 10;

	public string m_NAKey;
	public TMPro.TextMeshProUGUI m_PlayerNameText;
	public TMPro.TextMeshProUGUI m_RankingText;
	public TMPro.TextMeshProUGUI m_TotalGameText;
	public TMPro.TextMeshProUGUI m_LifeTimePtsText;
	public TMPro.TextMeshProUGUI m_GameWonText;
	public TMPro.TextMeshProUGUI m_TotalRoadText;
	public TMPro.TextMeshProUGUI m_TotalCastleText;
	public TMPro.TextMeshProUGUI m_TotalAbbeyText;
    public Image m_PlayerAvatarImage;
    public GameObject m_MaskAvatarImage;
    public Image m_OnlineDotImage;
    /// <summary>
    /// Indexed in parallel with GameManager.m_KarmaLevel. Object i is shown when the player's karma
    /// reaches threshold i, so that array needs at least as many entries as this one.
    /// </summary>
    public GameObject[] m_KarmaObj;
    /// <summary>
    /// OnSelectColor always walks indices 0 to 5, so this array needs at least six entries.
    /// </summary>
    public ButtonAnimator[] m_ColorAnimator;

    /// <summary>
    /// Colour index loaded from the saved profile in Start. It is written back before the screen
    /// navigates away through the back button or the achievement screen.
    /// </summary>
    private int m_FavoriteColor = 0;
    private GenericPopup m_Popup;
    public GameObject m_ProfilePNL;
    public GameObject m_LoadingPNL;
    /// <summary>
    /// Remaining countdown, decremented in Update only while the loading panel is active and no
    /// lost-connection popup has been shown.
    /// </summary>
    private float m_DelayIntenret = TIMER_CONNEXION_ERROR;
    /// <summary>
    /// Set by LostConnection so the popup appears once, whether it is triggered by a failed ping or
    /// by the loading timeout.
    /// </summary>
    private bool m_PopupLostConnectionDisplayed = false;

    protected override void Awake()
    {
        base.Awake();
        // The loading panel starts visible, which also starts the timeout in Update. Only
        // UpdateInfo hides it again.
        m_LoadingPNL.SetActive(true);
        m_ProfilePNL.SetActive(false);
        MonoSingleton<ConnectionManager>.Instance.Ping((ping) =>
       {
           if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
           {
               Debug.Log("ProfileScreen::Awake ping:" + ping);
           }
           // Both conditions must hold before anything is subscribed. A failed ping and a missing
           // connected player both fall through to the lost-connection branch below.
           if (ping == EInternetError.OK && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
           {
               MonoSingleton<GenericEventManager>.Instance.AddListener<Dictionary<string, object>>(EGlobalEvent.OnGetGameDataSuccess, OnGetGameDataSuccess);
               MonoSingleton<GenericEventManager>.Instance.AddListener<global::com.zenmerix.Player>(EGlobalEvent.OnVELSAVIKPlayerChanged, OnUpdatePlayerInfo);
               // The listeners are added before the refresh request, so a reply raised during this
               // call still reaches OnGetGameDataSuccess or OnUpdatePlayerInfo.
               MonoSingleton<NordadexManager>.Instance.VelsavikManager.ForceUpdateProfileInfo(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id);
           }
           else if (m_PopupLostConnectionDisplayed == false)
           {
               LostConnection();
           }
       });
    }

	/// <summary>
	/// Handles a duplicate-session error by leaving the screen through the back-button path, which
	/// also saves the favourite colour.
	/// </summary>
	private void VelsavikManager_OnDuplicateSessionError(global::com.zenmerix.async.ErrorRequest aError)
	{
		Debug.Log("ProfileScreen :: VelsavikManager_OnDuplicateSessionError");
		OnBackClick();
	}

    void Start()
    {
		// Start runs after Awake, so the saved colour is highlighted while the ping may still be
		// pending.
		m_FavoriteColor = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_FavoriteColor;
        OnSelectColor(m_FavoriteColor);
        StartCoroutine(Wait_CleanScreen());
    }

	/// <summary>
	/// Attaches a background screen if none exists, then removes every screen except the four
	/// listed. The background is attached first so that it is one of the screens the removal keeps.
	/// </summary>
	protected override void CleanScreen()
	{
		base.CleanScreen();
		if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
		{
			MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround, EScreen.None);
		}
		// Delete ALL screen but not 
		MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(
			new List<EScreen>()
				{
					EScreen.BackGround,
					EScreen.Error,
					EScreen.ProfileMenu,
					EScreen.TopPlayer,
				});
    }

    protected override void Update()
    {
        base.Update();

        // The dot is recoloured every frame, so it follows connection changes while the screen is
        // open.
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.ConnectionState == RentaBex.WelviNor.Plugin.Network.ConnectionState.Authenticated)
        {
            m_OnlineDotImage.color = MonoSingleton<GameManager>.Instance.m_DotOnlineColor;
        }
        else
        {
            m_OnlineDotImage.color = MonoSingleton<GameManager>.Instance.m_DotOfflineColor;
        }

        // With the ten-second limit at 60 frames per second, roughly 600 frames pass before the
        // value drops below zero. LostConnection then sets the flag, which stops further calls.
        if(m_LoadingPNL.activeSelf && m_PopupLostConnectionDisplayed == false)
        {
            m_DelayIntenret -= Time.deltaTime;
            if(m_DelayIntenret < 0)
            {
                LostConnection();
            }
        }
    }

    /// <summary>
    /// Success handler for the achievement retry started in OnAchievementClick. Both listeners are
    /// removed so that only one of success or failure is handled. The UI lock is removed, and then
    /// it navigates the same way as the ready path of OnAchievementClick.
    /// </summary>
    private void OnAchievementUnlockedList(List<RentaBex.Common.Plugin.Network.AwardStructure> aAwardList)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<RentaBex.Common.Plugin.Network.AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementGetListFail, OnAchievementGetListFail);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.UILock);
        OnSecureClick(() => {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ProfileMenu, EScreen.Achievement, AmplitudeNavAction.achievement, AmplitudeOtherAction.not_applicable);
            MonoSingleton<IglooSaveGameManager>.Instance.SaveFavoriteColor(m_FavoriteColor);
            ShowScreenAndCloseCurrent(EScreen.Achievement, true, null, true);
        });
    }

    /// <summary>
    /// Failure handler for the same retry. It unsubscribes both handlers and removes the lock, then
    /// shows an error popup. The popup is kept in m_Popup so its OK callback can remove it.
    /// </summary>
    private void OnAchievementGetListFail()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<RentaBex.Common.Plugin.Network.AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementGetListFail, OnAchievementGetListFail);
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.UILock);
		m_Popup = GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_SERVER_NOT_RESPONDING",
		ELocalizationSection.Error_msg,
		"CARC_ERROR_GENERIC_ERROR_TITLE",
		ELocalizationSection.Error_msg,
		GenericPopup.EPopupButtons.Ok, (result) => {
			MonoSingleton<ScreenManager>.Instance.RemoveScreen(m_Popup);
		});
	}

    /// <summary>
    /// Each manager is checked for null before use, so teardown does not call into a manager
    /// instance that is missing.
    /// </summary>
    protected override void OnDestroy()
    {
		// Remove locker
		if (MonoSingleton<ScreenManager>.Instance != null)
		{
			MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.UILock);
		}
        if (MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, LogoutCompleted);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnVELSAVIKPlayerChanged, OnUpdatePlayerInfo);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<Dictionary<string, object>>(EGlobalEvent.OnGetGameDataSuccess, OnGetGameDataSuccess);
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Saves the colour, then returns to the previous screen when the base class allows it,
    /// otherwise to MenuNav. The analytics call names the actual destination in each branch.
    /// </summary>
    public void OnBackClick()
    {
        OnSecureClick(() =>
        {
			MonoSingleton<IglooSaveGameManager>.Instance.SaveFavoriteColor(m_FavoriteColor);
            if (CanComeBackToLastScreen() == true)
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ProfileMenu, GetLastScreen(), AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                ShowLastScreenAndCloseCurrent();
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ProfileMenu, EScreen.MenuNav, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                ShowScreenAndCloseCurrent(EScreen.MenuNav, false, null, false);
            }
        });
    }

    /// <summary>
    /// When achievements are ready it navigates at once. Otherwise it subscribes to the success and
    /// failure events, locks the UI and retries; navigation then happens in
    /// OnAchievementUnlockedList.
    /// </summary>
    public void OnAchievementClick()
    {
        if (MonoSingleton<AchievementManager>.Instance.mIsAchievementReady == true)
        {
            OnSecureClick(() =>
            {
				MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ProfileMenu, EScreen.Achievement, AmplitudeNavAction.achievement, AmplitudeOtherAction.not_applicable);
                MonoSingleton<IglooSaveGameManager>.Instance.SaveFavoriteColor(m_FavoriteColor);
                ShowScreenAndCloseCurrent(EScreen.Achievement, true, null, true);
            });
        }
        else
        {
			MonoSingleton<GenericEventManager>.Instance.AddListener<List<RentaBex.Common.Plugin.Network.AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
			MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAchievementGetListFail, OnAchievementGetListFail);
			MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.UILock);
			MonoSingleton<AchievementManager>.Instance.RetryGetAchievement();
		}
    }

    /// <summary>
    /// A connected user gets a Yes/No confirmation. A user who is not connected skips it and goes
    /// straight to LogoutCompleted.
    /// </summary>
    public void OnLoginLogoutClick()
    {
        OnSecureClick(() =>
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ProfileMenu, AmplitudeScreen.LogoutConfirmationPopup, AmplitudeNavAction.logout, AmplitudeOtherAction.not_applicable);

            if (MonoSingleton<NordadexManager>.Instance.UserConnected)
            {
                GenericPopup.Show("CARC_UI_PROFILE_SCREEN_LOGOUT_BUTTON_POPUP", ELocalizationSection.UI_HUD,
                "CARC_UI_PROFILE_SCREEN_LOGOUT_BUTTON", ELocalizationSection.UI_HUD,
                    GenericPopup.EPopupButtons.YesNo, (result) =>
                    {
                        if (result == GenericPopup.EPopupResult.Yes)
                        {
                            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.LogoutConfirmationPopup, EScreen.ProfileMenu, AmplitudeNavAction.yes, AmplitudeOtherAction.not_applicable);
                            // LogoutCompleted is subscribed before the logout call so the
                            // disconnect event is not missed. LogoutCompleted and OnDestroy both
                            // remove the subscription again.
                            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, LogoutCompleted);
                            MonoSingleton<NordadexManager>.Instance.VELSAVIKManager_Logout();
                            MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.Lockscreen);
                        }
                        else
                        {
                            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.LogoutConfirmationPopup, EScreen.ProfileMenu, AmplitudeNavAction.no, AmplitudeOtherAction.not_applicable);

                            // Declining the logout keeps the user on this screen, so input is
                            // unlocked here instead of navigating.
                            UnlockInputs();
                        }
                    });
            }
            else
            {
                LogoutCompleted();
            }
        });
    }

	/// <summary>
	/// Marks exactly one animator as selected. For example, aColor 2 selects index 2 and clears 0,
	/// 1, 3, 4 and 5. A value outside 0 to 5 selects none but is still stored.
	/// </summary>
	public void OnSelectColor(int aColor)
	{
		for (int i = 0; i < 6; i++)
		{
			m_ColorAnimator[i].Selected = (i == aColor);
		}
		m_FavoriteColor = aColor;
	}

    /// <summary>
    /// DestroyImmediate is used because Destroy is deferred to the end of the frame. With Destroy,
    /// the GetComponent call that follows in the update methods would still return the old loader
    /// instead of adding a fresh one.
    /// </summary>
    void CleanupPlayerAvatarLoader()
    {
        PlayerAvatarLoader request = this.gameObject.GetComponent<PlayerAvatarLoader>();
        if (request != null)
        {
            GameObject.DestroyImmediate(request);
        }
    }

    /// <summary>
    /// Hides the loading panel, which stops the timeout in Update. Connected users get stats from
    /// the player object and the local save; otherwise every stat reads "N/A" and the karma objects
    /// are hidden.
    /// </summary>
    void UpdateInfo()
    {
        if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
        {
            Debug.Log("ProfileScreen::UpdateInfo");
        }

        m_LoadingPNL.SetActive(false);
        m_ProfilePNL.SetActive(true);
        string DataNotAvailableStr = "N/A";

        global::com.zenmerix.Player myPlayer = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
        if (MonoSingleton<NordadexManager>.Instance.UserConnected)
        {   
            CleanupPlayerAvatarLoader();
            PlayerAvatarLoader request = this.gameObject.GetComponent<PlayerAvatarLoader>();
            if (request == null)
            {
                request = this.gameObject.AddComponent<PlayerAvatarLoader>();
            }
            request.Init(myPlayer.w_w_w_id, null,
                (sprite) => {
                SetAvatar(sprite);
            });
            
            m_PlayerNameText.text = myPlayer.name;
            // Formatted with no decimal places.
            m_RankingText.text = myPlayer.rank_score.ToString("0");
            // Shows whichever is larger, games won or games played. For example, 12 won and 10
            // played displays "12".
            m_TotalGameText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_GameWon > MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_GamePlayed ? MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_GameWon.ToString() : MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_GamePlayed.ToString();
            m_LifeTimePtsText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_LifeTimePts.ToString();
            m_GameWonText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_GameWon.ToString();
            m_TotalRoadText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_TotalRoads.ToString();
            m_TotalCastleText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_TotalCastles.ToString();
            m_TotalAbbeyText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_TotalAbbeys.ToString();

            // All visible karma objects share one colour taken from the five-star level. For
            // instance, with thresholds 0, 20, 40, 60 and 80, a karma of 45 shows the first three
            // objects.
            int karmaLevel = KarmaUtil.Get5StarRatingByKarmaLevel(myPlayer.karma);
            Color karmaColor = KarmaUtil.GetColorByKarmaLevel(karmaLevel);
            for (int i = 0; i < m_KarmaObj.Length; i++)
            {
                m_KarmaObj[i].SetActive(myPlayer.karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
                m_KarmaObj[i].GetComponent<Image>().color = karmaColor;
            }
        }
        else
        {
            m_PlayerNameText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_OfflinePlayerName;
            m_RankingText.text = DataNotAvailableStr;
            m_TotalGameText.text = DataNotAvailableStr;
            m_LifeTimePtsText.text = DataNotAvailableStr;
            m_GameWonText.text = DataNotAvailableStr;
            m_TotalRoadText.text = DataNotAvailableStr;
            m_TotalCastleText.text = DataNotAvailableStr;
            m_TotalAbbeyText.text = DataNotAvailableStr;

            for (int i = 0; i < m_KarmaObj.Length; i++)
            {
                m_KarmaObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the same fields as UpdateInfo, but the stats come from the cloud dictionary instead of
    /// the local save. Unlike UpdateInfo, it does not switch the loading and profile panels.
    /// </summary>
    void UpdateInfoBySaveCloud(Dictionary<string, object> aGameData)
    {
        if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
        {
            Debug.Log("ProfileScreen::UpdateInfoBySaveCloud");
        }
        global::com.zenmerix.Player myPlayer = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
        string DataNotAvailableStr = "N/A";

        if (MonoSingleton<NordadexManager>.Instance.UserConnected)
        {
            CleanupPlayerAvatarLoader();
            PlayerAvatarLoader request = this.gameObject.GetComponent<PlayerAvatarLoader>();
            if (request == null)
            {
                request = this.gameObject.AddComponent<PlayerAvatarLoader>();
            }
           
            request.Init(myPlayer.w_w_w_id, null,
                (sprite) => {
                    SetAvatar(sprite);
                });

            m_PlayerNameText.text = myPlayer.name;
            m_RankingText.text = myPlayer.rank_score.ToString("0");
            // Each value is cast to string. A missing key throws KeyNotFoundException and a
            // non-string value throws InvalidCastException; the caller only checks the entry count
            // first.
            m_TotalGameText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_PLAYED.ToString()];
            m_LifeTimePtsText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_LIFE_TIME_PTS.ToString()];
            m_GameWonText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_WON.ToString()];
            m_TotalRoadText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ROADS.ToString()];
            m_TotalCastleText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_CASTLES.ToString()];
            m_TotalAbbeyText.text = (string)aGameData[SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ABBEYS.ToString()];

            int karmaLevel = KarmaUtil.Get5StarRatingByKarmaLevel(myPlayer.karma);
            Color karmaColor = KarmaUtil.GetColorByKarmaLevel(karmaLevel);
            for (int i = 0; i < m_KarmaObj.Length; i++)
            {
                m_KarmaObj[i].SetActive(myPlayer.karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
                m_KarmaObj[i].GetComponent<Image>().color = karmaColor;
            }
        }
        else
        {
            m_PlayerNameText.text = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_OfflinePlayerName;
            m_RankingText.text = DataNotAvailableStr;
            m_TotalGameText.text = DataNotAvailableStr;
            m_LifeTimePtsText.text = DataNotAvailableStr;
            m_GameWonText.text = DataNotAvailableStr;
            m_TotalRoadText.text = DataNotAvailableStr;
            m_TotalCastleText.text = DataNotAvailableStr;
            m_TotalAbbeyText.text = DataNotAvailableStr;
            
            for(int i = 0; i < m_KarmaObj.Length; i++)
            {
                m_KarmaObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both the image and its mask are switched on every time. When no sprite arrives, the mask is
    /// hidden and the image keeps whatever sprite it already had.
    /// </summary>
    void SetAvatar(Sprite aAvatar)
    {
     
     
        m_PlayerAvatarImage.gameObject.SetActive(true);
        m_MaskAvatarImage.SetActive(true);
        if (aAvatar != null)
        {
            m_PlayerAvatarImage.sprite = aAvatar;
        }
        else  //no image so remove circle mask
        {
            m_MaskAvatarImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reached either from the disconnect event after a confirmed logout or directly when no user
    /// is connected. In both cases it clears the push tag and the stored login data, then returns
    /// to MenuNav.
    /// </summary>
    void LogoutCompleted()
    {
		MonoSingleton<OneSignalManager>.Instance.SetTag(string.Empty);
		// Stop listening
		MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, LogoutCompleted);
		// Reset data login
		MonoSingleton<IglooSaveGameManager>.Instance.ResetPassword();

        ShowScreenAndCloseCurrent(EScreen.MenuNav, false, null, false);
    }

    /// <summary>
    /// Refreshes only when the changed player is the connected one; change events for any other
    /// player are ignored.
    /// </summary>
    void OnUpdatePlayerInfo(global::com.zenmerix.Player aPlayer)
    {
        if (ApplicationManager.useDebugLog && Debug.isDebugBuild)
        {
            Debug.Log("ProfileScreen::OnUpdatePlayerInfo " + aPlayer.name);
        }
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null && aPlayer.w_w_w_id == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Expects a "data" entry holding a dictionary, which must contain a "Carcassonne" dictionary.
    /// The log in the else branch is written only when that key is absent. A dictionary with too
    /// few entries is ignored without a log.
    /// </summary>
    void OnGetGameDataSuccess(Dictionary<string, object> aGameData)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("ProfileScreen::OnGetGameDataSuccess");
        }

        Dictionary<string, object> AllUsersData = aGameData["data"] as Dictionary<string, object>;

        if (AllUsersData.ContainsKey("Carcassonne"))
        {
            Dictionary<string, object> UserData = AllUsersData["Carcassonne"] as Dictionary<string, object>;
            // Casting LAST to int gives its enum value, which is used here as the minimum number
            // of entries UpdateInfoBySaveCloud needs.
            if (UserData != null && UserData.Count >= (int)SaveGameCloud.SaveGameCloudKey.LAST)
            {
                UpdateInfoBySaveCloud(UserData);
            }
        }
        else
        {
            Debug.Log("IglooSaveGameManager:OnGetGameDataSuccess \"data\" fail");
        }
    }

    /// <summary>
    /// The flag is set before the popup so neither the ping callback nor the timeout shows a second
    /// one. Pressing OK removes every screen except Error and BackGround, then opens MenuNav.
    /// </summary>
    public override void LostConnection()
    {
        base.LostConnection();
		m_PopupLostConnectionDisplayed = true;
		GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (result2) =>
		{
			MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(
					new List<EScreen>()
						{
							EScreen.Error,
							EScreen.BackGround,
						}
				);
			MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MenuNav);
		});
	}
}
