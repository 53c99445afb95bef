/*
 * Cheat commands that edit achievement progress. One wipes all achievement data, saving both
 * locally and to the cloud, and removes each achievement from AchievementManager. The other sets
 * progress for selected achievements through SetAward and then refreshes the manager. Every field
 * defaults to -1, and SetAward ignores negative values, so only the edited fields change.
 */
using UnityEngine;
using Allalor.Igloo.CheatManager;
using Boardgame.Achievement;

public class Cheats_Achievements
{
	[Cheat("Achievements", "Reset All Achievements", false, new object[] { false })]
	public static void RestAllAchievementsData(bool ConfirmationSecurity)
	{
		// The flag defaults to false, so running the cheat without ticking it does nothing.
		if (!ConfirmationSecurity)
			return;
		
		// The reset data is saved locally and to the cloud before the manager entries are removed.
		MonoSingleton<IglooSaveGameManager>.Instance.ResetAchievementData();
		MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievement();
		MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievementCloudData();

		// Casts each integer from 0 to 25 to AchievementList and removes it.
		for (int i = 0; i < 26; i++)
		{
			MonoSingleton<AchievementManager>.Instance.RemoveAchievement((AchievementList)i);
		}
		// After the individual edits, one refresh updates the manager.
		MonoSingleton<AchievementManager>.Instance.UpdateAchievement();
	}

	[Cheat("Achievements", "Set Specific Achievement", false, new object[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 })]
	public static void SetAchievementsData(	int A_HIGHER_CALLING, int BED_AND_BREAKFAST, int CHURCH_AND_STATE, int FARMER_FRENZY, int HATCHING_A_PLOT, int HEAR_YE_HEAR_YE, int HOSTILE_TAKEOVER, int JUST_AROUND_THE_RIVER_BEND, int KNIGHT_IN_SHINING_ARMOR, int LOYAL_SUBJECT,
											int MAKING_CONNECTIONS, int METROPOLIS, int NOBLE_OF_THE_COURT, int PIOUS, int ROYAL_RUMBLE, int SHIELDS_UP, int SIZE_MATTERS, int SMELL_THE_ROSES, int THE_LONG_AND_WINDING_ROAD, int THE_VILLAGE_MEEPLE, int TILE_PRODIGY, int UNDER_CONSTRUCTION, int WELCOME_WAGON,
											int WELL_MET, int YOU_ARE_A_WHIZ_ARD)
	{
		SetAward(AchievementList.A_HIGHER_CALLING,				A_HIGHER_CALLING			);
		SetAward(AchievementList.BED_AND_BREAKFAST,				BED_AND_BREAKFAST			);
		SetAward(AchievementList.CHURCH_AND_STATE,				CHURCH_AND_STATE			);
		SetAward(AchievementList.FARMER_FRENZY,					FARMER_FRENZY				);
		SetAward(AchievementList.HATCHING_A_PLOT,				HATCHING_A_PLOT				);
		SetAward(AchievementList.HEAR_YE_HEAR_YE,				HEAR_YE_HEAR_YE				);
		SetAward(AchievementList.HOSTILE_TAKEOVER,				HOSTILE_TAKEOVER			);
		SetAward(AchievementList.JUST_AROUND_THE_RIVER_BEND,	JUST_AROUND_THE_RIVER_BEND	);
		SetAward(AchievementList.KNIGHT_IN_SHINING_ARMOR,		KNIGHT_IN_SHINING_ARMOR		);
		SetAward(AchievementList.LOYAL_SUBJECT,					LOYAL_SUBJECT				);

		SetAward(AchievementList.MAKING_CONNECTIONS,			MAKING_CONNECTIONS			);
		SetAward(AchievementList.METROPOLIS,					METROPOLIS					);
		SetAward(AchievementList.NOBLE_OF_THE_COURT,			NOBLE_OF_THE_COURT			);
		SetAward(AchievementList.PIOUS,							PIOUS						);
		SetAward(AchievementList.ROYAL_RUMBLE,					ROYAL_RUMBLE				);
		SetAward(AchievementList.SHIELDS_UP,					SHIELDS_UP					);
		SetAward(AchievementList.SIZE_MATTERS,					SIZE_MATTERS				);
		SetAward(AchievementList.SMELL_THE_ROSES,				SMELL_THE_ROSES				);
		SetAward(AchievementList.THE_LONG_AND_WINDING_ROAD,		THE_LONG_AND_WINDING_ROAD	);
		SetAward(AchievementList.THE_VILLAGE_MEEPLE,			THE_VILLAGE_MEEPLE			);

		SetAward(AchievementList.TILE_PRODIGY,					TILE_PRODIGY				);
		SetAward(AchievementList.UNDER_CONSTRUCTION,			UNDER_CONSTRUCTION			);
		SetAward(AchievementList.WELCOME_WAGON,					WELCOME_WAGON				);
		SetAward(AchievementList.WELL_MET,						WELL_MET					);
		SetAward(AchievementList.YOU_ARE_A_WHIZ_ARD,			YOU_ARE_A_WHIZ_ARD			);

		MonoSingleton<AchievementManager>.Instance.UpdateAchievement();
	}

	static void SetAward(AchievementList aAward, int aValue)
	{
		if (aValue < 0)
			return;

		AchievementData lData = MonoSingleton<AchievementManager>.Instance.GetData(aAward);

		// Progress is clamped to the goal: with a goal of 10, a value of 15 is stored as 10.
		if (aValue > lData.m_Goal)
			aValue = lData.m_Goal;

		MonoSingleton<IglooSaveGameManager>.Instance.SetAchievementData(aAward, aValue);
		// Cloud data is saved once per call, so every non-negative field triggers its own cloud
		// save.
		MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievementCloudData();
	}
}
