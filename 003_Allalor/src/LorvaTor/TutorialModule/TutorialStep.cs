using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor.TutorialModule
{
	/// <summary>
	/// One step of a tutorial: the text the popup shows, what the player may do (free play,
	/// scoring blocked, the meeple to choose) and the conditions that end the step.
	/// </summary>
	[Serializable]
	public class TutorialStep
	{
		public string m_TextKey;
		public bool BlockScoring;
		public bool IsFreePlay;
		public EMeepleType MeepleType = EMeepleType.Follower;
		public List<TutorialDependency> Dependencies = new List<TutorialDependency>();

		public event Action AiTurnComplete;

		public void Begin()
		{
			if (!string.IsNullOrEmpty(m_TextKey) && LHTutorialManager.Instance.m_Popup != null)
			{
				LHTutorialManager.Instance.m_Popup.ShowText(m_TextKey, false);
			}
			foreach (TutorialDependency dependency in Dependencies)
			{
				dependency.Begin();
			}
		}

		/// <summary>
		/// True once every condition of the step is met.
		/// </summary>
		public bool IsComplete()
		{
			foreach (TutorialDependency dependency in Dependencies)
			{
				if (!dependency.Verify())
				{
					return false;
				}
			}
			return true;
		}

		public void End()
		{
			foreach (TutorialDependency dependency in Dependencies)
			{
				dependency.Cease();
			}
		}

		public void RaiseAiTurnComplete()
		{
			if (AiTurnComplete != null)
			{
				AiTurnComplete();
			}
		}

		/// <summary>
		/// Shows the meeple slots where the current player may still place a meeple.
		/// </summary>
		public void ShowPossibleMeepleSlots()
		{
			CarcPlayer player = GameManager.Instance.GameInfo.CurrentPlayer as CarcPlayer;
			if (player != null)
			{
				GameManager.Instance.Game.Board.SetActiveMeepleSlotObj(true, player);
			}
		}

		public void HideAllAvailableTileConnection()
		{
			List<TileConnection> connections = GameManager.Instance.Game.Board.GetNextTileAvailableConnections();
			for (int i = 0; i < connections.Count; ++i)
			{
				GameObject availableTile = GameManager.Instance.Game.Board.GetSelectionObj(connections[i].m_Pos);
				if (availableTile != null)
				{
					availableTile.SetActive(false);
				}
			}
		}

		public void DisableMeepleSelectionTray()
		{
			GameManager.Instance.Game.HUD.DisableMeepleSispensorMeeples(true);
		}

		public void EnableConfirmButton(bool aEnable)
		{
			GameManager.Instance.Game.HUD.InteractableConfirmButton(aEnable);
		}
	}
}
