/*
 * Opens and closes a panel. Closing fires an animator trigger, and the object is only deactivated
 * when OnPanelClosedAnimationEvent runs.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class PanelController : MonoBehaviour
{
	#region private members

	[SerializeField] Animator m_PanelAnimation = null;
	[SerializeField] string m_OutAnimation = null;

	#endregion

	#region public methods

	public void ClosePanel()
	{
		// If the animator is missing or not initialized, nothing happens and the panel stays open.
		if(m_PanelAnimation != null && m_PanelAnimation.isInitialized)
			m_PanelAnimation.SetTrigger(m_OutAnimation);
	}

	public void OnPanelClosedAnimationEvent()
	{
		gameObject.SetActive(false);
	}

	public void OpenPanel()
	{
		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);
	}

	public bool IsOpen()
	{
		// A panel under an inactive parent reports closed even if it is active itself.
		return gameObject.activeInHierarchy;
	}

	#endregion
}
