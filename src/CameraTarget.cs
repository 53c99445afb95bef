/*
 * Moves the point that a gameplay camera follows across the board, and turns touch drags,
 * two-finger pinches, the mouse wheel, +/- keys and arrow keys into panning and zooming. Zoom is
 * one value from 0 to 1 that SetZoom maps to a camera offset between the minimum and maximum
 * distances, or to an orthographic size in bird view. Scripted moves, zooms and frame waits are
 * added to a QueueAction; each step stores the ended callback it is given and invokes it through
 * the matching Trigger method when the step finishes or is refused. Update runs the queue first,
 * then the wait, auto move and auto zoom steps. LateUpdate glides on the leftover velocity while
 * no finger is held, and every position passes through SetPos, whose limits SetLimit can only
 * widen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    /// <summary>
    /// The ended callback handed over by the queue for the current auto move; AutoMoveCallback
    /// holds the caller's own callback, and both are cleared after one call.
    /// </summary>
    private System.Action AutoMoveQueueCallback;
    private System.Action AutoMoveCallback;
    private bool m_InputEnabled;
    public event System.Action OnAutoMoveDone;
    /// <summary>
    /// Calls the queue's callback first, then the public event, then the caller's callback.
    /// </summary>
    public void TriggerOnAutoMoveDone()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::TriggerOnAutoMoveDone--------------------------------------------");
        }
        AutoMoveQueueCallback.SafeInvoke();
        AutoMoveQueueCallback = null;
        OnAutoMoveDone.SafeInvoke();
        AutoMoveCallback.SafeInvoke();
        AutoMoveCallback = null;
    }

    private System.Action AutoZoomQueueCallback;
    private System.Action AutoZoomCallback;
    /// <summary>
    /// Unlike the move version there is no public event, and both stored callbacks are cleared only
    /// after both have been called.
    /// </summary>
    public void TriggerOnAutoZoomDone()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::TriggerOnAutoZoomDone--------------------------------------------");
        }
        AutoZoomQueueCallback.SafeInvoke();
        AutoZoomCallback.SafeInvoke();
        AutoZoomCallback = null;
        AutoZoomQueueCallback = null;
    }

    private System.Action WaitIngQueueCallback;
    /// <summary>
    /// Ends a queued wait by calling and clearing the callback that QueueWait stored.
    /// </summary>
    public void TriggerOnWaitingDone()
    {
        if(ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::TriggerOnWaitingDone");
        }
        WaitIngQueueCallback.SafeInvoke();
        WaitIngQueueCallback = null;
    }

    /// <summary>
    /// SetZoom clamps every zoom to 0..1, so these are the two ends and the middle of that range;
    /// ZOOM_MIN gives the minimum distance, the closest view.
    /// </summary>
    public static float ZOOM_MIN = 0.0f;
    public static float ZOOM_MAX = 1.0f;
    public static float ZOOM_AVERAGE = 0.5f;
    /// <summary>
    /// Frames waited before the move queued by StartAutoZoomMove: UpdateWaiting counts 5 down to 0
    /// over five calls and fires the callback on the sixth.
    /// </summary>
    public const int WAIT_FRAME = 5;

    /// <summary>
    /// UpdateMove sets m_CameraMoved once the target is more than this far from where the last
    /// finger-down found it.
    /// </summary>
    private const float CAM_MOVE_MIN_THRESHOLD = 0.4f;
    /// <summary>
    /// An auto move that comes within this distance of its end has its timer set to the full
    /// duration, so the next UpdateAutoMove finishes it.
    /// </summary>
    private const float CAM_MOVE_MAX_REMAINIG = 0.2f;

    /// <summary>
    /// SetPos clamps x between Right and Left and z between Top and Down, so Right and Top are the
    /// lower bounds; the defaults allow a 4 by 4 area around the origin.
    /// </summary>
    public float		m_MoveLimitTop = -2.0f;
    public float		m_MoveLimitDown = 2.0f;
    public float		m_MoveLimitLeft = 2.0f;
    public float		m_MoveLimitRight = -2.0f;
    /// <summary>
    /// Margin that SetLimit adds beyond each position it is given.
    /// </summary>
    public float		m_MoveLimitOffset = 1.0f;

    /// <summary>
    /// Read only on the Windows player and editor, where it turns on arrow-key panning.
    /// </summary>
    public bool m_CanUseKeyboard;

    /// <summary>
    /// LateUpdate moves velocity toward zero by m_Damping * deltaTime (at most 1); at 6 and 60 fps
    /// that is 0.1, so the glide loses 10% each frame.
    /// </summary>
    public float        m_Damping = 6.0f;

    [Header("Auto move")]
    public float		m_AutoMoveCoolDownDuration;
    /// <summary>
    /// AutoMove picks the fast or normal duration; both are replaced by 0 while unit tests run.
    /// </summary>
    public float		m_AutoMoveDuration;
    public float		m_AutoMoveDurationFast;
    public AnimationCurve m_AutoMoveCurve;
    /// <summary>
    /// When set, StartAutoMoveFast queues nothing on non-mobile platforms.
    /// </summary>
    public bool m_AutoMoveFastOnlyMobile;

    [Header("Auto zoom")]
    [SerializeField]
    private float		m_AutoZoomDuration;
    [SerializeField]
    private float		m_AutoZoomFactorSpeed;
    [SerializeField]
    private AnimationCurve m_AutoZoomCurve;

    [Header("PC")]
    [SerializeField]
    private Vector3 m_MaxDistancePC;
    [SerializeField]
    private Vector3 m_MinDistancePC;
    [SerializeField]
    private float m_ZoomSpeedPC;
    [SerializeField]
    private float m_MaxDistancePC_BirdView;
    [SerializeField]
    private float m_MinDistancePC_BirdView;
    [SerializeField]
    private float            m_ZoomSpeedPC_BirdView;

    [Header("Mobile")]
    [SerializeField]
    private Vector3 m_MaxMobileDistance;
    [SerializeField]
    private Vector3 m_MinMobileDistance;
    [SerializeField]
    private float m_ZoomSpeedDevice;
    [SerializeField]
    private float m_MaxDistanceMobile_BirdView;
    [SerializeField]
    private float m_MinDistanceMobile_BirdView;
    [SerializeField]
    private float m_ZoomSpeedMobile_BirdView;

    /// <summary>
    /// SetCamera forces this true on Android and iPhone and false on the Windows player; elsewhere,
    /// including the editor, the serialized value chooses the distances.
    /// </summary>
    [SerializeField]
    private bool m_UseMobileDistance;

    [Header("other settings")]
    public CameraController m_CameraHighQuality;
    public CameraController m_CameraLowQuality;
    /// <summary>
    /// Its position offset is what SetZoom writes outside bird view.
    /// </summary>
    public CamFollowTarget m_CamParam;

    /// <summary>
    /// Board point under the dragging finger that drag deltas are measured from.
    /// </summary>
    public Vector3 m_LastBoardTouchPos;
    public Vector3 m_MaxDistanceFunctionalTest;

    [SerializeField]
    private Vector3 m_MaxDistance; // camera target-to-cam distance.
    [SerializeField]
    private float m_MaxDistance_BirdView; // camera target-to-cam distance.
    [SerializeField]
    private Vector3 m_MinDistance; // camera target-to-cam distance.
    [SerializeField]
    private float m_MinDistance_BirdView; // camera target-to-cam distance.
    private float m_ZoomSpeed;
    private float m_ZoomSpeed_BirdView;
    /// <summary>
    /// World displacement per frame, set by drags and arrow keys and decayed in LateUpdate.
    /// </summary>
    private Vector3 m_Velocity;
    private Vector3 m_Direction;
    private CameraController   m_CameraController;
    /// <summary>
    /// Current normalized zoom; m_OldZoom keeps a previous value that StartAutoZoomMove returns to
    /// when zooming back out.
    /// </summary>
    private float m_CurZoom = 0.0f;
    private float          m_OldZoom = 0.0f;
    /// <summary>
    /// While either flag is set, AutoMove and AutoZoom refuse to start and report done at once.
    /// </summary>
    private bool           m_WasZooming;
    private bool           m_WasMoving;
    /// <summary>
    /// Tracks at most two touches by id; a third finger is never added.
    /// </summary>
    private Dictionary<int, allalor.carcassonne.input.TouchInfo> m_FingerTouch = new Dictionary<int, allalor.carcassonne.input.TouchInfo>();

    private Vector3 m_AutoMoveStartPos;
    private Vector3 m_AutoMoveEndPos;
    private float m_AutoZoomEnd;

    private float m_AutoMoveTotalDuration;
    private float m_AutoZoomTotalDuration;
    /// <summary>
    /// -1 means no auto move (or zoom) is running; otherwise it is the elapsed time in seconds.
    /// </summary>
    private float m_AutoMoveTime = -1.0f;
    private float m_AutoZoomTime = -1.0f;
    /// <summary>
    /// Counts down every frame; while positive, AutoMove refuses to start and resets it to 0.
    /// </summary>
    private float m_NoAutoMoveTime;
    private bool m_CameraMoved;
    private Vector3 m_StartMoveCamPos;

    /// <summary>
    /// Set by QueueWait; m_NbFrameWait is the count UpdateWaiting decrements.
    /// </summary>
    private bool m_Waiting;
    private int m_NbFrameWait;
    private bool m_IsInBirdView = false;

    private bool m_CameraInputIsLocked;

    private Allalor.Utils.QueueAction m_QueuActions;

    public UnityEngine.Camera CameraGamePlay { get { return m_CameraController.CurCamera; } }

    public bool IsBirdView { get { return m_IsInBirdView; } }

    public bool CameraInputIsLocked { get { return m_CameraInputIsLocked; } }

    /// <summary>
    /// Count how many times each handler was added, so DisableUserInput removes it as many times.
    /// </summary>
    int m_NBRefOnUpEvent = 0;
    int m_NBRefOnDownEvent = 0;
    int m_NBRefOnMoveEvent = 0;
    /// <summary>
    /// Last screen distance between the two tracked fingers; each pinch step zooms by the change
    /// from it.
    /// </summary>
    float m_FingerLastDist;

    /// <summary>
    /// SetCamera must run before the offset is set to m_MinDistance, because it fills that field
    /// with the platform's value.
    /// </summary>
    void Start()
    {
        MonoSingleton<GameManager>.Instance.CamTarget = this;

        // Quality value 2 keeps the high quality controller; any other value keeps the low one.
        if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Quality == 2)
        {
            GameObject.Destroy(m_CameraLowQuality.gameObject);
            m_CameraHighQuality.gameObject.SetActive(true);
            m_CameraController = m_CameraHighQuality;
        }
        else
        {
            GameObject.Destroy(m_CameraHighQuality.gameObject);
            m_CameraLowQuality.gameObject.SetActive(true);
            m_CameraController = m_CameraLowQuality;
        }
        SetCamera();
        m_AutoMoveTime = -1.0f;
        m_AutoZoomTime = -1.0f;
        m_CamParam.m_Pos.m_Offset = m_MinDistance;
        m_CameraController.FollowTarget(m_CamParam, CAM_PRIORITY.LOW);
        // The queue is created here, so Update relies on Start having run.
        m_QueuActions = new Allalor.Utils.QueueAction();

        EnableUserInput();

        // Unit tests start fully zoomed out, at the maximum distance.
        if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
        {
            SetZoom(ZOOM_MAX);
        }
        else
        {
            SetZoom(ZOOM_AVERAGE);
        }
    }

    /// <summary>
    /// Toggles bird view: saves the choice, logs the screen change, and either turns the camera
    /// straight down in orthographic mode or restores the normal distances through SetCamera.
    /// </summary>
    public void SetBirdView()
	{
        m_IsInBirdView = !m_IsInBirdView;

		m_CameraController.m_IsInBirdView = m_IsInBirdView;

        MonoSingleton<IglooSaveGameManager>.Instance.SaveCameraSetting(m_IsInBirdView);

		if (m_IsInBirdView)
		{
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.open_bird_view, AmplitudeOtherAction.not_applicable);
			// A zero z offset puts the camera directly above the target.
			m_CamParam.m_Pos.m_Offset.z = 0.0f;
			m_CameraController.transform.localEulerAngles = new Vector3(90.0f, -180f, 315f);
		}
		else
		{
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.game, AmplitudeScreen.not_applicable, AmplitudeScreen.InGame, AmplitudeNavAction.close_bird_view, AmplitudeOtherAction.not_applicable);
			SetCamera();
		}

		m_CameraController.CurCamera.orthographic = m_IsInBirdView;
		m_CameraController.EnterOriFollowTarget();
		// Writes the zoom into the orthographic size or the offset for the new mode, nudging it
		// out by one step of zoomSpeed * deltaTime.
		UpdateZoom(1);
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnBirdViewClick, m_IsInBirdView);
    }

    /// <summary>
    /// Chooses zoom speeds and distance sets by platform; on platforms other than Android, iPhone
    /// and Windows the zoom speeds keep their previous values.
    /// </summary>
    public void SetCamera()
    {
        m_CameraController.CurCamera.orthographic = false;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                m_UseMobileDistance = true;
                m_ZoomSpeed = m_ZoomSpeedDevice;
                m_ZoomSpeed_BirdView = m_ZoomSpeedMobile_BirdView;
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                m_UseMobileDistance = false;
            }

            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                m_ZoomSpeed = m_ZoomSpeedPC;
                m_ZoomSpeed_BirdView = m_ZoomSpeedPC_BirdView;
            }
            if (m_UseMobileDistance)
            {
                m_MaxDistance = m_MaxMobileDistance;
                m_MinDistance = m_MinMobileDistance;
                m_MaxDistance_BirdView = m_MaxDistanceMobile_BirdView;
                m_MinDistance_BirdView = m_MinDistanceMobile_BirdView;
            }
            else
            {
                m_MaxDistance = m_MaxDistancePC;
                m_MinDistance = m_MinDistancePC;
                m_MaxDistance_BirdView = m_MaxDistancePC_BirdView;
                m_MinDistance_BirdView = m_MinDistancePC_BirdView;
            }
    }

    /// <summary>
    /// Unhooks input and clears the GameManager reference only when it still points at this object.
    /// </summary>
    void OnDestroy()
    {
        if (m_QueuActions != null)
        {
            m_QueuActions.Dispose();
            m_QueuActions = null;
        }
        DisableUserInput();

        if (MonoSingleton<GameManager>.IsInstantiated && MonoSingleton<GameManager>.Instance.CamTarget.gameObject == this.gameObject)
        {
            MonoSingleton<GameManager>.Instance.CamTarget = null;
        }
    }

    /// <summary>
    /// The queue runs before the step updates, so a step it starts is advanced in the same frame.
    /// </summary>
    void Update()
    {
        m_QueuActions.UpdateQueue();
        UpdateWaiting();
        UpdateAutoMove();
        UpdateAutoZoom();

		if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor )
		{
			if(!MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.InputIsLocked)
			{
				// Inverted so that rolling the wheel forward lowers the zoom and brings the camera
				// closer; the zoom keys below override the wheel for that frame.
				float scroll = Input.GetAxis ("Mouse ScrollWheel") * -1.0f;

				if(Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Equals))
				{
					scroll = -1.0f * Time.deltaTime;
				}
				else if(Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus))
				{
					scroll = 1.0f * Time.deltaTime;
				}

	            if (scroll != 0)
	            {
	                // Manual zoom stops any auto zoom; with the timer at -1, the next
	                // UpdateAutoZoom fires its pending callbacks.
	                m_AutoZoomTime = -1;
	                UpdateZoom(scroll);
	            }

	    		if(m_CanUseKeyboard)
	    		{
	                UpdateKeyboardControl();
				}
			}
		}

    }

    /// <summary>
    /// While a finger is down the drag moves the target directly; after release, or after an
    /// arrow-key step, the velocity keeps moving it and fades.
    /// </summary>
    public void LateUpdate()
    {
        if (m_FingerTouch.Keys.Count > 0)
        {
            return;
        }

        m_Velocity = Vector3.Lerp(m_Velocity, Vector3.zero, Mathf.Clamp01(m_Damping * Time.deltaTime));
        SetPos(transform.position + m_Velocity);
    }

    /// <summary>
    /// Blocks finger down and move handling; finger up is still handled.
    /// </summary>
    public void LockCameraInput(bool lockInput)
    {
        m_CameraInputIsLocked = lockInput;
    }

    public void DisableUserInput()
    {
        // Removes each handler as often as it was added, then resets the counts.
        if (m_InputEnabled && MonoSingleton<allalor.carcassonne.input.InputManager>.IsInstantiated && MonoSingleton<allalor.carcassonne.input.InputManager>.Instance != null)
        {
            m_InputEnabled = false;
            for (int u = 0; u < m_NBRefOnUpEvent; u++)
            {
                MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnUp -= OnFingerUp;
            }

            for (int d = 0; d < m_NBRefOnDownEvent; d++)
            {
                MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnDown -= OnFingerDown;
            }

            for (int m = 0; m < m_NBRefOnMoveEvent; m++)
            {
                MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnMove -= OnFingerMove;
            }
            m_NBRefOnUpEvent = m_NBRefOnDownEvent = m_NBRefOnMoveEvent = 0;
        }
    }

    public void EnableUserInput()
    {
        // Adds each handler once; if the InputManager does not exist yet nothing is hooked and
        // m_InputEnabled stays false, so a later call can try again.
        if (!m_InputEnabled && MonoSingleton<allalor.carcassonne.input.InputManager>.IsInstantiated && MonoSingleton<allalor.carcassonne.input.InputManager>.Instance != null)
        {
            MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnUp += OnFingerUp;
            m_NBRefOnUpEvent++;
            MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnDown += OnFingerDown;
            m_NBRefOnDownEvent++;
            MonoSingleton<allalor.carcassonne.input.InputManager>.Instance.OnMove += OnFingerMove;
            m_NBRefOnMoveEvent++;
            m_InputEnabled = true;
        }
    }

    /// <summary>
    /// Each new board touch stops any auto move and records where dragging starts; the second
    /// tracked finger switches to pinch mode and stops the glide.
    /// </summary>
    private void OnFingerDown(allalor.carcassonne.input.TouchInfo aTouch)
    {
        if (CameraInputIsLocked)
        {
            return;
        }

        if (aTouch.m_IsOverGUI)
        {
            return;
        }

        m_CameraMoved = false;
        m_StartMoveCamPos = transform.position;
        m_AutoMoveTime = -1.0f;
        m_LastBoardTouchPos = GetTouchBoardPosition(aTouch.m_ScreenPosCur);
        // This is set before the two-finger check, so even an untracked third finger blocks auto
        // moves.
        m_WasMoving = true;

        if (m_FingerTouch.Keys.Count >= 2)
        {
            return;
        }
        m_FingerTouch[aTouch.m_TouchID] = aTouch;

        if (m_FingerTouch.Keys.Count >= 2)
        {
            m_Velocity = Vector3.zero;
            m_WasZooming = true;
        }
        else
        {
            m_WasZooming = false;
        }
        // With one finger GetFingerDist returns the stored value, so this leaves it unchanged.
        UpdateFingerDist();
    }

    private void OnFingerUp(allalor.carcassonne.input.TouchInfo aTouch)
    {
        // A finger the camera follows is let go even when the input is locked or the finger ends over the GUI.
        if (!m_FingerTouch.ContainsKey(aTouch.m_TouchID))
        {
            return;
        }

        m_FingerTouch.Remove(aTouch.m_TouchID);

        // Dropping to one finger ends the pinch so the remaining finger can drag; dropping to none
        // ends the gesture.
        if (m_FingerTouch.Keys.Count <= 1)
        {
            m_WasZooming = false;
        }

        if (m_FingerTouch.Keys.Count <= 0)
        {
            m_WasMoving = false;
        }
    }

    private void OnFingerMove(allalor.carcassonne.input.TouchInfo aTouch)
    {
        if (aTouch.m_IsOverGUI)
        {
            return;
        }

        if (m_CameraInputIsLocked)
        {
            return;
        }

        if (!m_FingerTouch.ContainsKey(aTouch.m_TouchID))
        {
            return;
        }

        m_FingerTouch[aTouch.m_TouchID] = aTouch;

        // With one finger the distance is unchanged and UpdateZoom gets 0; with two, fingers going
        // from 200 to 260 px apart pass -60, which lowers the zoom and brings the camera closer.
        UpdateZoom(m_FingerLastDist - GetFingerDist());
        UpdateFingerDist();

        // No dragging while two fingers are down or the pinch flag is still set.
        if (m_FingerTouch.Count >= 2 || m_WasZooming)
        {
            return;
        }

        Vector3 pos = GetTouchBoardPosition(aTouch.m_ScreenPosCur);
        // The target moves against the finger: a hit moving from (5,0,5) to (4,0,5) gives velocity
        // (1,0,0). The next line sets the anchor to pos + velocity, which is the previous anchor
        // (5,0,5) again.
        m_Velocity = m_LastBoardTouchPos - pos;
        m_LastBoardTouchPos = pos + m_Velocity;
        UpdateMove();
    }

    private void UpdateFingerDist()
    {
        m_FingerLastDist = GetFingerDist();
    }

    /// <summary>
    /// Returns a new distance only with exactly two fingers; otherwise the stored one, so the zoom
    /// change is zero.
    /// </summary>
    private float GetFingerDist()
    {
        if (m_FingerTouch.Count != 2)
        {
            return m_FingerLastDist;
        }
        allalor.carcassonne.input.TouchInfo first = null;
        foreach (KeyValuePair<int, allalor.carcassonne.input.TouchInfo> keyValue in m_FingerTouch)
        {
            if (first == null)
            {
                first = keyValue.Value;
                continue;
            }
            return Vector3.Distance(first.m_ScreenPosCur, keyValue.Value.m_ScreenPosCur);
        }
        return m_FingerLastDist;
    }

    /// <summary>
    /// Casts up to 1000 units from the main camera against the "Board" layer; a miss returns
    /// Vector3.zero, which callers use like any other hit.
    /// </summary>
    private Vector3 GetTouchBoardPosition(Vector3 aScreenPoint)
    {
        Ray toto = UnityEngine.Camera.main.ScreenPointToRay(aScreenPoint);
        RaycastHit rayHit;
        if (Physics.Raycast(toto, out rayHit, 1000.0f, 1 << LayerMask.NameToLayer("Board")))
        {
            return rayHit.point;
        }
        return Vector3.zero;
    }

    private void QueueAutoZoom(object aArg, System.Action aEndedCallback)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::QueueAutoZoom");
        }
        // The argument is an array of the target zoom and the caller's callback, as built in
        // StartAutoZoomMove.
        object[] data = (object[])aArg;
        AutoZoom((float)data[0], (System.Action)(data[1]), aEndedCallback);
    }

    /// <summary>
    /// Stores both callbacks, then either ends at once while a finger gesture is active or starts a
    /// timed zoom that takes no time during unit tests.
    /// </summary>
    private void AutoZoom(float aToZoom, System.Action aAutoZoomCallback, System.Action aEndedCallback)
    {
        if (ApplicationManager.useDebugLog)
        {
            if (aEndedCallback == null)
            {
                Debug.LogWarning(Time.frameCount + "aEndedCallback need to be exist for QueueAction");
            }
            if (aAutoZoomCallback != null)
            {
                Debug.LogWarning(Time.frameCount + "Auto zoom callback was not null when overriting it.");
            }
        }
        AutoZoomQueueCallback = aEndedCallback;
        AutoZoomCallback = aAutoZoomCallback;

        if (m_WasZooming || m_WasMoving)
        {
            TriggerOnAutoZoomDone();
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning(Time.frameCount + "CameraTarget::AutoZoom not start");
            }
            return;
        }

        m_AutoZoomEnd = aToZoom;
        m_AutoZoomTotalDuration = MonoSingleton<UnitTestManager>.Instance.UnitTestStarted ? 0.0f : m_AutoZoomDuration;
        m_AutoZoomTime = 0;
    }

    /// <summary>
    /// Example: scroll -0.1 with speed 5 at deltaTime 0.02 changes the zoom by -0.01.
    /// </summary>
    private void UpdateZoom(float aScroll)
    {
        if (aScroll == 0.0f)
        {
            return;
        }

        float zoomSpeed = m_IsInBirdView ? m_ZoomSpeed_BirdView : m_ZoomSpeed;
        SetZoom(m_CurZoom + aScroll * zoomSpeed * Time.deltaTime);
        m_OldZoom = m_CurZoom;
    }

    /// <summary>
    /// Example: zoom 0.5 between min (0,5,-5) and max (0,15,-15) gives offset (0,10,-10); the
    /// ambience volume is set to the zoom value too.
    /// </summary>
    private void SetZoom(float aZoom)
    {
        m_CurZoom = Mathf.Clamp01(aZoom);

        if (m_IsInBirdView)
        {
            m_CameraController.CurCamera.orthographicSize = Mathf.Lerp(m_MinDistance_BirdView, m_MaxDistance_BirdView, m_CurZoom);
        }
        else
        {
            m_CamParam.m_Pos.m_Offset = Vector3.Lerp(m_MinDistance, m_MaxDistance, m_CurZoom);
        }

        if (MonoSingleton<SoundManager>.IsInstantiated)
        {
            MonoSingleton<SoundManager>.Instance.SetAmbianceVolume(m_CurZoom);
        }
    }

    private void UpdateAutoZoom()
    {
        // When idle, any callbacks still stored, for example after a cancel or a manual zoom, fire
        // here.
        if (m_AutoZoomTime < 0)
        {
            if (AutoZoomCallback != null || AutoZoomQueueCallback != null)
            {
                TriggerOnAutoZoomDone();
            }
            return;
        }

        m_AutoZoomTime += Time.deltaTime;
        // A zero duration divides to infinity, and the next check makes it 1, so the zoom finishes
        // in one frame and the callbacks fire on the following one.
        float tAutoZoom = m_AutoZoomTime / m_AutoZoomTotalDuration * m_AutoZoomFactorSpeed;

        if (m_AutoZoomTime > m_AutoZoomTotalDuration)
        {
            tAutoZoom = 1;
            m_AutoZoomTime = -1;
        }

        // Lerps from the current zoom each frame, so it eases toward the target and lands on it at
        // the end only if the curve gives 1 at input 1.
        m_CurZoom = Mathf.Lerp(m_CurZoom, m_AutoZoomEnd, m_AutoZoomCurve.Evaluate(tAutoZoom));
        SetZoom(m_CurZoom);
    }

    /// <summary>
    /// Only queues the move; it starts when the queue reaches it.
    /// </summary>
    public void StartAutoMove(Vector3 aToPos, System.Action aAutoMoveCallback = null)
    {
        object data = new object[] { false, aToPos, aAutoMoveCallback };
        m_QueuActions.AddAction(QueueAutoMove, data);
    }

    public void StartAutoMoveFast(Vector3 aToPos, System.Action aAutoMoveCallback = null)
    {
        if ((m_AutoMoveFastOnlyMobile && Application.isMobilePlatform) || !m_AutoMoveFastOnlyMobile)
        {
            object data = new object[] { true, aToPos, aAutoMoveCallback };
            m_QueuActions.AddAction(QueueAutoMove, data);
        }
    }

    private void QueueAutoMove(object aArg, System.Action aEndedCallback)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::QueueAutoMove");
        }
        // The argument is an array of the fast flag, the target and the caller's callback.
        object[] data = (object[])aArg;
        AutoMove((bool)data[0], (Vector3)data[1], (System.Action)data[2], aEndedCallback);
    }

    /// <summary>
    /// A refused move still calls both callbacks at once. The target keeps the current height, and
    /// the velocity is zeroed so a leftover glide in LateUpdate does not pull against it.
    /// </summary>
    private void AutoMove(bool aFastMove, Vector3 aToPos, System.Action aAutoMoveCallback, System.Action aEndedCallback)
    {
        if (ApplicationManager.useDebugLog)
        {
            if (aEndedCallback == null)
            {
                Debug.LogWarning(Time.frameCount + "aEndedCallback need to be exist for QueueAction");
            }

            if (AutoMoveCallback == null)
            {
                Debug.LogWarning(Time.frameCount + "Auto move callback should not be null when overriting it.");
            }
        }
        AutoMoveQueueCallback = aEndedCallback;
        AutoMoveCallback = aAutoMoveCallback;

        if (m_WasZooming || m_WasMoving || m_NoAutoMoveTime > 0)
        {
            TriggerOnAutoMoveDone();
            m_NoAutoMoveTime = 0.0f;
            if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning(Time.frameCount + "CameraTarget::AutoMove not start");
            }
            return;
        }

        m_AutoMoveStartPos = transform.position;
        m_AutoMoveEndPos = new Vector3(aToPos.x, transform.position.y, aToPos.z);
        m_AutoMoveTotalDuration = MonoSingleton<UnitTestManager>.Instance.UnitTestStarted ? 0.0f : (aFastMove ? m_AutoMoveDurationFast : m_AutoMoveDuration);
        m_AutoMoveTime = 0;

        m_Velocity = Vector3.zero;
    }

    /// <summary>
    /// Only widens the limits. Example: offset 1 and x = 3 move Left from 2 to 4; x = 1 leaves it
    /// at 2, and x = 0 changes neither side.
    /// </summary>
    public void SetLimit(Vector3 aPos)
    {
        if (aPos.x < 0 && m_MoveLimitRight > aPos.x - m_MoveLimitOffset)
        {
            m_MoveLimitRight = aPos.x - m_MoveLimitOffset;
        }

        if (aPos.x > 0 && m_MoveLimitLeft < aPos.x + m_MoveLimitOffset)
        {
            m_MoveLimitLeft = aPos.x + m_MoveLimitOffset;
        }

        if (aPos.z < 0 && m_MoveLimitTop > aPos.z - m_MoveLimitOffset)
        {
            m_MoveLimitTop = aPos.z - m_MoveLimitOffset;
        }

        if (aPos.z > 0 && m_MoveLimitDown < aPos.z + m_MoveLimitOffset)
        {
            m_MoveLimitDown = aPos.z + m_MoveLimitOffset;
        }
    }

    public void SetPos(Vector3 aPos)
    {
        // The height is always forced to 0.
        transform.position = new Vector3(Mathf.Clamp(aPos.x, m_MoveLimitRight, m_MoveLimitLeft), 0.0f, Mathf.Clamp(aPos.z, m_MoveLimitTop, m_MoveLimitDown));
    }

    private void UpdateMove()
    {
        SetPos(transform.position + m_Velocity);

        if (Vector3.Distance(m_StartMoveCamPos, transform.position) > CAM_MOVE_MIN_THRESHOLD)
        {
            m_CameraMoved = true;
        }
    }

    /// <summary>
    /// Unlike auto zoom, this lerps from a fixed start, so the curve alone shapes the path. If the
    /// end lies outside the limits, the clamped position never comes close enough to end early, and
    /// the move runs its full duration.
    /// </summary>
    private void UpdateAutoMove()
    {
        m_NoAutoMoveTime -= Time.deltaTime;

        if (m_AutoMoveTime < 0)
        {
            if (AutoMoveQueueCallback != null || AutoMoveCallback != null)
            {
                TriggerOnAutoMoveDone();
            }
            return;
        }

        m_AutoMoveTime += Time.deltaTime;
        float lerp = m_AutoMoveTime / m_AutoMoveTotalDuration;

        if (m_AutoMoveTime > m_AutoMoveTotalDuration)
        {
            lerp = 1;
            m_AutoMoveTime = -1;
        }

        Vector3 lNewPos = Vector3.Lerp(m_AutoMoveStartPos, m_AutoMoveEndPos, m_AutoMoveCurve.Evaluate(lerp));

        SetPos(lNewPos);
        if (lerp != 1 && Vector3.Distance(transform.position, m_AutoMoveEndPos) < CAM_MOVE_MAX_REMAINIG)
            m_AutoMoveTime = m_AutoMoveTotalDuration;
    }

    /// <summary>
    /// Outside bird view each arrow drives one axis; in bird view each arrow combines both axes to
    /// match the rotated camera. Up in bird view gives (-1,0,-1), normalized and scaled to about
    /// (-0.071,0,-0.071) per frame, and opposite keys cancel to zero.
    /// </summary>
    private void UpdateKeyboardControl()
    {
        if (Input.GetKey(KeyCode.RightArrow) ||
            Input.GetKey(KeyCode.LeftArrow) ||
            Input.GetKey(KeyCode.UpArrow) ||
            Input.GetKey(KeyCode.DownArrow))
        {
            float lHorizontalAxis = 0.0f;
            float lVerticalAxis = 0.0f;

            if (!IsBirdView)
            {
                lVerticalAxis += (Input.GetKey(KeyCode.UpArrow)) ? (-1) : 0;
                lVerticalAxis += (Input.GetKey(KeyCode.DownArrow)) ? (1) : 0;

                lHorizontalAxis += (Input.GetKey(KeyCode.LeftArrow)) ? (1) : 0;
                lHorizontalAxis += (Input.GetKey(KeyCode.RightArrow)) ? (-1) : 0;
            }
            else
            {
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    lVerticalAxis += (-1);
                    lHorizontalAxis += (-1);
                }

                if (Input.GetKey(KeyCode.DownArrow))
                {
                    lVerticalAxis += (1);
                    lHorizontalAxis += (1);
                }

                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    lVerticalAxis += (-1);
                    lHorizontalAxis += (1);
                }

                if (Input.GetKey(KeyCode.RightArrow))
                {
                    lVerticalAxis += (1);
                    lHorizontalAxis += (-1);
                }
            }

            m_Velocity = new Vector3(lHorizontalAxis, 0.0f, lVerticalAxis);

            m_Velocity.Normalize();
            m_Velocity *= 0.1f;

            UpdateMove();
        }
    }

    /// <summary>
    /// Queues a wait of WAIT_FRAME frames, a fast move with no callback of its own, and then a zoom
    /// that carries aCallback. Zooming in saves the current zoom and goes to ZOOM_MIN; zooming out
    /// returns to m_OldZoom, which any manual zoom in between also overwrites. Unit tests always
    /// target ZOOM_MAX.
    /// </summary>
    public void StartAutoZoomMove(Vector3 aToPos, System.Action aCallback, bool aIsZoomIn)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("CameraTarget::StartAutoZoomMove To:" + aToPos.ToString() + "--------------------------------------------");
        }

        // Clears the countdown so the queued move is not refused because of it.
        m_NoAutoMoveTime = 0.0f;

        float lZoomEndCam = 0;

        if (aIsZoomIn)
        {
            m_OldZoom = m_CurZoom;
            lZoomEndCam = ZOOM_MIN;
        }
        else
        {
            lZoomEndCam = m_OldZoom;
        }

        lZoomEndCam = MonoSingleton<UnitTestManager>.Instance.UnitTestStarted ? ZOOM_MAX : lZoomEndCam;

        m_QueuActions.AddAction(QueueWait, CameraTarget.WAIT_FRAME);
        object data = new object[] { true, aToPos, null };
        m_QueuActions.AddAction(QueueAutoMove, data);
        data = new object[] { lZoomEndCam, aCallback };
        m_QueuActions.AddAction(QueueAutoZoom, data);
    }

    /// <summary>
    /// Without aFireCallback the stored move and zoom callbacks still fire on the next Update,
    /// because the idle steps call them; a wait in progress is not reset here.
    /// </summary>
    public void CancelAutoZoomMove(bool aFireCallback)
    {
        m_QueuActions.CleanActions();
        m_NoAutoMoveTime = -1.0f;
        m_AutoMoveTime = -1.0f;
        m_AutoZoomTime = -1.0f;

        if (aFireCallback)
        {
            TriggerOnAutoMoveDone();
            TriggerOnAutoZoomDone();
        }
    }

    private void QueueWait(object nbFrame, System.Action aEndedCallback)
    {
        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog && Debug.isDebugBuild)
        {
            Debug.Log(Time.frameCount + "CameraTarget:QueueWait " + (int)nbFrame);
        }
        m_NbFrameWait = (int)nbFrame;
        WaitIngQueueCallback = aEndedCallback;
        m_Waiting = true;
    }

    /// <summary>
    /// Fires the stored callback on the call that finds the counter at 0 or below.
    /// </summary>
    private void UpdateWaiting()
    {
        if (!m_Waiting)
        {
            return;
        }

        if (m_NbFrameWait <= 0)
        {
            TriggerOnWaitingDone();
            m_NbFrameWait = 0;
            m_Waiting = false;
        }
        else
        {
            m_NbFrameWait--;
        }
    }
}
