/*
 * Keeps this object facing the same way as the gameplay camera from GameManager. Each frame it
 * retries caching the camera's transform, then re-aims only when the target point or up vector
 * changed.
 */
using UnityEngine;

/// <summary>
/// Add this to make text look at camera
/// </summary>
public class UIScoreBillboard : MonoBehaviour
{
    /// <summary>
    /// The game camera.
    /// </summary>
    private Transform m_CameraTransform;

    private Vector3 m_PreviousFramePosition;
    private Vector3 m_PreviousWorldUp;

    void OnEnable()
    {
        // Cleared on every enable, so a camera from an earlier activation is not reused if the
        // lookup now fails.
        m_CameraTransform = null;
        TryToCacheCamera();
    }

    private void TryToCacheCamera()
    {
        // Every link in the chain is checked, so the object waits quietly until the gameplay
        // camera exists.
        if (GameManager.Instance != null && GameManager.Instance.CamTarget != null && GameManager.Instance.CamTarget.CameraGamePlay != null)
        {
            m_CameraTransform = GameManager.Instance.CamTarget.CameraGamePlay.transform;
        }
    }

    void OnDisable()
    {
        m_CameraTransform = null;
    }

    void Update()
    {
        // Called every frame, so a newly available camera is picked up. A failed lookup keeps the
        // transform already cached.
        TryToCacheCamera();
        if (m_CameraTransform != null)
        {
            Vector3 tPointToLook = transform.position + m_CameraTransform.rotation * Vector3.back;
            Vector3 tWorldUp = m_CameraTransform.rotation * Vector3.up;
            if (!tPointToLook.Equals(m_PreviousFramePosition) || !tWorldUp.Equals(m_PreviousWorldUp))
            {
                // Aims at a point behind itself along the camera's back vector, with the camera's
                // up, so the object's forward matches the camera's direction.
                transform.LookAt(transform.position + m_CameraTransform.rotation * Vector3.back, m_CameraTransform.rotation * Vector3.up);
                m_PreviousWorldUp = tWorldUp;
                m_PreviousFramePosition = tPointToLook;
            }
        }
    }
}
