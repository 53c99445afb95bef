/*
 * Copies the position of the GameObject given to SetTarget onto this object every frame; with a
 * null target it stays where it is.
 */
using UnityEngine;

public class AudioListenerController : MonoBehaviour
{

    private GameObject m_Target;

    private void Update()
    {
        //Attach l'audio listener a la camera
        if (m_Target != null)
        {
            this.transform.position = m_Target.transform.position;
        }
    }

    public void SetTarget(GameObject aTarget)
    {
        m_Target = aTarget;
    }
}
