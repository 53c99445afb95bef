/*
 * Lists achievement categories; LAST equals 2, the number of real categories.
 */
namespace Boardgame.Achievement
{
	public enum AchievementCategoryType
	{
		BASE_GAME,
		INNS_CATHEDRALS,
		LAST
	}
}
