/*
 * Shows tutorial tooltips with optional screen blockers, and handles the Escape key while a
 * tooltip is up. Escape runs the current close callback if there is one, otherwise it may open the
 * pause screen. Input is locked after every reset and unlocked by a frame countdown in Update, so
 * one key press or tap cannot both dismiss a tooltip and act on the next. Clicking a tooltip
 * advances the tutorial manager and raises OnTooltipClicked.
 */
using UnityEngine;

public class TutorialPopup : allalor.screenmanager.BaseScreen
{
    [SerializeField]
    private GameObject m_TransparentBlocker;
    [SerializeField]
    private GameObject m_OpaqueBlocker;
    [SerializeField]
    private UIToolTip m_SimpleToolTip;
    [SerializeField]
    private UIHotSpot m_HotSpot;
    [SerializeField]
    private GameObject m_TutoHand;

    [SerializeField]
    private System.Collections.Generic.List<GameObject> m_TutoSlides = new System.Collections.Generic.List<GameObject>();

    private System.Action m_CloseButtonCallback;
    public System.Action OnTooltipClicked;

    /// <summary>
    /// The countdown runs until it goes below zero, so input unlocks 31 frames after a reset.
    /// </summary>
    private const int DELAY_FRAME_ESCAPE = 30; // 0.5 seconds for 60fps

    /// <summary>
    /// Starts false, so Escape is ignored for the first frames after creation as well.
    /// </summary>
    private bool m_InputEnable;
    private int m_FrameTimerEscapeBtn = DELAY_FRAME_ESCAPE;

    public void ShowText(string aMessage, bool showButton)
    {
        m_SimpleToolTip.gameObject.SetActive(true);
        m_HotSpot.gameObject.SetActive(false);

        if (showButton)
        {
            // Escape shares the behaviour of the tooltip button only when a button is shown.
            // Otherwise Escape falls through to the pause-menu check.
            m_CloseButtonCallback = Internal_OnToolTipClicked;
        }
        else
        {
            m_CloseButtonCallback = null;
        }

        m_SimpleToolTip.ShowTip(aMessage, showButton, Internal_OnToolTipClicked);
        m_OpaqueBlocker.SetActive(false);
        m_TransparentBlocker.SetActive(false);
    }

    public void ShowText(string aMessage, System.Action aOnClick)
    {
        m_SimpleToolTip.gameObject.SetActive(true);
        m_HotSpot.gameObject.SetActive(false);

        m_CloseButtonCallback = aOnClick;
        // Both the tooltip button and Escape run the caller's action, not the tutorial step
        // advance.
        m_SimpleToolTip.ShowTip(aMessage, true, aOnClick);
        m_OpaqueBlocker.SetActive(false);
        m_TransparentBlocker.SetActive(false);

        m_CloseButtonCallback = aOnClick;
    }

    private void Start()
    {
        Transform tCamera = transform.Find("Camera");
        if (tCamera != null)
        {
            // Depth 499 makes the popup's child camera render after cameras with a lower depth.
            tCamera.GetComponent<Camera>().depth = 499;
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("Change depth of camera of " + name);
            }
        }
        else
        {
            Debug.LogError("No Camera on " + name);
        }
        ResetInput();
    }

    public void OnEnable()
    {
        ResetInput();
    }

    private void Update()
    {
        // A key press during the lockout is ignored entirely and is not queued.
        if (m_InputEnable && Input.GetKeyUp(KeyCode.Escape))
        {
            if (m_CloseButtonCallback != null)
            {
                ResetInput();
                m_CloseButtonCallback();
            }
            else if (CanOpenPauseMenu())
            {
                ResetInput();
                // Records the pause-screen display through the tracking manager before attaching
                // the pause screen.
                AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.InGame, EScreen.PauseScreen, AmplitudeNavAction.pause, AmplitudeOtherAction.not_applicable);
                Input.multiTouchEnabled = false;
                allalor.screenmanager.ScreenManager.Instance.AttachScreen(EScreen.PauseScreen, EScreen.MainMenuScreen);
                SoundManager.Instance.PlaySound(ESFXs.OptionsOpen);
            }
        }

        if (!m_InputEnable)
        {
            // Counts down only while locked; once unlocked, the counter is left until the next
            // reset.
            m_FrameTimerEscapeBtn--;
            if (m_FrameTimerEscapeBtn < 0)
            {
                m_InputEnable = true;
            }
        }
    }

    public bool CanOpenPauseMenu()
    {
        // The main tutorial allows pausing only when no close callback is pending, while the other
        // tutorial manager allows it whenever it is unfinished. In both cases the game must not be
        // over, and no result or pause screen may already exist.
        if ((m_CloseButtonCallback == null && TutorialManager.Instance != null && !TutorialManager.Instance.IsTutorialDone())
            || (LorvaTor.TutorialModule.LHTutorialManager.Instance != null && !LorvaTor.TutorialModule.LHTutorialManager.Instance.IsTutorialDone()))
        {
            if (!GameManager.Instance.Game.GameFlow.IsGameOver() && allalor.screenmanager.ScreenManager.Instance.GetScreen(EScreen.ResultScreen) == null && allalor.screenmanager.ScreenManager.Instance.GetScreen(EScreen.PauseScreen) == null)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowHand(bool aEnable)
    {
        m_TutoHand.SetActive(aEnable);
    }

    public void ShowTextWithBlocker(string aMessage, bool showButton, bool isOpaque)
    {
        ShowText(aMessage, showButton);
        // Exactly one blocker ends up active, chosen by isOpaque.
        m_OpaqueBlocker.SetActive(isOpaque);
        m_TransparentBlocker.SetActive(!isOpaque);
    }

    public void OnMainMenuPress()
    {
        GameManager.Instance.QuitGame(EScreen.MainMenuScreen);
    }

    public void OnRulesPress()
    {
        GameManager.Instance.QuitGame(EScreen.RulesScreen);
    }

    public void HideToolTip()
    {
        // Clearing the callback means a later Escape can only lead to the pause menu.
        m_CloseButtonCallback = null;
        m_SimpleToolTip.gameObject.SetActive(false);
        m_OpaqueBlocker.SetActive(false);
        m_TransparentBlocker.SetActive(false);
        ResetInput();
    }

    public void OnToolTipClicked()
    {
        // Ignored during the lockout countdown, with only a debug warning.
        if (m_InputEnable)
        {
            Internal_OnToolTipClicked();
        }
        else if (ApplicationManager.useDebugLog)
        {
            Debug.LogWarning("TutorialPopup::OnToolTipClicked delay not finished");
        }
    }

    public void Internal_OnToolTipClicked()
    {
        ResetInput();

        // The callback is cleared before NextStep, so any callback set while NextStep runs is
        // kept.
        m_CloseButtonCallback = null;
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.NextStep();
        }

        if (OnTooltipClicked != null)
        {
            OnTooltipClicked();
        }
    }

    private void ResetInput()
    {
        // Only an unlocked state restarts the countdown. Calls made during a lockout do not extend
        // it.
        if (m_InputEnable)
        {
            m_InputEnable = false;
            m_FrameTimerEscapeBtn = DELAY_FRAME_ESCAPE;
        }
    }
}
