/*
 * On-screen touch joystick built on a two-state machine. While released, it waits for a new touch
 * inside the knob's rect that none of the listed other joysticks holds, claims that finger and
 * switches to pressed. While pressed, it moves the knob with the finger and returns a stick value
 * until that touch ends or is canceled. Other joysticks read m_FingerIndex so that two joysticks
 * never share a finger.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour
{
    /// <summary>
    /// Knob offset in anchored units at full deflection.
    /// </summary>
    const float MAXJOYSTICKDIST = 150;

    public RectTransform    m_Joystick;
    public RectTransform    m_Origin;
    public Camera           m_Camera;
    public List<VirtualJoystick> m_OtherJoystick;

    /// <summary>
    /// Finger id of the claimed touch; -1 when released.
    /// </summary>
    [HideInInspector]
    public int              m_FingerIndex = -1;

    private Vector2         m_PressedCursorPos;
    private Vector2         m_InitialPos;

    enum VIRTUALJOYSTICK_STATE { PRESSED, RELEASED }
    private StateMachineGame m_StateMachine = new StateMachineGame();

    private void Awake()
    {
        m_InitialPos = m_Origin.anchoredPosition;

        m_StateMachine.AddState(VIRTUALJOYSTICK_STATE.PRESSED, StateMachineGame.TypeActionState.OnEnter, EnterPressed);
        m_StateMachine.AddState(VIRTUALJOYSTICK_STATE.PRESSED, StateMachineGame.TypeActionState.Update, UpdatePressed);

        m_StateMachine.AddState(VIRTUALJOYSTICK_STATE.RELEASED, StateMachineGame.TypeActionState.OnEnter, EnterReleased);
        m_StateMachine.AddState(VIRTUALJOYSTICK_STATE.RELEASED, StateMachineGame.TypeActionState.Update, UpdateReleased);

        // Starts released, which also puts the knob and origin at their start position.
        m_StateMachine.SetState(VIRTUALJOYSTICK_STATE.RELEASED);
    }

    private void Update()
    {
        m_StateMachine.SMUpdate();
    }

#region PRESSED
    /// <summary>
    /// Runs after GetInputDown has stored the finger id, so the position read here is where that
    /// touch began.
    /// </summary>
    private void EnterPressed()
    {
        m_PressedCursorPos = GetCursorPos();
    }

    private void UpdatePressed()
    {
        m_Joystick.anchoredPosition = m_InitialPos + GetInput() * MAXJOYSTICKDIST;
   
        if ( GetInputUp() )
        {
            m_StateMachine.SetState(VIRTUALJOYSTICK_STATE.RELEASED);
        }
    }
#endregion
#region RELEASED
    private void EnterReleased()
    {
        m_FingerIndex = -1;
        m_Joystick.anchoredPosition = m_InitialPos;
        m_Origin.anchoredPosition = m_InitialPos;
    }

    private void UpdateReleased()
    {
        if( GetInputDown() )
        {
            m_StateMachine.SetState(VIRTUALJOYSTICK_STATE.PRESSED);
        }
    }
#endregion

    /// <summary>
    /// Zero unless pressed. The offset from the start point is divided by 75 pixels and clamped to
    /// length 1, and UpdatePressed then scales it by 150. Example: a drag of (30, 40) gives (0.4,
    /// 0.533) and a knob offset of (60, 80); a drag of 150 to the right gives 1 after clamping.
    /// </summary>
    public Vector2 GetInput()
    {
        if (!m_StateMachine.CompareState(VIRTUALJOYSTICK_STATE.PRESSED))
            return Vector2.zero;

        Vector2 cursorPos = GetCursorPos();
        return Vector2.ClampMagnitude(new Vector2((cursorPos.x - m_PressedCursorPos.x) / 75.0f, (cursorPos.y - m_PressedCursorPos.y) / 75.0f), 1.0f );
    }

    private bool IsInJoystickRect(Vector2 aPos)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(m_Joystick, aPos, m_Camera);
    }

    private Vector2 GetCursorPos()
    {
        return GetCurrentTouch().position;
    }

    /// <summary>
    /// Takes the first touch that begins this frame inside the knob rect and is not another
    /// joystick's finger.
    /// </summary>
    private bool GetInputDown()
    {

        for (int i = 0; i < Input.touches.Length; ++i)
        {
            Touch iTouch = Input.touches[i];

            if( iTouch.phase != TouchPhase.Began )
                continue;

            if( !IsInJoystickRect(iTouch.position) )
                continue;

            bool otherJoystickActive = false;
            for (int j = 0; j < m_OtherJoystick.Count; ++j)
            {
                if (m_OtherJoystick[j].m_FingerIndex != iTouch.fingerId)
                    continue;

                otherJoystickActive = true;
                break;
            }

            if (!otherJoystickActive)
            {
                m_FingerIndex = iTouch.fingerId;
                return true;
            }
        }

        return false;
    }

    private bool GetInputUp()
    {
        Touch currentTouch = GetCurrentTouch();
        return currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled;
    }

    /// <summary>
    /// Finds the touch with the claimed finger id; if none is present, it returns a default Touch.
    /// </summary>
    private Touch GetCurrentTouch()
    {
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            Touch iTouch = Input.touches[i];

            if (iTouch.fingerId != m_FingerIndex)
                continue;

            return Input.touches[i];
        }
        return new Touch();
    }
}
