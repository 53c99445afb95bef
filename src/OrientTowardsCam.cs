using UnityEngine;

/// <summary>
/// Turns the object to face a camera (mainCam, else the main camera). ForceUpdateNextFrame
/// orients it on the next frame; with aKeepUpdating it then keeps following the camera,
/// otherwise it stays as it is.
/// </summary>
public class OrientTowardsCam : MonoBehaviour
{
    public Camera mainCam;

    private bool m_UpdateNextFrame = true;
    private bool m_KeepUpdating = true;

    public void ForceUpdateNextFrame(bool aKeepUpdating = true)
    {
        m_UpdateNextFrame = true;
        m_KeepUpdating = aKeepUpdating;
    }

    private void LateUpdate()
    {
        if (!m_UpdateNextFrame && !m_KeepUpdating)
        {
            return;
        }
        Camera cam = mainCam != null ? mainCam : Camera.main;
        if (cam == null)
        {
            return;
        }
        transform.rotation = Quaternion.LookRotation(transform.position - cam.transform.position, cam.transform.up);
        m_UpdateNextFrame = false;
    }
}
