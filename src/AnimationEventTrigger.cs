/*
 * Relays animation events to m_Target's hierarchy, calling the method named in the event's string.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventTrigger : MonoBehaviour {

    [SerializeField]
    private GameObject m_Target;

    public void OnAnimationEventTrigger(AnimationEvent aAnimEvent)
    {
        m_Target.BroadcastMessage(aAnimEvent.stringParameter, aAnimEvent);
    }
}
