/*
 * In-game pause overlay. Start shows the saved sound and music volumes on the sliders, reports the
 * pause to analytics, pauses the game and pauses any running LH tutorial while hiding its popup.
 * Resume saves the slider values, removes the screen and reverses the pause. Forfeit and leave
 * each ask for confirmation through a popup kept in m_CurrentPopup, so OnDestroy can close one
 * still open. OnDestroy also removes a rules screen opened from here and unpauses the game if it
 * is still paused. Slider changes apply volumes at once, but they are saved only when play
 * resumes.
 */
using LorvaTor.TutorialModule;
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen: allalor.screenmanager.BaseScreen
{
    #region Variables

    public Text m_FileName;

    /// <summary>
    /// Sound level slider
    /// </summary>
    public Slider SoundSlider;
    
    /// <summary>
    /// Music level Slider
    /// </summary>
    public Slider MusicSlider;
    
    /// <summary>
    /// Holds the forfeit or leave popup while it is open; each popup callback clears it first, so
    /// OnDestroy closes only a popup that is still showing.
    /// </summary>
    private GenericPopup m_CurrentPopup;
    #endregion

    #region MonoBehaviour methods

    /// <summary>
    ///     Method executed after Awake()
    /// </summary>
    private void Start()
    {
        // Get values of Sound and music volume from save
        SoundSlider.value = MonoSingleton<SoundManager>.Instance.GetSoundVolume();
        MusicSlider.value = MonoSingleton<SoundManager>.Instance.GetMusicVolume();
        
        // Communicate game paused to Amplitude and GameManager
        MonoSingleton<AmplitudeManager>.Instance.AppBoot("pause_button");
        // Paired with UnPauseGame in OnResumeBtnPressed and in OnDestroy.
        MonoSingleton<GameManager>.Instance.PauseGame();

        // The LH tutorial manager is null when no such tutorial runs; if present, its popup is
        // hidden and the tutorial marked paused, and resume reverses both.
        if (LHTutorialManager.Instance != null)
        {
            LHTutorialManager.Instance.m_Popup.gameObject.SetActive(false);
            LHTutorialManager.Instance.CurrentTutorial.IsPaused = true;
        }
    }

    /// <summary>
    ///     Remove pause screen if it still exists and pause mechanism is not unpaused
    /// </summary>
    protected override void OnDestroy()
    {
        // Screen and popup cleanup is skipped when no ScreenManager instance exists; the unpause
        // check below still runs.
        if (allalor.screenmanager.ScreenManager.Instance != null)
        {
            // A rules screen opened from the pause menu is attached under InGame, so it would
            // outlive this screen unless removed here.
            if (allalor.screenmanager.ScreenManager.Instance.ScreenExist(EScreen.RulesScreen))
            {
                allalor.screenmanager.ScreenManager.Instance.RemoveScreen(EScreen.RulesScreen);
            }

            // reset because pause screen destroy could remove a leave online/hotseat room popup
            if (m_CurrentPopup != null)
            {
                m_CurrentPopup.Close();
                m_CurrentPopup = null;
            }
        }

        // Unpauses only when the game is still paused, so it does not unpause twice when another
        // path has already done it.
        if (MonoSingleton<GameManager>.Instance.GamePaused)
        {
            MonoSingleton<GameManager>.Instance.UnPauseGame();
        }

        // Base teardown runs last, after the screen, popup and pause cleanup.
        base.OnDestroy();
    }
    #endregion

    #region Callbacks

    /// <summary>
    ///     Resume button press callback, calls a generic method
    /// </summary>
    public void OnResumeBtnPressed()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.InGame, AmplitudeScreen.InGame, AmplitudeNavAction.resume_game);
        // save settings
        MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings(MusicSlider.value, SoundSlider.value);

        // The screen is removed before the game is unpaused and the OnPauseClicked event (false)
        // is dispatched.
        MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);

        UnityEngine.Input.multiTouchEnabled = true;

        MonoSingleton<GameManager>.Instance.UnPauseGame();
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnPauseClicked, false);
        
        if (LHTutorialManager.Instance != null)
        {
            LHTutorialManager.Instance.m_Popup.gameObject.SetActive(true);
            LHTutorialManager.Instance.CurrentTutorial.IsPaused = false;
        }
    }

    /// <summary>
    ///     Forfeit button press callback, opens a warning popup before ceeding the game
    /// </summary>
    public void OnForfeitBtnPressed()
    {
        // The online variant of the confirmation text replaces the default title when the game is
        // online.
        string title = ELocalizationSections.UI_HUD.CARC_HUD_PAUSE_MENU_CONFIRM_FORFEIT_POPUP.ToString();
        if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
            title = ELocalizationSections.UI_HUD.CARC_HUD_PAUSE_MENU_CONFIRM_FORFEIT_ONLINE_POPUP.ToString();

        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.InGame, AmplitudeScreen.ForfeitConfirmationPopup, AmplitudeNavAction.forfeit);

        // show the GenericPopup before Forfeit
        m_CurrentPopup = GenericPopup.Show(title, ELocalizationSection.UI_HUD,
            ELocalizationSections.UI_HUD.CARC_HUD_PAUSE_MENU_FORFEIT_BUTTON.ToString(), ELocalizationSection.UI_HUD,
            GenericPopup.EPopupButtons.OkCancel, (result) =>
        {
            m_CurrentPopup = null;
            // The popup uses OkCancel buttons; its confirm result is compared as Yes.
            if (result == GenericPopup.EPopupResult.Yes)
            {
                MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.forfeit);
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.ForfeitConfirmationPopup, EScreen.MainMenuScreen, AmplitudeNavAction.ok);

                // if Online Play : Notify forfeit and immediate stop!!
                if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
                {
                    // Online games send a forfeit notice; local games delete their save slot
                    // instead.
                    MonoSingleton<NordadexManager>.Instance.VelsavikManager.Forfeit();
                }
                else
                {
                    // Not online : Delete save
                    string currentSaveSlot = MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame;
                    // A null or empty slot name means no save is open, so nothing is deleted and
                    // the slot is left as is.
                    if (!string.IsNullOrEmpty(currentSaveSlot))
                    {
                        MonoSingleton<IglooSaveGameManager>.Instance.DeleteSaveGame(currentSaveSlot);
                        MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame = null;
                    }
                }

                // kill unitTest
                if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
                {
                    // A running unit test is stopped before the game quits.
                    MonoSingleton<UnitTestManager>.Instance.UnitTest_DirtyStop();
                }

                // A tutorial is quit only when the game is a tutorial and a TutorialManager
                // instance exists.
                if (MonoSingleton<GameManager>.Instance.GameInfo.IsTutorial() && TutorialManager.Instance != null)
                {
                    TutorialManager.Instance.Quit();
                }

                // QuitGame goes to the main menu before this screen is removed.
                MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
                MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.ForfeitConfirmationPopup, AmplitudeScreen.InGame, AmplitudeNavAction.cancel);
            }
        });
    }

    /// <summary>
    ///     Leave game button press callback, opens a warning popup before going back to main menu
    /// </summary>
    public void OnLeaveGameBtnPressed()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.InGame, AmplitudeScreen.LeaveGameConfirmationPopup, AmplitudeNavAction.return_to_menu);

        // show the GenericPopup before Leave Game
        m_CurrentPopup = GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_MATCHMAKING_LOBBY_CONFIRM_LEAVE_POPUP.ToString(), ELocalizationSection.UI_HUD,
            ELocalizationSections.UI_HUD.CARC_UI_MAIN_MENU_POPUP_QUIT_TITLE.ToString(), ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.OkCancel,
            (result) =>
            {
                m_CurrentPopup = null;
                if (result == GenericPopup.EPopupResult.Yes)
                {
                    MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.quit);
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.LeaveGameConfirmationPopup, EScreen.MainMenuScreen, AmplitudeNavAction.ok);

                    // Save game state
                    MonoSingleton<GameManager>.Instance.SaveLocalGame(true);

                    // kill unitTest
                    if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
                    {
                        MonoSingleton<UnitTestManager>.Instance.UnitTest_DirtyStop();
                    }

                    if (MonoSingleton<GameManager>.Instance.GameInfo.IsTutorial() && TutorialManager.Instance != null)
                    {
                        TutorialManager.Instance.Quit();
                    }

                    // Called whether the game is online or not, unlike the online-only forfeit
                    // notice.
                    MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();

                    MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
                    MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);
                    // The current slot is cleared after the quit, so the save written above is
                    // kept but no longer marked current.
                    MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame = null;
                }
                else
                {
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.LeaveGameConfirmationPopup, EScreen.InGame, AmplitudeNavAction.cancel);
                }
            });
    }

    /// <summary>
    ///     Rules button press callback, opens rules screen
    /// </summary>
    public void OnRulesBtnPressed()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, EScreen.InGame, EScreen.RulesScreen, AmplitudeNavAction.how_to_play);
        RuleScreenInfos ruleScreenInfos = new RuleScreenInfos();
        ruleScreenInfos.m_ExpansionOpen = ERulesType.MainRules;
        // Popup mode is set for the rules screen, and its close callback only turns this screen's
        // cameras back on.
        ruleScreenInfos.m_JustCloseScreen = true;
        ruleScreenInfos.m_CallbackClose = EnableScreenCameras;
        ruleScreenInfos.m_PopupMode = true;
        MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.RulesScreen, EScreen.InGame, ruleScreenInfos);
        // Cameras are turned off after attaching; OnDestroy removes this rules screen if it is
        // still open when the pause screen goes away.
        DisableScreenCameras();
    }
    #endregion

    #region Sound Settings

    public void OnSoundValueModified(float aValueDelta)
    {
        // Unity's Slider clamps its value to its min and max. Example: on a 0 to 1 slider, 0.9
        // plus 0.2 gives 1.
        SoundSlider.value += aValueDelta;
    }
    
    public void OnMusicValueModified(float aValueDelta)
    {
        MusicSlider.value += aValueDelta;
    }

    /// <summary>
    ///     Sound slider received new value
    /// </summary>
    public void OnSoundSliderValueUpdated()
    {
        // Applies the volume at once; it is written to the save only by OnResumeBtnPressed.
        MonoSingleton<SoundManager>.Instance.SetSoundVolume(SoundSlider.value);
    }

    /// <summary>
    ///     Music slider received new value
    /// </summary>
    public void OnMusicSliderValueUpdated()
    {
        // Applies the volume at once; it is written to the save only by OnResumeBtnPressed.
        MonoSingleton<SoundManager>.Instance.SetMusicVolume(MusicSlider.value);
    }
    #endregion
}
