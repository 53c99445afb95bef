/*
 * Sets up an online game before it is created: on wake it fixes the rank choice and game duration
 * from the player's rank score and saved prefs, then on start it builds six player slots and
 * restores the auto-play toggle. Duration is kept as a TimeSpan and mapped to and from the slider
 * through piecewise linear segments given by two parallel arrays, with the plus and minus buttons
 * stepping by minute, hour or day. Pressing Go saves the prefs and sends either a public create
 * request or a private invitation request. Lobby listeners are registered only at that moment and
 * removed on lobby created, on error, or on destroy.
 */
using System;
using System.Collections.Generic;
using com.zenmerix.async;
using allalor.screenmanager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreateGameOnlineScreen2 : CreateGameScreen2
{
    [Header("HotBotSwap")]
    public Slider m_HotBotSwapSlider;
    [SerializeField]
    private SliderToggleButton mHotBotSwapButtonScript;

    [Header("Duration")]
    public UnityEngine.UI.Slider m_DurationSlider;
    public TextMeshProUGUI m_DurationText;
    public AutoLocalizationTMP m_RankText;

    /// <summary>
    /// Duration breakpoints in milliseconds, since they are compared with TotalMilliseconds. The
    /// slider mapping reads them as ascending, at least two long, and pairs each with the entry at
    /// the same index in m_GameClockSliderInterval.
    /// </summary>
    public int[] m_GameClockInterval;
    /// <summary>
    /// Slider positions matching each m_GameClockInterval breakpoint. For example, breakpoints
    /// {60000, 3600000} with positions {0, 1} put a 30 minute span (1800000 ms) at about
    /// (1800000-60000)/3540000 ≈ 0.49.
    /// </summary>
    public float[] m_GameClockSliderInterval;

    /// <summary>
    /// Rank score thresholds. InitRank trims this list down to the thresholds the player has
    /// reached. In SetRankLevel, index 0 means unranked, 1 means no restriction, and higher indexes
    /// show the threshold itself.
    /// </summary>
    public List<int> m_RankLevel;
    /// <summary>
    /// Index into m_RankLevel. It is sent with the create request and saved as the next default.
    /// </summary>
    private int m_CurrentRankLevel;

    private const int ONE_DAY_IN_MILISECOND = 86400000;
    private const int ONE_HOUR_IN_MILISECOND = 3600000;
    private const int ONE_MINUTE_IN_MILISECOND = 60000;

    /// <summary>
    /// Set by the plus and minus buttons so the next OnDurationSliderValueChanged call returns
    /// early and clears it. That call is expected to come from UpdateSlider assigning the slider
    /// value, and skipping it keeps UpdateTimeSpan from recomputing the span just stepped.
    /// </summary>
    private bool m_SliderValueChangedWithBtn = false;
    /// <summary>
    /// The chosen duration. It is saved and sent as whole seconds, so any fraction of a second is
    /// truncated.
    /// </summary>
    private TimeSpan m_CurrentTimeSpan;

    [Header("For UnitTest")]
    public List<CreateGamePlayer2> m_PlayersSlots;

    protected override void Awake()
    {
        MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = true;

        base.Awake();

        //rank
        var player = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
        InitRank(player);

        // init gameTimer
        m_SliderValueChangedWithBtn = false;
        // The saved pref is in seconds. UpdateSlider then places the slider and writes the
        // duration text from it.
        m_CurrentTimeSpan = TimeSpan.FromSeconds(MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_OnlineGameDuration);
        UpdateSlider();
    }

    void Start()
    {
        if (m_PrefabPlayer != null)
        {
            // Slot 0 is always the owner. In a private game, slots 1 to 5 start empty and only
            // slot 1 stays visible. In a public game with, say, a saved human count of 3, slots 1
            // and 2 become humans, slot 3 is an empty visible slot, and slots 4 and 5 are hidden.
            for (int i = 0; i < 6; i++)
            {
                GameObject go = Instantiate(m_PrefabPlayer);
                CreateGamePlayer2 script = go.GetComponent<CreateGamePlayer2>();
                script.SetParent(this);
                if (i == 0)
                {
                    script.SetOwner();
                }
                else if (IsPrivateGame)
                {
                    script.SetSlot(ECreatePlayerType.None, i + 1, i > 1, true);
                    if (i > 1)
                        script.gameObject.SetActive(false);
                }
                else if (i < MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_NbOnlineHumanPlayers)
                {
                    script.SetSlot(ECreatePlayerType.Human, i + 1, i > 1, false);
                }
                else
                {
                    script.SetSlot(ECreatePlayerType.None, i + 1, false, true);
                    if (i > MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_NbOnlineHumanPlayers)
                        script.gameObject.SetActive(false);
                }

                // Visibility at this point decides which list the slot starts in.
                // RefreshPlayerList and SaveGamePrefs read the active list, and
                // UnitTest_AddPlayers reads the inactive one.
                if (script.gameObject.activeSelf)
                {
                    m_PlayerScriptActive.Add(script);
                }
                else
                {
                    m_PlayerScriptInactive.Add(script);
                }
                go.transform.SetParent(m_PlayerParent);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }
            UpdateNumberOrder();
        }
        UpdateGoBtnEnable();

        // Private games force auto-play off and lock the slider. Otherwise the saved choice is
        // restored, with 1 meaning on.
        if (IsPrivateGame)
        {
            mHotBotSwapButtonScript.Activate(false);
            m_HotBotSwapSlider.interactable = false;
            m_HotBotSwapSlider.value = 0;
        }
        else if (MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_OnlineAutoPlayActivated)
        {
            m_HotBotSwapSlider.value = 1;
        }
        else
        {
            m_HotBotSwapSlider.value = 0;
        }

        // Both listeners are removed in OnDestroy.
        MonoSingleton<GenericEventManager>.Instance.AddListener<ErrorRequest>(EGlobalEvent.OnInvitationDenied, OnInvitationDenied);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);

        StartCoroutine(Wait_CleanScreen());
    }

    protected override void CleanScreen()
    {
        base.CleanScreen();

        // The background is attached first if it is missing, so that it is among the screens kept
        // when every other screen outside this list is removed.
        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround, EScreen.None);
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen> { EScreen.BackGround, EScreen.HUD, EScreen.CreateOnlineGameScreen, EScreen.GenericPopup });
    }

    public override void SetInfos(object aInfos)
    {
        // aInfos must be a boxed bool; any other type, or null, makes the unboxing cast throw.
        IsPrivateGame = (bool)aInfos;
    }
    protected override void OnDestroy()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<ErrorRequest>(EGlobalEvent.OnInvitationDenied, OnInvitationDenied);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
        // Lobby listeners may still be attached if Go was pressed and neither the lobby created
        // nor the error event arrived before this screen closed.
        UnregisterLobbyEvents();
        base.OnDestroy();
    }

    protected override void InitRank(com.zenmerix.Player aVelsavikPlayer)
    {
        base.InitRank(aVelsavikPlayer);

        int playerMaxLevel = 0;
        // Walks the thresholds from highest to lowest, removing each one above the player's score
        // and stopping at the first one reached. For example, {0, 0, 1000, 2000, 3000} with a
        // score of 1500 drops 3000 and 2000 and gives playerMaxLevel 2. If no threshold is
        // reached, the list ends up empty and playerMaxLevel stays 0.
        for (int i = m_RankLevel.Count - 1; i >= 0; i--)
        {
            if (aVelsavikPlayer.rank_score >= m_RankLevel[i])
            {
                playerMaxLevel = i;
                break;
            }
            m_RankLevel.RemoveAt(i);
        }

        int minLevel = MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_OnlineRankLevel;
        // The saved rank index is kept unless it falls past the trimmed list or its threshold is
        // above the player's score. In either case the highest reached level is used instead. The
        // game counts as ranked for any level but 0.
        if (minLevel >= m_RankLevel.Count || m_RankLevel[minLevel] > aVelsavikPlayer.rank_score)
        {
            minLevel = playerMaxLevel;
        }
        MonoSingleton<GameManager>.Instance.GameInfo.IsRanked = SetRankLevel(minLevel);
    }

    private void OnLobbyCreated()
    {
        // Logs the navigation, drops the lobby listeners so a later lobby event cannot fire this
        // screen's handler again, then opens the waiting screen.
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOnlineGameScreen, EScreen.WaitingScreen, AmplitudeNavAction.ok);
        UnregisterLobbyEvents();
        ShowScreenAndCloseCurrent(EScreen.WaitingScreen, false, null, true);
    }

    private void OnLobbyCreationError(EErrorNordadex aErrorCode)
    {
        // Only detaches the listeners, so this screen stays open and Go can be pressed again,
        // which registers them anew.
        UnregisterLobbyEvents();
    }

    private void RegisterLobbyEvents()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnLobbyCreated, OnLobbyCreated);
        MonoSingleton<GenericEventManager>.Instance.AddListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, OnLobbyCreationError);
    }

    private void UnregisterLobbyEvents()
    {
        // Guarded so that OnDestroy does not dereference the event manager if its instance is
        // null.
        if (MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnLobbyCreated, OnLobbyCreated);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<EErrorNordadex>(EGlobalEvent.OnNordadexError, OnLobbyCreationError);
        }
    }

    private void OnInvitationDenied(ErrorRequest aError)
    {
        string msg = LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_GENERIC_DECLINE_INVITE");
        GenericPopup.Show(msg, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, null);
        // The game info is reset before returning to the main menu, so the players and options
        // built here do not carry over.
        MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOnlineGameScreen, EScreen.MainMenuScreen, AmplitudeNavAction.back);
        ShowScreenAndCloseCurrent(EScreen.MainMenuScreen, false, null, false);
    }

    public void OnBackClick()
    {
        OnSecureClick(() =>
        {
            // The game info is reset on every back path. The screen then returns to the previous
            // screen when the screen manager allows it, otherwise to the main menu.
            MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
            if (CanComeBackToLastScreen())
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOnlineGameScreen, GetLastScreen(), AmplitudeNavAction.back);
                ShowLastScreenAndCloseCurrent();
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOnlineGameScreen, EScreen.MainMenuScreen, AmplitudeNavAction.back);
                ShowScreenAndCloseCurrent(EScreen.MainMenuScreen, false, null, false);
            }
        });
    }

    public void OnGoClick()
    {
        // Both a live connection and a login are needed. Otherwise the lost-connection popup runs
        // instead of any request.
        if (MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
        {
            OnSecureClick(() =>
            {
                MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = true;
                MakeGameInfoPlayer();
                SaveGamePrefs();

                // Listeners are attached before the request is sent, so the lobby created or error
                // event that answers it has a handler.
                RegisterLobbyEvents();

                // Auto-play on (slider at exactly 1) selects the Remixed mode, and anything else
                // selects Normal.
                GameConfiguration.GameMode mode = m_HotBotSwapSlider.value == 1 ? GameConfiguration.GameMode.Remixed : GameConfiguration.GameMode.Normal;

                MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate = IsPrivateGame;
                if (IsPrivateGame)
                {

                    MonoSingleton<AmplitudeManager>.Instance.FriendManagement(AmplitudeFriendAction.invite);
                    // Karma and rank are sent as the threshold values at the current indexes, not
                    // as the indexes themselves, and the duration is sent in whole seconds.
                    MonoSingleton<NordadexManager>.Instance.VelsavikManager.CreateInvitationGame(MonoSingleton<GameManager>.Instance.GameInfo.GetInvitePlayerList(),
                                                                                           mode,
                                                                                           m_KarmaLevel[m_CurrentKarmaLevel],
                                                                                           m_RankLevel[m_CurrentRankLevel],
                                                                                           (int)m_CurrentTimeSpan.TotalSeconds);
                }
                else
                {
                    MonoSingleton<NordadexManager>.Instance.VelsavikManager.CreateGame(MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount + 1,
                                                                                 mode,
                                                                                 m_KarmaLevel[m_CurrentKarmaLevel],
                                                                                 m_RankLevel[m_CurrentRankLevel],
                                                                                 (int)m_CurrentTimeSpan.TotalSeconds);
                }
            });
        }
        else
        {
            LostConnection();
        }
    }

    public void OnRankClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_minimum_rank);

        // Cycles to the next rank level and wraps to 0 (unranked) after the last one. With three
        // levels, for example, level 2 goes back to 0.
        MonoSingleton<GameManager>.Instance.GameInfo.IsRanked = SetRankLevel((m_CurrentRankLevel + 1) % m_RankLevel.Count);
    }

    public void OnInviteClick()
    {
        if (MonoSingleton<ConnectionManager>.Instance.Connected && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn)
        {
            OnSecureClick(() =>
            {
                // The first screen camera is turned off while the invite screen is attached over
                // this one. Show turns it back on and reloads the slots from the game info.
                ScreenCameras[0].Camera.gameObject.SetActive(false);
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.InviteFriendScreen, EScreen.CreateOnlineGameScreen);
                UnlockInputs();
            });
        }
        else
        {
            LostConnection();
        }
    }

    public void Show()
    {
        // Fills each active slot with the game info player at the same index.
        RefreshPlayerList();
        ScreenCameras[0].Camera.gameObject.SetActive(true);
    }

    public void OnHotBotSwapClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay
            (AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_auto_play);
    }

    public void OnHotBotSwapInfoClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay
            (AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_auto_play_information);

        TooltipScreen script = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.TooltipScreen, EScreen.None) as TooltipScreen;
        script.SetInfo(this,
            m_HotBotSwapSlider.transform,
            m_ToolTipOffset,
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_OPTIONS_BOT_HOT_SWAP_LABEL"),
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_OPTIONS_BOT_HOT_SWAP_INFO"));
    }

    public void OnDurationPlusClick()
    {
        // Does nothing once the span has reached the last breakpoint. Because the step is added
        // without clamping, a span just below the top can still pass it, and UpdateSlider then
        // pins the slider at its end.
        if (m_CurrentTimeSpan.TotalMilliseconds >= m_GameClockInterval[m_GameClockInterval.Length - 1])
            return;

        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_duration_plus);

        m_SliderValueChangedWithBtn = true;
        m_CurrentTimeSpan = m_CurrentTimeSpan.Add(GetClockInterval(m_CurrentTimeSpan, true));
        UpdateSlider();
    }

    public void OnDurationMinusClick()
    {
        // Does nothing once the span is at or below the first breakpoint. A step can go below it,
        // and the lerp in UpdateSlider clamps the slider to its start.
        if (m_CurrentTimeSpan.TotalMilliseconds <= m_GameClockInterval[0])
            return;

        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_duration_minus);

        m_SliderValueChangedWithBtn = true;
        m_CurrentTimeSpan = m_CurrentTimeSpan.Subtract(GetClockInterval(m_CurrentTimeSpan, false));
        UpdateSlider();
    }

    public void OnDurationSliderValueChanged()
    {
        if (m_SliderValueChangedWithBtn)
        {
            m_SliderValueChangedWithBtn = false;
            return;
        }
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateOnlineGameScreen, AmplitudeNavAction.create_game_option_duration);
        UpdateTimeSpan();
    }

    protected override void SaveGamePrefs()
    {
        base.SaveGamePrefs();
        // The saved human count is the active slot count minus one, and auto-play is stored as the
        // slider being at exactly 1.
        MonoSingleton<IglooSaveGameManager>.Instance.SaveOnlineGamePrefs(m_PlayerScriptActive.Count - 1, m_HotBotSwapSlider.value == 1f, (int)m_CurrentTimeSpan.TotalSeconds, m_CurrentKarmaLevel, m_CurrentRankLevel);
    }

    private void UpdateDurationText()
    {
        m_DurationText.text = TimeSpanUtil.GetTimeText(m_CurrentTimeSpan, EPlayerClockTimeFormat.HighestDivisibleMaxIsDays);
    }

    private bool SetRankLevel(int aLevel)
    {
        if (aLevel == 0)
        {
            // Levels 0 and 1 use fixed localized keys. Higher levels build a label plus a space
            // plus the threshold value and hand that string to SetNewKey.
            m_RankText.SetNewKey(ELocalizationSections.UI_HUD.CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_UNRANKED.ToString());
        }
        else if (aLevel == 1)
        {
            m_RankText.SetNewKey(ELocalizationSections.UI_HUD.CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_NO_RESTRICT.ToString());
        }
        else
        {
            string value = LocalizationUtil.LocalizeString(ELocalizationSections.ESections.UI_HUD, ELocalizationSections.UI_HUD.CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_SETTING.ToString());
            value = String.Concat(value, " ");
            value = String.Concat(value, m_RankLevel[aLevel].ToString());
            m_RankText.SetNewKey(value);
        }

        // Returns whether the level counts as ranked, which is false only for level 0. The callers
        // store this in the game info's IsRanked.
        m_CurrentRankLevel = aLevel;
        if (m_CurrentRankLevel == 0)
        {
            return false;
        }
        return true;
    }

    private TimeSpan GetClockInterval(TimeSpan aTimeSpan, bool aIncrement)
    {
        // The Days and Hours parts of the span pick the step size. On the way up, any full day
        // steps by a day, any full hour by an hour, and otherwise by a minute, so 23h goes up to
        // 1d and 1d goes up to 2d.
        if (aIncrement)
        {
            if (aTimeSpan.Days > 0)
            {
                return TimeSpan.FromMilliseconds(ONE_DAY_IN_MILISECOND);
            }
            else if (aTimeSpan.Hours > 0)
            {
                return TimeSpan.FromMilliseconds(ONE_HOUR_IN_MILISECOND);
            }
            return TimeSpan.FromMilliseconds(ONE_MINUTE_IN_MILISECOND);
        }

        // On the way down, the checks use greater than one so a step never jumps below the current
        // unit. So 2d goes down to 1d, 1d to 23h, 2h to 1h, and 1h to 59m.
        if (aTimeSpan.Days > 1)
        {
            return TimeSpan.FromMilliseconds(ONE_DAY_IN_MILISECOND);
        }
        else if (aTimeSpan.Hours > 1 || aTimeSpan.Days == 1)
        {
            return TimeSpan.FromMilliseconds(ONE_HOUR_IN_MILISECOND);
        }
        return TimeSpan.FromMilliseconds(ONE_MINUTE_IN_MILISECOND);
    }

    private void UpdateSlider()
    {
        int interval = m_GameClockInterval.Length - 1;
        // Picks the first segment whose upper breakpoint is at least the span, or the last segment
        // if none is. The span's position inside that segment is then interpolated onto the
        // matching slider range. Mathf.Lerp clamps to the segment ends, so spans outside the
        // breakpoints pin the slider.
        for (int i = 1; i < m_GameClockInterval.Length; i++)
        {
            if (m_CurrentTimeSpan.TotalMilliseconds <= m_GameClockInterval[i])
            {
                interval = i;
                break;
            }
        }
        m_DurationSlider.value = Mathf.Lerp(m_GameClockSliderInterval[interval - 1], m_GameClockSliderInterval[interval], (float)(m_CurrentTimeSpan.TotalMilliseconds - m_GameClockInterval[interval - 1]) / (float)(m_GameClockInterval[interval] - m_GameClockInterval[interval - 1]));

        UpdateDurationText();
    }

    private void UpdateTimeSpan()
    {
        int interval = m_GameClockSliderInterval.Length - 1;
        // Performs the reverse of UpdateSlider: it finds the slider segment holding the current
        // value, interpolates between the matching millisecond breakpoints, and rounds to whole
        // milliseconds. TimeSpanUtil.RoundTimeSpan then sets the final span.
        for (int i = 1; i < m_GameClockSliderInterval.Length; i++)
        {
            if (m_DurationSlider.value <= m_GameClockSliderInterval[i])
            {
                interval = i;
                break;
            }
        }
        TimeSpan time = TimeSpan.FromMilliseconds(Mathf.RoundToInt(Mathf.Lerp(m_GameClockInterval[interval - 1], m_GameClockInterval[interval], (m_DurationSlider.value - m_GameClockSliderInterval[interval - 1]) / (m_GameClockSliderInterval[interval] - m_GameClockSliderInterval[interval - 1]))));
        m_CurrentTimeSpan = TimeSpanUtil.RoundTimeSpan(time);

        UpdateDurationText();
    }

    private void RefreshPlayerList()
    {
        for (int i = 0; i < m_PlayerScriptActive.Count; i++)
        {
            m_PlayerScriptActive[i].ReplacePlayer(MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerAtIndex(i));
        }
    }

    private void OnDisconnectedFromServerEvent()
    {
        LostConnection();
    }

    public override void LostConnection()
    {
        base.LostConnection();

        // The popup's message is a localization key. Its callback returns to the main menu only
        // when that menu is not already open, and first removes the rules screen if it is being
        // displayed.
        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOnlineGameScreen, EScreen.MainMenuScreen, AmplitudeNavAction.back);
            if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
            {
                if (m_RulesIsDisplay)
                {
                    MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.GameRulesScreen);
                }
                ShowScreenAndCloseCurrent(EScreen.MainMenuScreen, false, null, false);
            }
        });
    }

    public void UnitTest_ResetPlayers()
    {
        // Clicks remove on each active slot whose remove button is visible.
        for (int i = 0; i < m_PlayerScriptActive.Count; i++)
        {
            if (m_PlayerScriptActive[i].m_RemoveBtn.gameObject.activeSelf)
            {
                m_PlayerScriptActive[i].OnRemovePlayer();
            }
        }
    }

    public void UnitTest_AddPlayers(int aMaxPlayer)
    {
        // Clicks whatever slot is first in the inactive list at each pass, aMaxPlayer times in
        // all. A zero or negative count does nothing.
        for (; aMaxPlayer > 0; aMaxPlayer--)
        {
            m_PlayerScriptInactive[0].OnChangePlayerClick();
        }
    }
}
