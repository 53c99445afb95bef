/*
 * Turns a container so its forward axis points opposite the chosen camera's forward, using the
 * camera's up vector, which keeps it square to the view. It uses either the main camera or an
 * assigned one. LookAt is applied only when the target point or up vector changed since the last
 * applied frame.
 */
using UnityEngine;

public class UIBillboard : MonoBehaviour
{
    public Camera m_Camera;
    public bool m_IsActive;
    public bool m_UseMainCamera;
    public GameObject m_Container;

    private Vector3 m_PreviousFramePosition;
    private Vector3 m_PreviousWorldUp;

    private void Update()
    {
        if (m_IsActive && m_Container != null)
        {
            // Camera.main is read every frame when m_UseMainCamera is set; otherwise m_Camera must
            // be assigned.
            Transform tTargetTransform = m_UseMainCamera ? Camera.main.transform : m_Camera.transform;
            var tPointToLook = m_Container.transform.position + tTargetTransform.rotation * Vector3.back;
            var tWorldUp = tTargetTransform.rotation * Vector3.up;

            // Vector3.Equals compares exactly, so any change in camera rotation or container
            // position triggers a new LookAt.
            if (!tPointToLook.Equals(m_PreviousFramePosition) || !tWorldUp.Equals(m_PreviousWorldUp))
            {
                m_Container.transform.LookAt(m_Container.transform.position + tTargetTransform.rotation * Vector3.back, tTargetTransform.rotation * Vector3.up);
                m_PreviousWorldUp = tWorldUp;
                m_PreviousFramePosition = tPointToLook;
            }
        }
    }
}
