/*
 * Debug free camera. While the panel is enabled, game time is frozen and a separate camera,
 * starting at the main camera's pose, is flown with two virtual joysticks. The left stick moves
 * the camera and the right stick turns it; buttons change the speed, the move and turn axes, or
 * toggle the pause. Disabling restores a time scale of 1, hides the free camera and shows the
 * background again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCamCheatsPanel : MonoBehaviour
{
    /// <summary>
    /// Turning runs three times faster than moving for the same stick input.
    /// </summary>
    const float SPEEDORIBOOST = 3.0f;
    const float SPEEDINCREMENT = 1.0f;

    public Text m_SpeedLabel;
    public Text m_MoveAxisLabel;
    public Text m_OriAxisLabel;

    private float m_Speed = 20;
    bool m_MoveAxisXZ;
    bool m_OriAxisXY;

    public GameObject       m_Camera;
    public GameObject       m_BackGround;

    public VirtualJoystick  m_LeftJoystick;
    public VirtualJoystick  m_RightJoystick;

    private void OnEnable()
    {
        if( Camera.main != null )
        {
            m_Camera.transform.position = Camera.main.transform.position;
            m_Camera.transform.rotation = Camera.main.transform.rotation;
        }

        m_MoveAxisXZ    = true;
        m_OriAxisXY     = true;
        // Time is frozen on entry; Update uses unscaled time so the camera still moves.
        Time.timeScale  = 0.0f;

        m_BackGround.SetActive(false);
        m_Camera.SetActive(true);
        Input.multiTouchEnabled = true;
    }

    private void OnDisable()
    {
        Input.multiTouchEnabled = false;
        // Resets to 1 rather than to the value before the panel opened.
        Time.timeScale = 1.0f;

        m_Camera.SetActive(false);
        m_BackGround.SetActive(true);
        
    }

    public void Update()
    {
        m_SpeedLabel.text = "Speed : " + m_Speed;
        m_MoveAxisLabel.text = "Move Axis : "   + (m_MoveAxisXZ ? "XZ" : "XY");
        m_OriAxisLabel.text = "Ori Axis : "     + (m_OriAxisXY  ? "XY" : "Z");

        // Distance per frame is the stick value times the speed times the real frame time.
        // Example: full stick, speed 20 and a 0.016 s frame give 0.32 units.
        Vector2 leftResult  = m_LeftJoystick.GetInput() * m_Speed * Time.unscaledDeltaTime;
        Vector3 forwardAxis = Vector3.zero;
        // XZ mode moves along the camera's forward axis and XY mode along its up axis; sideways
        // movement uses its right axis in both modes.
        if( m_MoveAxisXZ )
        {
            forwardAxis = m_Camera.transform.forward;
        }
        else
        {
            forwardAxis = m_Camera.transform.up;
        }

        m_Camera.transform.position = m_Camera.transform.position + m_Camera.transform.right * leftResult.x + forwardAxis * leftResult.y;

        Vector2 rightResult = m_RightJoystick.GetInput() * m_Speed * Time.unscaledDeltaTime * SPEEDORIBOOST;
        
        // In XY mode, stick Y pitches and stick X yaws; otherwise stick X rolls around Z.
        if (m_OriAxisXY)
        {
            m_Camera.transform.Rotate(new Vector3(-rightResult.y, rightResult.x, 0.0f), Space.Self);
        }
        else
        {
            m_Camera.transform.Rotate(new Vector3( 0.0f, 0.0f, rightResult.x), Space.Self);
        }
    }

    public void SpeedDown()
    {
        m_Speed -= SPEEDINCREMENT;
        // Speed cannot go below 0; SpeedUp has no cap.
        m_Speed = Mathf.Max(0, m_Speed);
    }

    public void SpeedUp()
    {
        m_Speed += SPEEDINCREMENT;
    }

    public void Pause()
    {
        if (Time.timeScale > 0.0f)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public void ChangeMoveAxis()
    {
        m_MoveAxisXZ = !m_MoveAxisXZ;
    }

    public void ChangeOriAxis()
    {
        m_OriAxisXY = !m_OriAxisXY;
    }
}
