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
		[SerializeReference]
		public List<TutorialDependency> Dependencies = new List<TutorialDependency>();

		private readonly List<GameObject> m_HiddenPlaces = new List<GameObject>();

		public event Action AiTurnComplete;

		/// <summary>
		/// Shows the step's text (with the popup's button when a click ends the step) and starts its conditions.
		/// </summary>
		public void Begin()
		{
			if (!string.IsNullOrEmpty(m_TextKey) && LHTutorialManager.Instance.m_Popup != null)
			{
				LHTutorialManager.Instance.m_Popup.ShowText(m_TextKey, Dependencies.Exists(d => d is ClickTextPopupDependency));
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
			foreach (GameObject place in m_HiddenPlaces)
			{
				if (place != null)
				{
					place.SetActive(true);
				}
			}
			m_HiddenPlaces.Clear();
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

		/// <summary>
		/// Hides the places for the drawn tile while this step runs.
		/// </summary>
		public void HideAllAvailableTileConnection()
		{
			List<TileConnection> connections = GameManager.Instance.Game.Board.GetNextTileAvailableConnections();
			for (int i = 0; i < connections.Count; ++i)
			{
				GameObject availableTile = GameManager.Instance.Game.Board.GetSelectionObj(connections[i].m_Pos);
				if (availableTile != null)
				{
					availableTile.SetActive(false);
					m_HiddenPlaces.Add(availableTile);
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
