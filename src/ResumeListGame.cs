/*
 * Shows one row of the resume-game list, either an online game from a StatusReport or a local save
 * from a SaveGameStruct, and plays, resumes or deletes that game when its buttons are clicked. The
 * StatusReport setter and SetLocalSaveGameInfo each create a GameListStat panel from
 * m_ExpansionObj as a sibling under the same parent, fill it, and then call the matching
 * UpdateVisual overload. m_IsOnline selects the mode. In online mode, Update re-checks the play
 * button against the connection every frame and, on the player's turn, counts the player's clock
 * down. From Start until OnDestroy the row listens for the global game-aborted event and destroys
 * itself when its own game is aborted.
 */
using System;
using TorsaNix.Foundation;
using com.zenmerix.async;
using allalor.screenmanager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResumeListGame : MonoBehaviour
{
    public GameObject m_ExpansionObj;
    public Image m_RobotHotSwapImage;
    public Image m_FriendPresentImage;
    public TextMeshProUGUI m_GameNameText;
    public TextMeshProUGUI m_PlayerCountText;
    public TextMeshProUGUI m_PlayerClockText;
    public AutoLocalizationTMP m_CreatedTimeText;

    public GameObject m_MyTurnObj;

    public Button m_DeleteSave;
    public Button m_PlayButton;

    public Animator m_ArrowToolTip;

    bool m_HasBeenDeleted;
    string m_SaveGameFileName;
    bool m_IsInGame;
    StatusReport m_StatusReport;
    /// <summary>
    /// Kept by UpdateVisual(aInfo) so that OnResumeLocalGameClick can pass the same save back to
    /// GameManager.ResumeLocalGame.
    /// </summary>
    SaveGameDataManager.SaveGameStruct m_LocalGameInfo;

    bool m_IsOnline;
    /// <summary>
    /// Remaining time for the local player. It is seeded from the report in milliseconds and
    /// reduced every frame in Update while m_IsMyTurn is true.
    /// </summary>
    TimeSpan m_PlayerClock;
    /// <summary>
    /// Set only by the online UpdateVisual, so it stays false for local save rows.
    /// </summary>
    bool m_IsMyTurn = false;

    /// <summary>
    /// Panel created from m_ExpansionObj and parented to this row's parent rather than to this row,
    /// so it is not destroyed or hidden with the row on its own.
    /// </summary>
    GameListStat m_Stat = null;
    // Use this for initialization
    void Start()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener<long>(EGlobalEvent.OnGameAborted, OnGameAbortedEvent);
    }

    void OnDestroy()
    {
        if (m_Stat != null)
        {
            // Because the panel is a sibling, it would survive this row's destruction if it were
            // not destroyed here.
            Destroy(m_Stat.gameObject);
            m_Stat = null;
        }

        m_StatusReport = null;

        // The singleton may already be gone during teardown, so the listener is removed only if an
        // instance exists.
        if (MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<long>(EGlobalEvent.OnGameAborted, OnGameAbortedEvent);
        }
    }

    /// <summary>
    /// Handles the aborted-game event registered in Start. It reacts only when the aborted id
    /// matches this row's online game; local rows have no report and ignore the event.
    /// </summary>
    void OnGameAbortedEvent(long aGameId)
    {
        if (m_StatusReport != null && m_StatusReport.game_id == aGameId)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log($"ResumeListGame :: OnGameAbortedEvent : aGameId = {aGameId}");
            }
            // Disabled first so the button cannot be clicked again in the same frame, because
            // Destroy takes effect only at the end of the frame.
            m_PlayButton.interactable = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public StatusReport StatusReport
    {
        set
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ResumeListGame::StatusReport Set:" + value.game_id);

            // A non-null report switches the row to online mode, which Update and UpdateVisual
            // rely on.
            m_IsOnline = value != null;

            // The expansion panel is filled from the configuration only for the first report.
            // Later reports replace the stored report and refresh the visuals without resending
            // game details.
            if (m_StatusReport == null)
            {
                if (m_Stat == null)
                {
                    var tmpGameob = GameObject.Instantiate(m_ExpansionObj);
                    tmpGameob.transform.SetParent(this.transform.parent);
                    tmpGameob.transform.localScale = Vector3.one;
                    tmpGameob.transform.localPosition = Vector3.zero;
                    m_Stat = tmpGameob.GetComponent<GameListStat>();
                }
                m_Stat.SetGameDetails(value.configuration);
            }


            m_StatusReport = value;
            UpdateVisual();
        }
        get { return m_StatusReport; }
    }

    /// <summary>
    /// Sets up the row for a local save. It remembers the file name for deletion, builds the
    /// expansion panel if needed, decodes the expansion and option flags from the saved game data
    /// into MaskFlag values, and fills the texts.
    /// </summary>
    public void SetLocalSaveGameInfo(SaveGameDataManager.SaveGameStruct aInfo)
    {
        m_StatusReport = null;
        m_IsOnline = false;
        m_SaveGameFileName = aInfo.m_StorageFile.FileName;
        
        if (m_Stat == null)
        {
            var tmpGameob = GameObject.Instantiate(m_ExpansionObj);
            tmpGameob.transform.SetParent(this.transform.parent);
            tmpGameob.transform.localScale = Vector3.one;
            tmpGameob.transform.localPosition = Vector3.zero;
            m_Stat = tmpGameob.GetComponent<GameListStat>();
        }
        int flags = 0, optionFlag = 0;
        // GetData writes both bit fields through the ref arguments. They stay 0, meaning no flags,
        // unless GetData sets them.
        MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetData(aInfo.m_Data.m_GameData, ref flags, ref optionFlag);
        MaskFlag expansions = new MaskFlag();
        expansions.CombineFlags(flags);
        m_Stat.SetExpansionInfo(expansions);

        MaskFlag options = new MaskFlag();
        options.CombineFlags(optionFlag);
        m_Stat.SetOptionsInfo(options);

        m_StatusReport = null;
        UpdateVisual(aInfo);
        // The save that is currently loaded cannot be deleted: the button is disabled when
        // CurrentSaveGame equals this row's file name.
        m_DeleteSave.interactable = MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame != aInfo.m_StorageFile.FileName;
    }

    public bool IsOnline
    {
        get { return m_IsOnline; }
    }



    public bool IsMyTurn
    {
        get { return m_IsMyTurn; }
    }

    /// <summary>
    /// Hiding also hides the sibling panel. Showing leaves the panel hidden until
    /// OnCheckExpansionClick opens it.
    /// </summary>
    public void Show(bool aShow)
    {
        gameObject.SetActive(aShow);
        if (aShow == false)
        {
            m_Stat.gameObject.SetActive(aShow);
        }
    }

    void UpdateVisual(SaveGameDataManager.SaveGameStruct aInfo)
    {
        m_LocalGameInfo = aInfo;
        m_PlayerCountText.text = aInfo.m_Data.m_PlayerCount.ToString();
        m_GameNameText.text = aInfo.m_Data.m_GameName;
        MakeDate(m_CreatedTimeText, aInfo.m_Data.m_TickOfDateTime);
     }

    void UpdateVisual()
    {
        // Local rows take no action here; their texts come from UpdateVisual(aInfo).
        if (IsOnline)
        {
            // REAL_TIME uses the active colour and SWAP_AI the inactive one. Any other mode leaves
            // the image colour as it was.
            if (m_StatusReport.configuration.game_mode == GameConfiguration.GameMode.REAL_TIME)
            {
                m_RobotHotSwapImage.color = MonoSingleton<GameManager>.Instance.m_RobotSwapActiveColor;
            }
            else if (m_StatusReport.configuration.game_mode == GameConfiguration.GameMode.SWAP_AI)
            {
                m_RobotHotSwapImage.color = MonoSingleton<GameManager>.Instance.m_RobotSwapInactiveColor;
            }

            m_FriendPresentImage.color = MonoSingleton<GameManager>.Instance.GameInfo.IsAnyoneFriend(m_StatusReport.players) ? MonoSingleton<GameManager>.Instance.m_FriendPresentActiveColor : MonoSingleton<GameManager>.Instance.m_FriendPresentInactiveColor;
            m_GameNameText.text = m_StatusReport.configuration.name;
            m_PlayerCountText.text = m_StatusReport.players.Count.ToString();

            //Display Remaining Clock
            int my_player_id = -1;
            // Finds the local player's per-game id by matching w_w_w_id against GetMyPlayer. If no
            // player matches, my_player_id stays -1.
            for (int i = 0; i < m_StatusReport.players.Count; ++i)
            {
                if (m_StatusReport.players[i].w_w_w_id == MonoSingleton<NordadexManager>.Instance.GetMyPlayer().w_w_w_id)
                {
                    my_player_id = m_StatusReport.players[i].id;
                    break;
                }
            }


            // For example, active_player 3 with my_player_id 3 marks this row as the player's turn
            // and starts the countdown in Update.
            m_IsMyTurn = m_StatusReport.active_player == my_player_id;
            m_MyTurnObj.SetActive(m_IsMyTurn);

            long my_clock = -1;
            // Finds the clock whose player_id matches the local player. If none matches, my_clock
            // stays -1, which becomes a TimeSpan of -1 ms.
            for (int i = 0; i < m_StatusReport.clock.Count; ++i)
            {
                if (m_StatusReport.clock[i].player_id == my_player_id)
                {
                    my_clock = m_StatusReport.clock[i].clock.remaining;
                    break;
                }
            }

            // remaining is in milliseconds, so 90000 becomes 1 minute 30 seconds.
            m_PlayerClock = TimeSpan.FromMilliseconds(my_clock);
            UpdateClockText();

            //Display Created at Time
            TimeSpan offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
            DateTime UNIX_EPOCH = new DateTime(1970,
                                   1,
                                   1,
                                   0,
                                   0,
                                   0,
                                   DateTimeKind.Utc);

            // game_created_at is milliseconds since the Unix epoch. For example, 86400000 with a
            // +2 h offset gives 2 January 1970, 02:00.
            TimeSpan date_to_add = TimeSpan.FromMilliseconds(m_StatusReport.game_created_at);
            DateTime created_date_time = UNIX_EPOCH.Add(date_to_add + offset);

            // Formats day and month as two digits and minute as two digits; year and hour are
            // passed unformatted.
            m_CreatedTimeText.SetNewKey("CARC_UI_CREATE_DATE", new object[] { created_date_time.Day.ToString("00"), created_date_time.Month.ToString("00"), created_date_time.Year, created_date_time.Hour, created_date_time.Minute.ToString("00") }, ELocalizationSections.ESections.UI_HUD);
        }
    }

    /// <summary>
    /// aTicks is a DateTime tick count (100 ns units since year 1). The text keeps its current key
    /// and receives month, day, year, hour and minute, each padded, so 9 becomes "09".
    /// </summary>
    void MakeDate(AutoLocalizationTMP aATMP, long aTicks)
    {
        DateTime anotherTime = new DateTime(aTicks);
        aATMP.SetNewKey(aATMP.m_Key, new object[] { anotherTime.Month.ToString("D2"), anotherTime.Day.ToString("D2"), anotherTime.Year.ToString(), anotherTime.Hour.ToString("D2"), anotherTime.Minute.ToString("D2") });
    }

    public void OnJoinClick()
    {
        // A loaded game decides whether the event is reported in the game context or the menu
        // context.
        bool isGameScreenDisable = MonoSingleton<GameManager>.Instance.Game != null;
        if(isGameScreenDisable)
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeScreen.LoadingOnlineResumeGame, AmplitudeNavAction.join, AmplitudeOtherAction.not_applicable);
        else
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeScreen.LoadingOnlineResumeGame, AmplitudeNavAction.join, AmplitudeOtherAction.not_applicable);


        if (ApplicationManager.useDebugLog && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
            Debug.Log(Time.frameCount + " ResumeListGame::OnJoinClick current" + MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);

        if (ApplicationManager.useDebugLog && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
            Debug.Log(Time.frameCount + " ResumeListGame::OnJoinClick join" + m_StatusReport.game_id);
        // Without a connection the game is not resumed and the window stays open; an Ok popup with
        // an empty callback is shown instead.
        if (MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            MonoSingleton<GameManager>.Instance.ResumeOnlineGame(m_StatusReport.game_id);
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.RESUME_ONLINE_GAME_WINDOW);
        }
        else
        {
            GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, result => { });
        }

    }

    /// <summary>
    /// Resumes the local save stored by UpdateVisual(aInfo) and closes the resume window.
    /// </summary>
    public void OnResumeLocalGameClick()
    {
        // Guards against a click arriving after deletion, in the frame before the destroyed row
        // disappears.
        if (m_HasBeenDeleted)
            return;

		bool isGameScreenDisable = MonoSingleton<GameManager>.Instance.Game != null;
        // A running offline game is saved first so that switching to another save does not lose
        // its progress.
        if (!MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && isGameScreenDisable)
        {
            MonoSingleton<GameManager>.Instance.SaveLocalGame(true);
        }
        
		if(isGameScreenDisable)
        	MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeScreen.LoadingLocalResumeGame, AmplitudeNavAction.play, AmplitudeOtherAction.not_applicable);
		else
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeScreen.LoadingLocalResumeGame, AmplitudeNavAction.play, AmplitudeOtherAction.not_applicable);

        MonoSingleton<GameManager>.Instance.ResumeLocalGame(m_LocalGameInfo);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.RESUME_ONLINE_GAME_WINDOW);
    }

    /// <summary>
    /// Toggles the expansion panel. The arrow animator's IsOpen flag follows the panel's new
    /// activeSelf, and an open or hide event is reported depending on the result.
    /// </summary>
    public void OnCheckExpansionClick()
    {
        m_Stat.gameObject.SetActive(!m_Stat.isActiveAndEnabled);
        m_ArrowToolTip.SetBool("IsOpen", m_Stat.gameObject.activeSelf);
        if (m_Stat.isActiveAndEnabled)
        {
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeNavAction.resume_game_display_game_info, AmplitudeOtherAction.not_applicable);
        }
        else
        {
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay (AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeNavAction.resume_game_hide_game_info, AmplitudeOtherAction.not_applicable);
        }
    }

    public void OnDeleteClick()
    {
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeScreen.DeleteSaveGameConfirmationPopup, AmplitudeNavAction.delete_icon, AmplitudeOtherAction.not_applicable);
        
        GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_RESUME_GAME_DELETE_MESSAGE.ToString(), ELocalizationSection.UI_HUD,
            ELocalizationSections.UI_HUD.CARC_UI_RESUME_GAME_DELETE_TITLE.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.DeleteCancel, result =>
            {
                // Button1 is the Delete button of the DeleteCancel pair.
                if (result == GenericPopup.EPopupResult.Button1)
                {
					MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.DeleteSaveGameConfirmationPopup, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeNavAction.delete, AmplitudeOtherAction.not_applicable);
                    
                    // Online rows never set m_SaveGameFileName, so for them confirming deletes
                    // nothing and the row stays.
                    if (!String.IsNullOrEmpty(m_SaveGameFileName))
                    {
                        m_HasBeenDeleted = true;
                        MonoSingleton<IglooSaveGameManager>.Instance.DeleteSaveGame(m_SaveGameFileName);
                        Destroy(gameObject);
                    }
                }
                else
                {
					MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.DeleteSaveGameConfirmationPopup, EScreen.RESUME_ONLINE_GAME_WINDOW, AmplitudeNavAction.cancel, AmplitudeOtherAction.not_applicable);
                }
            });
    }

    void Update()
    {
        // The play button is enabled only while connected, authenticated on ServerConnection, and
        // not loading a game. It is re-evaluated every frame because any of these can change at
        // any time.
        if (m_IsOnline)
        {
            // Verify if the play button is active or not
            if (!MonoSingleton<ConnectionManager>.Instance.Connected ||
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.ConnectionState != RentaBex.WelviNor.Plugin.Network.ConnectionState.Authenticated ||
                MonoSingleton<GameManager>.Instance.IsLoadingGame)
            {
                m_PlayButton.interactable = false;
            }
            else
            {
                m_PlayButton.interactable = true;
            }
        }
        if (!m_IsMyTurn)
            return;

        // Uses unscaled time so the countdown keeps real-time pace even when Time.timeScale
        // changes. At 60 fps that is about 0.0167 s per frame.
        m_PlayerClock = m_PlayerClock.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));

        UpdateClockText();
    }

    void UpdateClockText()
    {
        // TwoHighestDivisible selects the clock text format passed to TimeSpanUtil.GetTimeText.
        m_PlayerClockText.text = TimeSpanUtil.GetTimeText(m_PlayerClock, EPlayerClockTimeFormat.TwoHighestDivisible);
    }
}
