/*
 * Enumerates unlockable achievements, with NONE at -1 as a no-achievement value.
 */
namespace Boardgame.Achievement
{
	public enum AchievementList
	{
		NONE = -1,
		WELCOME_WAGON,
		THE_VILLAGE_MEEPLE,
		LOYAL_SUBJECT,
		WELL_MET,
		HEAR_YE_HEAR_YE,
		KNIGHT_IN_SHINING_ARMOR,
		NOBLE_OF_THE_COURT,
		TILE_PRODIGY,
		FARMER_FRENZY,
		UNDER_CONSTRUCTION,
		MAKING_CONNECTIONS,
		A_HIGHER_CALLING,
		ROYAL_RUMBLE,
		THE_LONG_AND_WINDING_ROAD,
		METROPOLIS,
		SMELL_THE_ROSES,
		YOU_ARE_A_WHIZ_ARD,
		HOSTILE_TAKEOVER,
		HATCHING_A_PLOT,
		JUST_AROUND_THE_RIVER_BEND,
		PIOUS,
		BED_AND_BREAKFAST,
		CHURCH_AND_STATE,
		SIZE_MATTERS,
		SHIELDS_UP,
		TESTCARC,
		/// <summary>
		/// LAST equals 26, the number of entries from WELCOME_WAGON (0) to TESTCARC (25).
		/// </summary>
		LAST
	}
}
