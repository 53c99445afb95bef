using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor.TutorialModule
{
	/// <summary>
	/// A scripted tutorial: the game state it starts from (the event log text), the tiles laid
	/// before play, and its steps, run one after the other.
	/// </summary>
	[Serializable]
	public class Tutorial
	{
		[TextArea]
		public string m_InitialState;
		public List<InitialTileSetup> InitialTilesSetupList = new List<InitialTileSetup>();
		public List<TutorialStep> Steps = new List<TutorialStep>();

		public bool IsPaused;

		public int CurrentStepIndex { get; private set; }

		/// <summary>
		/// The running step; after the last step, the last one.
		/// </summary>
		public TutorialStep CurrentStep
		{
			get { return Steps[Mathf.Min(CurrentStepIndex, Steps.Count - 1)]; }
		}

		public bool IsDone
		{
			get { return CurrentStepIndex >= Steps.Count; }
		}

		public string GetInitialState()
		{
			return m_InitialState;
		}

		public void Start()
		{
			CurrentStepIndex = 0;
			if (!IsDone)
			{
				CurrentStep.Begin();
			}
		}

		/// <summary>
		/// Moves to the next step once the running one is complete.
		/// </summary>
		public void UpdateSteps()
		{
			if (IsPaused || IsDone || !CurrentStep.IsComplete())
			{
				return;
			}
			CurrentStep.End();
			CurrentStepIndex++;
			if (!IsDone)
			{
				CurrentStep.Begin();
			}
		}
	}
}
