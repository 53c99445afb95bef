/*
 * Runs the game's main menu screen: on start it resets shared state, joins the online lobby when
 * logged in, and picks which boot popup to show (first-run tutorial offer, otherwise the rate
 * prompt). Two coroutines wait for the player to connect before subscribing to the connection and
 * game-list events. Each game-list event then refreshes the resume and online-player labels, the
 * notification badge and timed-out forfeits. Button handlers pass through OnSecureClick; the
 * online, chat and profile paths require a connection and a successful login before changing
 * screen. A separate coroutine cycles the new-DLC panel through a list of expansions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using allalor.screenmanager;
using allalor.carcassonne.input;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

//! Main menu allows the user to launch game. 
public class MainMenuScreen : BaseScreen
{
	/// <summary>
	/// Static, so it survives menu re-entry: the automatic jump to the resume screen happens at
	/// most once while the process runs, because nothing in this class sets it back to true.
	/// </summary>
	static bool m_IsFirstDisplay = true;
	/// <summary>
	/// Static cache of the last online-player count written to a label; -1 matches no real count,
	/// so the next SetPlayerOnlineCount call always writes.
	/// </summary>
	static int m_LastFrameOnlinePlayerCount = -1;

	public Button m_QuitBtn;//! Button quit game
	public Button m_ResumeBtn;//! Button for resume game
	public GameObject m_Notification;//! Notification
    public AutoLocalizationTMP m_ResumeGameCount;//! Number of games to display on resume button
    public AutoLocalizationTMP m_PlayerConnectedCount;//! Label of number of connected players
    /// <summary>
    /// Per-instance cache of the last resume-game count, so UpdateNumbersOfGame skips relabelling
    /// when the count is unchanged.
    /// </summary>
    private int m_LastFrameGameCount = -1;
    [SerializeField]
    private PlayerAvatar m_PlayerAvatar;//! The player avatar

    /// <summary>
    /// Seconds each expansion stays selected in the new-DLC loop, passed to WaitForSeconds.
    /// </summary>
    private static float TIME_BETWEEN_LOOP = 20;

    /// <summary>
    /// Set to true when the shop is opened from this menu; this class only ever sets it to true,
    /// leaving other code to read it.
    /// </summary>
    public static bool m_OpenShopFromMainMenu = false;
    
    /// <summary>
    /// Expansions cycled by LoopNewDLC in list order, wrapping back to the first.
    /// </summary>
    public List<EGameVersion> m_newDLCToLoopList;

    private NewDLCScreen m_newDLCScreen;
    /// <summary>
    /// Handle of the running LoopNewDLC coroutine, kept so ResetLoop, CleanScreen and OnDestroy can
    /// stop it.
    /// </summary>
    private Coroutine m_LoopNewDLCCoroutine;
    private static double TIME_FOR_DISMISS = 3;

    /*!
     * \fn void Start()
	   \brief Called at the beginning of the frame after the instantiation frame.
	*/
    void Start()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("MainMenuScreen :: Start");

        // Clears the static label cache so this new menu instance writes its online-player label
        // even if the count matches the previous visit.
        m_LastFrameOnlinePlayerCount = -1;
        if (InputManager.Instance != null)
        {
            InputManager.Instance.BlockMultitouch();
        }

        ConnectionManager.Instance.Resume();
        m_QuitBtn.gameObject.SetActive(false);
        if (m_PlayerAvatar == null)
        {
            CarcaLogger.LogError("MainMenuScreen::Start PlayerAvatarImage not init in inspector");
        }

        // Game info is reset each time the menu starts, so data from a previous match does not
        // carry into the next setup.
        GameManager.Instance.GameInfo.Reset("GameManager");

        // Friend and ignore lists are refreshed and the main lobby is joined only for a user who
        // is already logged in; otherwise the later connection path handles it.
        if (NordadexManager.Instance.VelsavikManager.IsLoggedIn)
        {
            NordadexManager.Instance.VelsavikManager.UpdateFriends_Ignores();
            NordadexManager.Instance.VelsavikManager.JoinMainLobby();
        }
        SoundManager.Instance.PlayMenuMusic();

        // The resume button starts disabled with a zero count and an empty key;
        // UpdateNumbersOfGame below enables it once a saved game is found.
        m_ResumeBtn.interactable = false;
        m_ResumeGameCount.SetNewKey(string.Empty, new object[] { 0 }, ELocalizationSections.ESections.UI_HUD);

        // The first-run tutorial offer takes precedence: the rate prompt is tried only when that
        // popup is not shown and the app has just booted, so the two never appear together.
        if (!IglooSaveGameManager.Instance.DataSettings.m_FTUE && ApplicationManager.Instance.Configuration.UseFTUEPopup)
        {
            ShowFTUEPopup();
        }
        else if (ApplicationManager.Instance.IsAppBoot)
        {
            ValidateRateMyApp();
        }

        // The version check runs only on boot; its callback shows the update popup when the check
        // succeeds and reports an older version.
        if(ApplicationManager.Instance.IsAppBoot)
        {
            GameManager.Instance.OnlineVersionChecker.HasLatestVersion(OnVersionValidationChecked);
        }

        // Counts only local saves here; online games are added when OnReceiveGameList calls it
        // with the default of true.
        UpdateNumbersOfGame(false);

        // For each forced expansion not yet bought, the store item is made purchasable and
        // visible, and then granted through BuyNewContentSucess with true, so the expansion is
        // unlocked without a purchase.
        if(CarcaStoreDataManager.Instance.UseForceExpansionUnlock)
        {
            for (int i = 0; i < CarcaStoreDataManager.Instance.ForceExpansionUnlock.Count; i++)
            {
                    if (!IglooSaveGameManager.Instance.DataIAPStore.IsBuy(CarcaStoreDataManager.Instance.ForceExpansionUnlock[i]))
                    {
                        CarcaStoreDataManager.Instance.GetStoreItem(CarcaStoreDataManager.Instance.ForceExpansionUnlock[i]).CanBePurchased = true;
                        CarcaStoreDataManager.Instance.GetStoreItem(CarcaStoreDataManager.Instance.ForceExpansionUnlock[i]).VisibleOnStore = true;
                        GameManager.Instance.BuyNewContentSucess(CarcaStoreDataManager.Instance.ForceExpansionUnlock[i], true);
                    }
            }
        }

        // Both coroutines start together; WaitPlayerIsConnected sets up the event listeners once
        // the user is connected or its frame budget runs out.
        StartCoroutine(WaitPlayerIsConnected());
        StartCoroutine(Wait_CleanScreen());

        GameManager.Instance.OnMainMemnu();
    }

    /// <summary>
    /// Restarts the expansion loop: any running loop is stopped first so only one is active, and
    /// the new-DLC screen is attached and kept for LoopNewDLC to drive.
    /// </summary>
    public void ResetLoop()
    {
        if (m_LoopNewDLCCoroutine != null)
            StopCoroutine(m_LoopNewDLCCoroutine);
        m_newDLCScreen = ScreenManager.Instance.AttachScreen(EScreen.NewDLC) as NewDLCScreen;
        m_LoopNewDLCCoroutine = StartCoroutine(LoopNewDLC());
    }

    /// <summary>
    /// Selects an expansion, waits TIME_BETWEEN_LOOP seconds, then moves on with a modulo wrap;
    /// with three entries the order is 0, 1, 2, 0, and so on. The list must hold at least one
    /// entry, since index 0 is read before any wrap, and m_newDLCScreen must already be set by
    /// ResetLoop.
    /// </summary>
    IEnumerator LoopNewDLC()
    {
        int index = 0;
        while (true)
        {
            m_newDLCScreen.SelectExpansion(m_newDLCToLoopList[index]);
            yield return new WaitForSeconds(TIME_BETWEEN_LOOP);
            index = (index + 1) % m_newDLCToLoopList.Count;
        }
    }

    /// <summary>
    /// Clears screens for the menu: the background is attached first if it is missing, so it exists
    /// before RemoveAllScreen is given the list of screens, and the expansion loop is stopped
    /// before the new-DLC screen is touched.
    /// </summary>
    protected override void CleanScreen()
    {
        base.CleanScreen();

        if (ScreenManager.Instance.ScreenExist(EScreen.BackGround) == false)
        {
            ScreenManager.Instance.AttachScreen(EScreen.BackGround);
        }

        if (m_LoopNewDLCCoroutine != null)
            StopCoroutine(m_LoopNewDLCCoroutine);
        ScreenManager.Instance.RemoveAllScreen(new List<EScreen> {
            EScreen.BackGround,
            EScreen.GenericPopup,
            EScreen.MainMenu,
            EScreen.NoticePopup,
            EScreen.LoadPopup,
            EScreen.NewDLC
        });
    }

    /// <summary>
    /// Version check callback from boot: a failed check (success false) shows nothing; only a
    /// successful check reporting an older version opens the update popup.
    /// </summary>
    void OnVersionValidationChecked(bool success, bool hasLastVersion)
    {
        if (success && !hasLastVersion)
        {
            GameManager.Instance.ShowNeedToUpdatePopup();
        }
    }

    /*!
     * \fn void OnReceiveGameList()
	   \brief Called when receiving event OnReceiveUserGameList.
	*/
    void OnReceiveGameList()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " BUG_MAIN_MENU MainMenuScreen::OnReceiveGameList");

        // With the default argument this count now includes ongoing online games as well as local
        // saves.
        UpdateNumbersOfGame();
        SetPlayerOnlineCount(m_PlayerConnectedCount);
        
        // The notification check may open the resume screen, and the forfeit pass then runs on the
        // timed-out list.
        CheckOnlineGameStatus();
        CheckOnlineGameforfeitTimeOut();
    }

    /*!
     * \fn void OnDestroy()
	   \brief Called when the MonoBehaviour will be destroyed. Stop listening to events OnReceiveUserGameList, OnUserIsConnected.
	*/
    protected override void OnDestroy()
    {
        if(ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " BUG_MAIN_MENU MainMenuScreen::Destroy");

        // Stops the expansion loop and removes both listeners so no callback reaches this
        // destroyed screen; the null check on the event manager avoids calling into a missing
        // instance.
        if (m_LoopNewDLCCoroutine != null)
            StopCoroutine(m_LoopNewDLCCoroutine);

        if (GenericEventManager.Instance != null)
        {
            GenericEventManager.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList);
            GenericEventManager.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, OnUserConnected);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Polls once per frame for up to 500 frames. If the user connects within that time,
    /// UserConnected runs to completion and the loop ends early. Either way, OnUserIsConnected is
    /// registered afterwards, so any later connection reruns UserConnected.
    /// </summary>
    IEnumerator WaitPlayerIsConnected()
    {
        int wait = 500;
        for(int i=0; i<wait; ++i)
        {
            if (!NordadexManager.Instance.UserConnected)
            {
                yield return null;
            }
            else
            {
                yield return UserConnected();
                break;
            }
        }
        GenericEventManager.Instance.AddListener(EGlobalEvent.OnUserIsConnected, OnUserConnected);
    }

    /// <summary>
    /// Runs after a connection: the avatar is initialised after two frames, and the game-list
    /// listener is added two frames later. When the user is still connected, a resume-list refresh
    /// is forced, and its reply reaches OnReceiveGameList.
    /// </summary>
    IEnumerator UserConnected()
    {
        // Wait for avatar to refresh
        yield return null;
        yield return null;
        m_PlayerAvatar.InitMyAvatar(true);
        yield return null;
        
        yield return null; // For Velsavik response, to refreh number of online player
        if (ApplicationManager.useDebugLog)
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " BUG_MAIN_MENU MainMenuScreen::Start Register to event");
        
        GenericEventManager.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList);

        // Connection is checked again because it can drop during the frames yielded above.
        if (NordadexManager.Instance.UserConnected)
        {
            NordadexManager.Instance.ForceRefreshResumeGameList();
            SetPlayerOnlineCount(m_PlayerConnectedCount);
        }
    }

    void OnUserConnected()
    {
        StartCoroutine(UserConnected());
    }

    /*!
     * \fn void CheckOnlineGameStatus()
	   \brief Check if there is a notification to display.
	*/
    void CheckOnlineGameStatus()
    {
        // Looks for any ongoing game in which the local player is the active player. The player
        // match is made on w_w_w_id, while the turn is compared against the player's id.
        List<com.zenmerix.async.StatusReport> games = NordadexManager.Instance.GetOnlineGameOnGoing;

        bool needNotification = false;
        for (int i = 0; i < games.Count; i++)
        {
            for (int j = 0; j < games[i].players.Count; ++j)
            {
                if (games[i].players[j].w_w_w_id == NordadexManager.Instance.GetMyPlayer().w_w_w_id)
                {
                    if (games[i].active_player == games[i].players[j].id)
                    {
                        needNotification = true;

                        // On the first hit since launch, the menu opens the resume screen
                        // automatically; later hits only show the badge.
                        if (m_IsFirstDisplay)
                        {
                            m_IsFirstDisplay = false;
                            OnResumeClick();
                        }
                        // This break leaves the inner player loop only; the check after the loop
                        // stops the outer game loop too.
                        break;
                    }
                }
            }

            if (needNotification)
                break;
        }
        m_Notification.SetActive(needNotification);
    }
    
    /*!
     * \fn void CheckOnlineGameforfeitTimeOut()
	   \brief Check if there was game forfeit miss timeout.
	*/
    void CheckOnlineGameforfeitTimeOut()
    {
        // Each game in the forfeit-timeout list is forfeited through the server manager by its
        // game_id; an empty list does nothing.
        List<com.zenmerix.async.StatusReport> games = NordadexManager.Instance.GetOnlineGameForfeitTimeOut;

        if (games.Count > 0)
        {
            for (int i = 0; i < games.Count; i++)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("MainMenuScreen::CheckOnlineGameforfeitTimeOut Forfeit:" + games[i].game_id);
                }
                NordadexManager.Instance.VelsavikManager.Forfeit(games[i].game_id);
            }
        }
    }

    /*!
     * \fn virtual void LostConnection()
	   \brief Called by the application manager if the connection is lost on detected.
	*/
    public override void LostConnection()
    {
        // After the base handling, the login and register popups are removed if open, so no
        // credentials popup is left over a lost connection.
        base.LostConnection();
        if (ScreenManager.Instance.ScreenExist(EScreen.LoginPopup))
        {
            ScreenManager.Instance.RemoveScreen(EScreen.LoginPopup);
        }
        if (ScreenManager.Instance.ScreenExist(EScreen.RegisterPopup))
        {
            ScreenManager.Instance.RemoveScreen(EScreen.RegisterPopup);
        }
    }

    /*!
     * \fn void OnResumeClick()
	   \brief Called when clicking on resume button.
	*/
    public void OnResumeClick()
    {
        // Logs the navigation, removes the new-DLC panel and swaps this menu for the resume
        // screen; the same steps serve the automatic jump from CheckOnlineGameStatus.
        OnSecureClick(delegate
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.ResumeGame, AmplitudeNavAction.resume);
            ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
            ShowScreenAndCloseCurrent(EScreen.ResumeGame);
        });

    }

	/*!
     * \fn void OnLocalClick()
	   \brief Called when clicking on local game button.
	*/
	public void OnLocalClick()
    {
        OnSecureClick(delegate
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.LocalMatchmaking, AmplitudeNavAction.local);
            ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
            ShowScreenAndCloseCurrent(EScreen.LocalMatchmaking);
        });
    }

    /*!
     * \fn void OnOnlineClick()
       \brief Called when clicking on Online game button.
    */
	public void OnOnlineClick()
	{
        // The version check runs first; the connection and login steps continue in
        // OnOnlineClickVersionCheck once it answers.
        OnSecureClick(delegate
        {
            GameManager.Instance.OnlineVersionChecker.HasLatestVersion(OnOnlineClickVersionCheck);
        });
    }

    /// <summary>
    /// Checks run in order: outdated version, no connection, reconnection in progress, then login.
    /// A failed check (aSuccess false) does not block; only a successful check reporting an older
    /// version stops here. Each path that stays on this menu calls UnlockInputs.
    /// </summary>
    void OnOnlineClickVersionCheck(bool aSuccess, bool aHasLatestVersion)
    {
        if(aSuccess && !aHasLatestVersion)
        {
            GameManager.Instance.ShowNeedToUpdatePopup();
            UnlockInputs();
            return;
        }

        // No connection: an error popup is shown, and its Ok unlocks input and runs LostConnection
        // to clear any login popups.
        if (ConnectionManager.Instance.Connected == false)
        {
            GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
            {
                UnlockInputs();
                LostConnection();
            });
        }
        else if (NordadexManager.Instance != null && NordadexManager.Instance.VelsavikManager.ServerConnection.IsProcessingReconnection == false)
        {
            LoginPopup.ShowLoginPopup(delegate (bool success)
            {
                if (success)
                {
                    AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.OnlineMatchmaking, AmplitudeNavAction.online);

                    ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
                    ShowScreenAndCloseCurrent(EScreen.OnlineMatchmaking);
                }
                else
                {
                    UnlockInputs();
                    if (ApplicationManager.useDebugLog)
                        Debug.Log("Login failed or canceled");
                }
            });
        }
        else
        {
            GenericPopup.Show("CARC_UI_POPUP_LOGIN_WAIT_DESC", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
            {
                UnlockInputs();
                LostConnection();
            });
        }
    }

    /*!
     * \fn void OnQuitClick()
	   \brief Called when clicking on quit button.
	*/
    public void OnQuitClick()
    {
        // Logs the quit popup before it opens; its YesNo answer is logged again in the callback.
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, AmplitudeScreen.QuitConfirmationPopup, AmplitudeNavAction.back);

        GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_POPUP_QUIT_MESSAGE.ToString(), ELocalizationSection.UI_HUD, ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_POPUP_QUIT_TITLE.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.YesNo, delegate(GenericPopup.EPopupResult result)
        {
            // Ok is the yes answer: the online manager is disposed before Application.Quit; any
            // other answer stays on the menu.
            if (result == GenericPopup.EPopupResult.Ok)
            {
                AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.QuitConfirmationPopup, AmplitudeScreen.not_applicable, AmplitudeNavAction.yes);
                NordadexManager.Instance.Dispose();
                Application.Quit();
            }
            else
            {
                AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.QuitConfirmationPopup, EScreen.MainMenu, AmplitudeNavAction.no);
            }
        });
    }

    /*!
    * \fn void OnChatClick()
    * \brief Called when clicking on chat button
    */
    public void OnChatClick()
    {
        OnSecureClick(delegate
        {
            GameManager.Instance.OnlineVersionChecker.HasLatestVersion(OnChatClickVersionCheck);
        });
    }

    /// <summary>
    /// Follows the same checks as OnOnlineClickVersionCheck, but on success the chat lobby is
    /// attached directly. This returns the instance, which SetIsChat needs, and passes the main
    /// menu as the second argument; the new-DLC panel and this menu are then removed.
    /// </summary>
    void OnChatClickVersionCheck(bool aSuccess, bool aHasLatestVersion)
    {
        if (aSuccess && !aHasLatestVersion)
        {
            GameManager.Instance.ShowNeedToUpdatePopup();
            UnlockInputs();
            return;
        }

        if (ConnectionManager.Instance.Connected == false)
        {
            GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
            {
                UnlockInputs();
                LostConnection();
            });
        }
        else if (NordadexManager.Instance != null && NordadexManager.Instance.VelsavikManager.ServerConnection.IsProcessingReconnection == false)
        {
            LoginPopup.ShowLoginPopup(delegate (bool success)
            {
                if (success)
                {
                    AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.ChatLobby, AmplitudeNavAction.chat);

                    MatchmakingLobbyScreen newscreen = ScreenManager.Instance.AttachScreen(EScreen.ChatLobby, EScreen.MainMenu) as MatchmakingLobbyScreen;
                    newscreen.SetIsChat();
                    ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
                    ScreenManager.Instance.RemoveScreen(this);
                }
                else
                {
                    UnlockInputs();
                    Debug.LogError("Login failed or canceled");
                }
            });
        }
        else
        {
            GenericPopup.Show("CARC_UI_POPUP_LOGIN_WAIT_DESC", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
            {
                UnlockInputs();
                LostConnection();
            });
        }
    }

    /*!
     * \fn void OnOptionClick()
	   \brief Called when clicking on option button.
	*/
    public void OnOptionClick()
    {
        OnSecureClick(delegate
        {
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.OptionScreen, AmplitudeNavAction.options);
            ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
            ShowScreenAndCloseCurrent(EScreen.OptionScreen);
        });
    }

    /// <summary>
    /// Uses the connection and login checks of the online path, without a version check.
    /// </summary>
    public void OnProfileClick()
    {
        OnSecureClick(delegate
        {
            if (ConnectionManager.Instance.Connected == false)
            {
                GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
                {
                    UnlockInputs();
                    LostConnection();
                });
            }
            else if (NordadexManager.Instance != null && NordadexManager.Instance.VelsavikManager.ServerConnection.IsProcessingReconnection == false)
            {
                LoginPopup.ShowLoginPopup(delegate (bool success)
                {
                    if (success)
                    {
                        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.ProfileScreen, AmplitudeNavAction.profile);

                        ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
                        ShowScreenAndCloseCurrent(EScreen.ProfileScreen);
                    }
                    else
                    {
                        UnlockInputs();
                        Debug.LogWarning("Login failed or canceled");
                    }
                });
            }
            else
            {
                GenericPopup.Show("CARC_UI_POPUP_LOGIN_WAIT_DESC", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
                {
                    UnlockInputs();
                    LostConnection();
                });
            }
        });
    }

    /*!
     * \fn void OnVELSAVIKClick()
	   \brief Called when clicking on more games button.
	*/
    public void OnVELSAVIKClick()
    {
        // Not wrapped in OnSecureClick. The what's-new screen is attached over the menu without
        // closing it.
        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.WhatsNewScreen, AmplitudeNavAction.more_games);
        ScreenManager.Instance.AttachScreen(EScreen.WhatsNewScreen);
    }

    /*!
     * \fn void OnShopClick()
       \brief Called when clicking on Shop button.
    */
    public void OnShopClick()
    {
        OnSecureClick(delegate
        {
            // Unlike the online paths, the no-connection popup here only unlocks input and skips
            // LostConnection.
            if (ConnectionManager.Instance.Connected == false)
            {
                GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult resultCallback)
                {
                    UnlockInputs();
                });
            }
            else
            {
                AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MainMenu, EScreen.ShopWindow, AmplitudeNavAction.shop);
                AmplitudeManager.Instance.ShopStart(AmplitudeShopEntryPoint.shop_button);

                // Set before the screen swap so the shop can tell it was opened from the menu.
                m_OpenShopFromMainMenu = true;

                ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
                ShowScreenAndCloseCurrent(EScreen.ShopWindow);
            }
        });
    }

    /// <summary>
    /// Sum of local saves and, unless excluded, ongoing online games; for example, 2 local saves
    /// and 3 online games give 5.
    /// </summary>
    int GetGameCount(bool aIncludeOnlineGames = true)
    {
        int localSaveCount = IglooSaveGameManager.Instance.LocalSaveGameCount;
        int onlineCount = 0;
        if (aIncludeOnlineGames == true)
        {
            onlineCount = NordadexManager.Instance.GetOnlineGameOnGoing.Count;
        }
        return localSaveCount + onlineCount;
    }

    /*!
     * \fn void SetPlayerOnlineCount(AutoLocalizationTMP aATMP, bool aTextOnly = false)
	   \brief \b Static Change the number of connected players
	   \param aATMP Textfield containing the text to update.
	   \param aTextOnly Do we want only the text or the text + number of player
	*/
    public static void SetPlayerOnlineCount(AutoLocalizationTMP aATMP, bool aTextOnly = false)
    {
        // A missing label is logged and skipped, so the static cache is not updated for it.
        if (aATMP == null)
        {
            Debug.LogError("MainMenuScreen -> SetPlayerOnlineCount -> aATMP is NULL!!!!");
            return;
        }

        // The cache is static and compares only the count, so it is shared by every label passed
        // in; a second label with the same count returns early.
        int amountofPlayer = NordadexManager.Instance.AmountOnlinePlayers;
        if (m_LastFrameOnlinePlayerCount == amountofPlayer)
        {
            return;
        }
        m_LastFrameOnlinePlayerCount = amountofPlayer;


        string localizationKey = string.Empty;
        // A disconnected user always gets the plain subtext; when connected, a count of 0 or 1
        // picks the singular key and 2 or more picks the plural one, with for example 5 filling
        // the parameter.
        if (NordadexManager.Instance.UserConnected == false)
        {
            localizationKey = ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_ONLINE_BUTTON_SUBTEXT.ToString();
        }
        else if (amountofPlayer < 2)
        {
            localizationKey = ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_ONLINE_BUTTON_SUBTEXT_SINGULAR.ToString();
        }
        else
        {
            localizationKey = ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_ONLINE_BUTTON_SUBTEXT2.ToString();
        }

        object[] parameters = new object[] { amountofPlayer };
        // With aTextOnly, the count parameter becomes an empty string, so the key is shown without
        // a number.
        if (aTextOnly == true)
        {
            parameters[0] = string.Empty;
        }

        aATMP.SetNewKey(localizationKey, parameters, ELocalizationSections.ESections.UI_HUD);
    }

    void UpdateNumbersOfGame(bool aIncludeOnlineGames = true)
    {
        int amountofGame = GetGameCount(aIncludeOnlineGames);
        // Because of the -1 starting value, the first call with a nonnegative count always updates
        // the label.
        if (m_LastFrameGameCount == amountofGame)
        {
            return;
        }
        m_LastFrameGameCount = amountofGame;

        string localizationKey = string.Empty;
        // A count of 0 disables the button and leaves the key empty; 1 uses the singular key and 2
        // or more the plural one.
        m_ResumeBtn.interactable = amountofGame > 0;
        if (amountofGame == 1)
        {
            localizationKey = ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_RESUME_BUTTON_SUBTEXT_SINGULAR.ToString();
        }
        else if (amountofGame > 1)
        {
            localizationKey = ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_RESUME_BUTTON_SUBTEXT.ToString();
        }

        object[] parameters = new object[] { amountofGame };
        m_ResumeGameCount.SetNewKey(localizationKey, parameters, ELocalizationSections.ESections.UI_HUD);
    }

    /// <summary>
    /// Only logs when debug logging is on, dumping every value that ValidateRateMyApp compares,
    /// tagged with the caller name in aFrom.
    /// </summary>
    public void DisplayRateMyAppCondition (string aFrom)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ROBIN " + aFrom + " m_ShouldRatePopupBeShown " + IglooSaveGameManager.Instance.DataProfile.m_ShouldRatePopupBeShown +
            " m_ShouldRatePopupBeShownLater " + IglooSaveGameManager.Instance.DataProfile.m_ShouldRatePopupBeShownLater +
            " m_IsLastGameWon " + IglooSaveGameManager.Instance.DataProfile.m_IsLastGameWon +
            " m_GamePlayed " + IglooSaveGameManager.Instance.DataProfile.m_GamePlayed +
            " m_NbGamesPlayedLastTimeRatePopupShown " + IglooSaveGameManager.Instance.DataProfile.m_NbGamesPlayedLastTimeRatePopupShown +
            " NumberOfGamesBeforeRatePopup " + ApplicationManager.Instance.Configuration.RateMyAppConfig.NumberOfGamesBeforeRatePopup +
            " m_LastTimeRatePopupDisplayed " + IglooSaveGameManager.Instance.DataProfile.m_LastTimeRatePopupDisplayed +
            " NumberOfDaysBeforeRatePopup " + ApplicationManager.Instance.Configuration.RateMyAppConfig.NumberOfDaysBeforeRatePopup);
    }

    /// <summary>
    /// The prompt is shown only if the profile allows it. Without the later flag, a won last game
    /// is enough. With it, &amp;&amp; binds before ||, so the test is (last game won and games
    /// since the last prompt at least NumberOfGamesBeforeRatePopup) or whole days since the last
    /// prompt at least NumberOfDaysBeforeRatePopup. For example, 12 played, last shown at 7, with a
    /// threshold of 5 gives 5 &gt;= 5, which passes after a win.
    /// </summary>
    void ValidateRateMyApp()
    {
        DisplayRateMyAppCondition("MainMenuScreen::ValidateRateMyApp");
        if (IglooSaveGameManager.Instance.DataProfile.m_ShouldRatePopupBeShown)
        {
            if (IglooSaveGameManager.Instance.DataProfile.m_ShouldRatePopupBeShownLater)
            {
                if(IglooSaveGameManager.Instance.DataProfile.m_IsLastGameWon &&
                    IglooSaveGameManager.Instance.DataProfile.m_GamePlayed - IglooSaveGameManager.Instance.DataProfile.m_NbGamesPlayedLastTimeRatePopupShown >= ApplicationManager.Instance.Configuration.RateMyAppConfig.NumberOfGamesBeforeRatePopup ||
                    (DateTime.Now - DateTime.FromBinary(IglooSaveGameManager.Instance.DataProfile.m_LastTimeRatePopupDisplayed)).Days >= ApplicationManager.Instance.Configuration.RateMyAppConfig.NumberOfDaysBeforeRatePopup)
                {
                    DisplayRateMyAppPopup();
                }
            }
            else if(IglooSaveGameManager.Instance.DataProfile.m_IsLastGameWon)
            {
                DisplayRateMyAppPopup();
            }
        }
    }

    void DisplayRateMyAppPopup()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ROBIN MainMenuScreen::DisplayRateMyAppPopup");
        // Builds the native rate popup from localized title, body and button labels plus the store
        // identifiers from configuration; OnRatePopUpClose is subscribed before Start so the
        // result is always received.
        MobileNativeRateUs rate = new MobileNativeRateUs(
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_RATE_MY_APP_HEADER"),
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_RATE_MY_APP_DESC"));
        rate.later = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_RATE_MY_APP_NOT_NOW");
        rate.yes = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_RATE_MY_APP_RATE_CARCASSONNE");
        rate.no = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_RATE_MY_APP_DONT_ASK_AGAIN");
        rate.SetAppleId(ApplicationManager.Instance.Configuration.RateMyAppConfig.AppleId);
        rate.SetAndroidAppUrl(ApplicationManager.Instance.Configuration.RateMyAppConfig.AndroidAppUrl);
        rate.OnComplete += OnRatePopUpClose;
        rate.Start();
    }

    private void OnRatePopUpClose(MNDialogResult result)
    {
        //we are done, the native ui was closed, lets see what the result was
        Debug.Log("ROBIN MainMenuScreen::OnRatePopUpClose result = " + result.ToString());
        // Rated and declined both save false, and "next time" saves true; any other result saves
        // nothing. The conditions are then logged again.
        switch (result)
        {
            //rate button pressed
            case MNDialogResult.RATED:
            case MNDialogResult.DECLINED:
                IglooSaveGameManager.Instance.SaveRateMyAppPopupResult(false);
                break;
            case MNDialogResult.NEXT_TIME: //remind me latter
                IglooSaveGameManager.Instance.SaveRateMyAppPopupResult(true);
                break;
        }
        DisplayRateMyAppCondition("MainMenuScreen::OnRatePopUpClose");
    }

    /// <summary>
    /// Public entry point that shows the first-run popup on demand, bypassing the FTUE setting
    /// checked in Start.
    /// </summary>
    public void CheatShowFTUEPopup()
    {
        ShowFTUEPopup();
    }

    /// <summary>
    /// Yes removes the background, new-DLC panel and this menu, then loads the tutorial scene
    /// without a transition; No shows the decline notice.
    /// </summary>
    void ShowFTUEPopup()
    {
        GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_FTUE_POPUP_MESSAGE.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.YesNo, delegate (GenericPopup.EPopupResult result)
        {
            if (result == GenericPopup.EPopupResult.Ok)
            {
                ScreenManager.Instance.RemoveScreen(EScreen.BackGround);
                ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
                ScreenManager.Instance.RemoveScreen(this);
                GameSceneManager.Instance.ChangeSceneWithoutTransition(EScene.TutoScene);
            }
            if (result == GenericPopup.EPopupResult.Cancel)
            {
                ShowFTUEDeclinePopup();
            }
        });        

        // Saved as soon as the popup is shown, not in its callback, so the flag is stored whatever
        // the answer is.
        IglooSaveGameManager.Instance.SaveFTUE(true);
    }

    /// <summary>
    /// Informational popup with a single Ok button; its callback takes no action, so closing it
    /// simply leaves the menu in place.
    /// </summary>
    void ShowFTUEDeclinePopup()
    {
        GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_FTUE_DECLINED_POPUP_MESSAGE.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
        {
            if (result == GenericPopup.EPopupResult.Ok)
            {
                //nothing
            }
        });
    }
}
