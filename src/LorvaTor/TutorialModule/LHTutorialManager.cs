using UnityEngine;

namespace LorvaTor.TutorialModule
{
	/// <summary>
	/// Runs the scripted tutorial of the tutorial scene: it exists only there (Instance is null
	/// elsewhere), starts the tutorial once the board is set up, moves through its steps, and
	/// tells the current step when an AI turn has ended.
	/// </summary>
	public class LHTutorialManager : MonoBehaviour
	{
		public static LHTutorialManager Instance { get; private set; }

		public TileMap TutorialTileMap;
		public TutorialPopup m_Popup;
		public Tutorial CurrentTutorial;
		// Shown once the last step is done: the way back to the menu.
		public GameObject m_EndPanel;

		private bool m_IsStarted;
		private bool m_WasAITurn;

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void StartTutorial()
		{
			m_IsStarted = true;
			CurrentTutorial.Start();
		}

		public bool IsTutorialActive()
		{
			return m_IsStarted && !CurrentTutorial.IsDone;
		}

		public bool IsTutorialDone()
		{
			return m_IsStarted && CurrentTutorial.IsDone;
		}

		public bool CanOpenPauseMenu()
		{
			return m_Popup == null || m_Popup.CanOpenPauseMenu();
		}

		private void Update()
		{
			if (!IsTutorialActive())
			{
				return;
			}
			NordadexPlayer player = GameManager.Instance.GameInfo.CurrentPlayer;
			bool isAITurn = player != null && player.Agent is AIAgent;
			if (m_WasAITurn && !isAITurn)
			{
				CurrentTutorial.CurrentStep.RaiseAiTurnComplete();
			}
			m_WasAITurn = isAITurn;
			CurrentTutorial.UpdateSteps();
			if (CurrentTutorial.IsDone && m_EndPanel != null)
			{
				m_EndPanel.SetActive(true);
			}
		}
	}
}
