/*
 * Lets a back-button press fire a configurable UnityEvent; registration with the input manager
 * happens in the base Start.
 */
using UnityEngine.Events;

namespace allalor.carcassonne.input
{
	public class BackButtonAction : BackButtonHandler
	{
		public UnityEvent m_Action;

		protected override void Start()
		{
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.Log("BackButtonAction::Start " + base.name);
			}
			base.Start();
			// Creating an empty event here means OnBackButtonPressed reports the press as handled
			// even when no listener is wired.
			if (m_Action == null)
			{
				m_Action = new UnityEvent();
			}
		}

		public override bool OnBackButtonPressed()
		{
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.Log("BackButtonAction::OnBackButtonPressed " + base.name);
			}
			if (m_Action != null)
			{
				m_Action.Invoke();
				return true;
			}
			return base.OnBackButtonPressed();
		}
	}
}
