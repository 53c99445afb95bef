using UnityEngine;

namespace LorvaTor.TutorialModule
{
	/// <summary>
	/// A tile the tutorial lays before play starts: where, how turned, whether a follower stands
	/// on its meeple slot MeeplePositionIndex, and whether the bot laid it.
	/// </summary>
	[System.Serializable]
	public class InitialTileSetup
	{
		public Vector2Int Position;
		public int Rotation;
		public bool HaveMeeple;
		public int MeeplePositionIndex;
		public bool PlayedByBot;
	}
}
