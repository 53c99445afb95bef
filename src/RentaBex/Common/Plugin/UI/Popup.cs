/*
 * Shows a dialog with an optional blocker behind it and fills its title and message. The fuller
 * Show overloads chain down to the plain one, and a stored callback can later be fired by a
 * button. Hide turns off both the blocker and the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RentaBex.Common.Plugin.UI
{
	public class Popup : MonoBehaviour
	{
		[Header("User Interface (\"Popup\")")]
		public UI ui;

		private Action _actionOnClick = null;

		[Serializable]
		public class UI
		{
			public Text Title;
			public Text Message;
			public Button[] Buttons;
			public Button CloseButton;
			public Transform Blocker;
		}

		public virtual void Show()
		{
			// Every show drops any earlier callback.
			_actionOnClick = null;

			if (ui.Blocker != null)
				ui.Blocker.gameObject.SetActive(true);

			if (gameObject != null)
				gameObject.SetActive(true);
		}

		public virtual void Show(string title, string message)
		{
			Show();
			ui.Title.text = title;
			ui.Message.text = message;
		}

		public virtual void Show(string title, string message, Action actionOnClick)
		{
			Show(title, message);
			// Set after the chained Show, because that call clears the callback.
			_actionOnClick = actionOnClick;
		}

		public virtual void Hide()
		{
			if (ui.Blocker != null)
				ui.Blocker.gameObject.SetActive(false);

			gameObject.SetActive(false);
		}

		public void ActionOnClick()
		{
			// The callback is kept after it runs, so it can fire again.
			if (_actionOnClick != null)
				_actionOnClick();
		}
	}
}
