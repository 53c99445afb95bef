/*
 * Collects constant string keys for settings and player statistics such as volume, language, games
 * won and totals. Each key's text is exactly its own constant name.
 */
using UnityEngine;

namespace com.garrarel.savegame
{
	public class SaveGameKey
	{
		public const string MUSIC_VOLUME = "MUSIC_VOLUME";
		public const string SFX_VOLUME = "SFX_VOLUME";
		public const string LANGUAGE = "LANGUAGE";
		public const string NOTIF = "NOTIF";
		public const string SPEEDUPANIM = "SPEEDUPANIM";
		public const string GAMEWON = "GAMEWON";
		public const string LIFETIMEPTS = "LIFETIMEPTS";
		public const string TOTALROADS = "TOTALROADS";
		public const string TOTALCASTLE = "TOTALCASTLE";
		public const string TOTALABBEYS = "TOTALABBEYS";
		public const string FAVORITECOLOR = "FAVORITECOLOR";
		public const string OFFLINEPLAYERNAME = "OFFLINEPLAYERNAME";
	}
}
