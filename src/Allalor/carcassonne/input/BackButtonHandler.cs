/*
 * Registers each instance with the InputManager singleton on Start and unregisters it on destroy;
 * on a back press it clicks the assigned or sibling Button if that button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace allalor.carcassonne.input
{
	public class BackButtonHandler : MonoBehaviour
	{
		public Button m_Button;

		protected virtual void Start()
		{
			MonoSingleton<InputManager>.Instance.AddBackButtonHandler(this);
		}

		protected virtual void OnDestroy()
		{
			if (MonoSingleton<InputManager>.Instance != null)
			{
				MonoSingleton<InputManager>.Instance.RemoveBackButtonHandler(this);
			}
		}

		public virtual bool OnBackButtonPressed()
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("BackButtonHandler::OnBackButtonPressed " + base.name);
			}
			if (m_Button == null)
			{
				m_Button = base.gameObject.GetComponent<Button>();
			}
			if (m_Button == null)
			{
				return false;
			}
			if (m_Button.isActiveAndEnabled && m_Button.onClick != null && m_Button.interactable && m_Button.IsInteractable())
			{
				m_Button.onClick.Invoke();
			}
			// A found button counts as handled even when it is inactive or not interactable, so
			// the press is consumed without a click.
			return true;
		}
	}
}
