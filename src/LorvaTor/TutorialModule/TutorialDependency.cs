/*
 * Conditions for tutorial steps. Each dependency subscribes to a game or tutorial event in
 * Initialize, sets the inherited mIsSatisfied flag when that event fires, reports the flag through
 * Verify, and unsubscribes in Cease. Cease removes the handler from whatever instance is current
 * at that moment, so the step, popup or game flow must not change between the two calls. Timed
 * conditions run coroutines on LHTutorialManager.Instance.
 */
using System;
using System.Collections;
using UnityEngine;


namespace LorvaTor.TutorialModule
{
	[System.Serializable]
	public class AITurnDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			// Binds to the step that is current now; Cease unsubscribes from the step that is
			// current then.
			LHTutorialManager.Instance.CurrentTutorial.CurrentStep.AiTurnComplete += EndAITurn;
		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			LHTutorialManager.Instance.CurrentTutorial.CurrentStep.AiTurnComplete -= EndAITurn;
		}
		
		private void EndAITurn()
		{
			mIsSatisfied = true;
		}
	}

	[System.Serializable]
	public class ClickTextPopupDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			LHTutorialManager.Instance.m_Popup.OnTooltipClicked += OnButtonTriggered;
		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			LHTutorialManager.Instance.m_Popup.OnTooltipClicked -= OnButtonTriggered;
		}
		
		private void OnButtonTriggered()
		{
			mIsSatisfied = true;
		}
	}

	[System.Serializable]
	public class CompleteTurnDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmEndTurn += OnCompleteTurn;

		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmEndTurn -=  OnCompleteTurn;
		}


		private void OnCompleteTurn()
		{
			// The turn counts as complete two seconds after the end-turn confirmation.
			LHTutorialManager.Instance.StartCoroutine(DelayedCompleteTurn());
		}

		IEnumerator DelayedCompleteTurn()
		{
			yield return new WaitForSeconds(2f);
			mIsSatisfied = true;
		}
	}

	[System.Serializable]
	public class SelectSpecificMeepleDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			GameManager.Instance.Game.HUD.OnMeepleSelected += OnMeepleSelected;
		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			GameManager.Instance.Game.HUD.OnMeepleSelected -= OnMeepleSelected;
		}

		private void OnMeepleSelected()
		{
			// A wrong type clears the flag, undoing an earlier correct pick. The right type also
			// disables the selection tray, so the choice cannot be changed.
			if (LHTutorialManager.Instance.CurrentTutorial.CurrentStep.MeepleType == GameManager.Instance.Game.HUD.SelectedType)
			{
				mIsSatisfied = true;
				LHTutorialManager.Instance.CurrentTutorial.CurrentStep.DisableMeepleSelectionTray();
			}
			else
				mIsSatisfied = false;
		}
	}

	[System.Serializable]
	public class WaitForMeeplePlacementConfirmationDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmMeeplePlacement += OnMeeplePlaced;
		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmMeeplePlacement -= OnMeeplePlaced;
		}

		private void OnMeeplePlaced()
		{
			mIsSatisfied = true;
		}
	}

	[System.Serializable]
	public class WaitForMeeplePlacementDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			GameManager.Instance.Game.GameFlow.OnMeeplePlacement += OnMeeplePlaced;

		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			GameManager.Instance.Game.GameFlow.OnMeeplePlacement -= OnMeeplePlaced;
		}

		private void OnMeeplePlaced()
		{
			// Each placement event flips the flag and the confirm button: the first event sets
			// them on, the next sets them off, and so on.
			if (mIsSatisfied)
			{
				mIsSatisfied = false;
				LHTutorialManager.Instance.CurrentTutorial.CurrentStep.EnableConfirmButton(false);
			}
			else
			{
				mIsSatisfied = true;
				LHTutorialManager.Instance.CurrentTutorial.CurrentStep.EnableConfirmButton(true);
			}
		}
	}

	[System.Serializable]
	public class WaitForSecondDependency : TutorialDependency
	{
		public float SecondToWait;

		protected override void Initialize()
		{
			// Reset here so that a reused instance waits again.
			mIsSatisfied = false;
			LHTutorialManager.Instance.StartCoroutine(WaitForSecond());
		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		/// <summary>
		/// Does not stop the coroutine; the flag can still be set afterwards.
		/// </summary>
		public override void Cease()
		{

		}

		public IEnumerator WaitForSecond()
		{
			// WaitForSeconds uses scaled time.
			yield return new WaitForSeconds(SecondToWait);
			mIsSatisfied = true;
		}
	}

	[System.Serializable]
	public class WaitForTilePlacementDependency : TutorialDependency
	{
		protected override void Initialize()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmTilePlacement += OnTilePlaced;

		}

		public override bool Verify()
		{
			return mIsSatisfied;
		}
		
		public override void Cease()
		{
			GameManager.Instance.Game.GameFlow.OnConfirmTilePlacement -= OnTilePlaced;
		}

		private void OnTilePlaced()
		{
			mIsSatisfied = true;
		}
	}
}
