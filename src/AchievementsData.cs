/*
 * Holds one integer counter per achievement and stores them in save data as a fixed sequence of
 * twenty-five ints. ReadBinary and WriteBinary walk the fields in the same order, so a value's
 * position in the stream is what ties it to its field. GetAchievementGoal,
 * IncrementAchievementGoal and SetAchievementGoal map an AchievementList value to its field
 * through a switch, so callers work with achievements by enum instead of by field name. In all
 * three methods, a value that no case matches falls through to -1 and touches no field.
 */
using System.IO;

using UnityEngine;

using Allalor.Igloo.SaveGame.Serialization;
using Boardgame.Achievement;

/// <summary>
/// Implements the generic serialization contract with itself as the type parameter, so ReadBinary
/// fills this instance and hands it back to the caller.
/// </summary>
public class AchievementsData : ISerializable<AchievementsData>
{
	/// <summary>
	/// Each field is the progress counter for one achievement. Nothing here limits its range, so it
	/// can hold any int, including a negative value stored through SetAchievementGoal.
	/// </summary>
	public int							m_WelcomeWagon;
	public int							m_TheVillageMeeple;
	public int							m_LoyalSubject;
	public int							m_WellMet;
	public int							m_HearYeHearYe;
	public int							m_KnightInShiningArmor;
	public int							m_NobleOfTheCourt;
	public int							m_TileProdigy;
	public int							m_FarmerFrenzy;
	public int							m_UnderConstruction;
	public int							m_MakingConnections;
	public int							m_AHigherCalling;
	public int							m_RoyalRumble;
	public int							m_TheLongandWindingRoad;
	public int							m_Metropolis;
	public int							m_SmellTheRoses;
	public int							m_YouAreAWhizArd;
	public int							m_HostileTakeover;
	public int							m_HatchingAPlot;
	public int							m_JustAroundTheRiverBend;
	public int							m_Pious;
	public int							m_BedAndBreakfast;
	public int							m_ChurchSndState;
	public int							m_SizeMatters;
	public int							m_ShieldsUp;

	#region ISerializable
	/// <summary>
	/// Returns 0, and ReadBinary ignores aVersion, so the layout has a single form. To append a
	/// field, raise this number and guard the new read with an aVersion check, as GamePrefsData
	/// does.
	/// </summary>
	public int CurVersion { get { return 0; } }

	/// <summary>
	/// Reads twenty-five ints in the exact order WriteBinary writes them. The stream carries no
	/// field names, so moving or removing a line here or in WriteBinary shifts every later value
	/// into the wrong field when existing data is loaded.
	/// </summary>
	public AchievementsData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerValue<int> .Read(aBinReader, out m_WelcomeWagon);
		SerializerValue<int> .Read(aBinReader, out m_TheVillageMeeple);
		SerializerValue<int> .Read(aBinReader, out m_LoyalSubject);
		SerializerValue<int> .Read(aBinReader, out m_WellMet);
		SerializerValue<int> .Read(aBinReader, out m_HearYeHearYe);
		SerializerValue<int> .Read(aBinReader, out m_KnightInShiningArmor);
		SerializerValue<int> .Read(aBinReader, out m_NobleOfTheCourt);
		SerializerValue<int> .Read(aBinReader, out m_TileProdigy);
		SerializerValue<int> .Read(aBinReader, out m_FarmerFrenzy);
		SerializerValue<int> .Read(aBinReader, out m_UnderConstruction);
		SerializerValue<int> .Read(aBinReader, out m_MakingConnections);
		SerializerValue<int> .Read(aBinReader, out m_AHigherCalling);
		SerializerValue<int> .Read(aBinReader, out m_RoyalRumble);
		SerializerValue<int> .Read(aBinReader, out m_TheLongandWindingRoad);
		SerializerValue<int> .Read(aBinReader, out m_Metropolis);
		SerializerValue<int> .Read(aBinReader, out m_SmellTheRoses);
		SerializerValue<int> .Read(aBinReader, out m_YouAreAWhizArd);
		SerializerValue<int> .Read(aBinReader, out m_HostileTakeover);
		SerializerValue<int> .Read(aBinReader, out m_HatchingAPlot);
		SerializerValue<int> .Read(aBinReader, out m_JustAroundTheRiverBend);
		SerializerValue<int> .Read(aBinReader, out m_Pious);
		SerializerValue<int> .Read(aBinReader, out m_BedAndBreakfast);
		SerializerValue<int> .Read(aBinReader, out m_ChurchSndState);
		SerializerValue<int> .Read(aBinReader, out m_SizeMatters);
		SerializerValue<int> .Read(aBinReader, out m_ShieldsUp);

		// Returning the same instance lets a caller create and read in one expression.
		return this;
	}

	/// <summary>
	/// Writes the counters in declaration order, which must stay identical to the read order in
	/// ReadBinary.
	/// </summary>
	public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerValue<int>.Write(aBinWriter, m_WelcomeWagon);
		SerializerValue<int>.Write(aBinWriter, m_TheVillageMeeple);
		SerializerValue<int>.Write(aBinWriter, m_LoyalSubject);
		SerializerValue<int>.Write(aBinWriter, m_WellMet);
		SerializerValue<int>.Write(aBinWriter, m_HearYeHearYe);
		SerializerValue<int>.Write(aBinWriter, m_KnightInShiningArmor);
		SerializerValue<int>.Write(aBinWriter, m_NobleOfTheCourt);
		SerializerValue<int>.Write(aBinWriter, m_TileProdigy);
		SerializerValue<int>.Write(aBinWriter, m_FarmerFrenzy);
		SerializerValue<int>.Write(aBinWriter, m_UnderConstruction);
		SerializerValue<int>.Write(aBinWriter, m_MakingConnections);
		SerializerValue<int>.Write(aBinWriter, m_AHigherCalling);
		SerializerValue<int>.Write(aBinWriter, m_RoyalRumble);
		SerializerValue<int>.Write(aBinWriter, m_TheLongandWindingRoad);
		SerializerValue<int>.Write(aBinWriter, m_Metropolis);
		SerializerValue<int>.Write(aBinWriter, m_SmellTheRoses);
		SerializerValue<int>.Write(aBinWriter, m_YouAreAWhizArd);
		SerializerValue<int>.Write(aBinWriter, m_HostileTakeover);
		SerializerValue<int>.Write(aBinWriter, m_HatchingAPlot);
		SerializerValue<int>.Write(aBinWriter, m_JustAroundTheRiverBend);
		SerializerValue<int>.Write(aBinWriter, m_Pious);
		SerializerValue<int>.Write(aBinWriter, m_BedAndBreakfast);
		SerializerValue<int>.Write(aBinWriter, m_ChurchSndState);
		SerializerValue<int>.Write(aBinWriter, m_SizeMatters);
		SerializerValue<int>.Write(aBinWriter, m_ShieldsUp);
	}
    #endregion ISerializable

    #region Method

    /// <summary>
    /// Returns the stored counter for one achievement. Every case returns a field directly, so this
    /// method never changes state.
    /// </summary>
    public int GetAchievementGoal(AchievementList aAchievement)
    {
        switch (aAchievement)
        {
            case AchievementList.A_HIGHER_CALLING:
                return m_AHigherCalling;
            case AchievementList.BED_AND_BREAKFAST:
                return m_BedAndBreakfast;
            case AchievementList.CHURCH_AND_STATE:
                return m_ChurchSndState;
            case AchievementList.FARMER_FRENZY:
                return m_FarmerFrenzy;
            case AchievementList.HATCHING_A_PLOT:
                return m_HatchingAPlot;
            case AchievementList.HEAR_YE_HEAR_YE:
                return m_HearYeHearYe;
            case AchievementList.HOSTILE_TAKEOVER:
                return m_HostileTakeover;
            case AchievementList.JUST_AROUND_THE_RIVER_BEND:
                return m_JustAroundTheRiverBend;
            case AchievementList.KNIGHT_IN_SHINING_ARMOR:
                return m_KnightInShiningArmor;
            case AchievementList.LOYAL_SUBJECT:
                return m_LoyalSubject;
            case AchievementList.MAKING_CONNECTIONS:
                return m_MakingConnections;
            case AchievementList.METROPOLIS:
                return m_Metropolis;
            case AchievementList.NOBLE_OF_THE_COURT:
                return m_NobleOfTheCourt;
            case AchievementList.PIOUS:
                return m_Pious;
            case AchievementList.ROYAL_RUMBLE:
                return m_RoyalRumble;
            case AchievementList.SHIELDS_UP:
                return m_ShieldsUp;
            case AchievementList.SIZE_MATTERS:
                return m_SizeMatters;
            case AchievementList.SMELL_THE_ROSES:
                return m_SmellTheRoses;
            case AchievementList.THE_LONG_AND_WINDING_ROAD:
                return m_TheLongandWindingRoad;
            case AchievementList.THE_VILLAGE_MEEPLE:
                return m_TheVillageMeeple;
            case AchievementList.TILE_PRODIGY:
                return m_TileProdigy;
            case AchievementList.UNDER_CONSTRUCTION:
                return m_UnderConstruction;
            case AchievementList.WELCOME_WAGON:
                return m_WelcomeWagon;
            case AchievementList.WELL_MET:
                return m_WellMet;
            case AchievementList.YOU_ARE_A_WHIZ_ARD:
                return m_YouAreAWhizArd;
        }

        // Reached only for an enum value without a case. This -1 cannot be told apart from a
        // counter that was itself set to -1.
        return -1;



	}

	/// <summary>
	/// Adds one to the achievement's counter and returns the value it had before the increment,
	/// because each case uses postfix ++. For example, a counter at 4 returns 4 and is left at 5. A
	/// caller that needs the new total must add one to the result or call GetAchievementGoal
	/// afterwards.
	/// </summary>
	public int IncrementAchievementGoal(AchievementList aAchievement)
	{
		switch (aAchievement)
		{
			case AchievementList.A_HIGHER_CALLING:
				return m_AHigherCalling++;
			case AchievementList.BED_AND_BREAKFAST:
				return m_BedAndBreakfast++;
			case AchievementList.CHURCH_AND_STATE:
				return m_ChurchSndState++;
			case AchievementList.FARMER_FRENZY:
				return m_FarmerFrenzy++;
			case AchievementList.HATCHING_A_PLOT:
				return m_HatchingAPlot++;
			case AchievementList.HEAR_YE_HEAR_YE:
				return m_HearYeHearYe++;
			case AchievementList.HOSTILE_TAKEOVER:
				return m_HostileTakeover++;
			case AchievementList.JUST_AROUND_THE_RIVER_BEND:
				return m_JustAroundTheRiverBend++;
			case AchievementList.KNIGHT_IN_SHINING_ARMOR:
				return m_KnightInShiningArmor++;
			case AchievementList.LOYAL_SUBJECT:
				return m_LoyalSubject++;
			case AchievementList.MAKING_CONNECTIONS:
				return m_MakingConnections++;
			case AchievementList.METROPOLIS:
				return m_Metropolis++;
			case AchievementList.PIOUS:
				return m_Pious++;
			case AchievementList.ROYAL_RUMBLE:
				return m_RoyalRumble++;
			case AchievementList.SHIELDS_UP:
				return m_ShieldsUp++;
			case AchievementList.SIZE_MATTERS:
				return m_SizeMatters++;
			case AchievementList.SMELL_THE_ROSES:
				return m_SmellTheRoses++;
			case AchievementList.THE_LONG_AND_WINDING_ROAD:
				return m_TheLongandWindingRoad++;
			case AchievementList.TILE_PRODIGY:
				return m_TileProdigy++;
			case AchievementList.THE_VILLAGE_MEEPLE:
				return m_TheVillageMeeple++;
			case AchievementList.UNDER_CONSTRUCTION:
				return m_UnderConstruction++;
			case AchievementList.WELCOME_WAGON:
				return m_WelcomeWagon++;
			case AchievementList.WELL_MET:
				return m_WellMet++;
			case AchievementList.YOU_ARE_A_WHIZ_ARD:
				return m_YouAreAWhizArd++;
			case AchievementList.NOBLE_OF_THE_COURT:
				return m_NobleOfTheCourt++;

		}

		// Unlike the matched cases, this path changes no field.
		return -1;
	}

	/// <summary>
	/// Overwrites the counter for one achievement and returns aValue, because a C# assignment
	/// expression yields the assigned value. For example,
	/// SetAchievementGoal(AchievementList.METROPOLIS, 3) stores 3 in m_Metropolis and returns 3.
	/// </summary>
	public int SetAchievementGoal(AchievementList aAchievement, int aValue)
	{
		switch (aAchievement)
		{
			case AchievementList.A_HIGHER_CALLING:
				return m_AHigherCalling = aValue;
			case AchievementList.BED_AND_BREAKFAST:
				return m_BedAndBreakfast = aValue;
			case AchievementList.CHURCH_AND_STATE:
				return m_ChurchSndState = aValue;
			case AchievementList.FARMER_FRENZY:
				return m_FarmerFrenzy = aValue;
			case AchievementList.HATCHING_A_PLOT:
				return m_HatchingAPlot = aValue;
			case AchievementList.HEAR_YE_HEAR_YE:
				return m_HearYeHearYe = aValue;
			case AchievementList.HOSTILE_TAKEOVER:
				return m_HostileTakeover = aValue;
			case AchievementList.JUST_AROUND_THE_RIVER_BEND:
				return m_JustAroundTheRiverBend = aValue;
			case AchievementList.KNIGHT_IN_SHINING_ARMOR:
				return m_KnightInShiningArmor = aValue;
			case AchievementList.LOYAL_SUBJECT:
				return m_LoyalSubject = aValue;
			case AchievementList.MAKING_CONNECTIONS:
				return m_MakingConnections = aValue;
			case AchievementList.METROPOLIS:
				return m_Metropolis = aValue;
			case AchievementList.PIOUS:
				return m_Pious = aValue;
			case AchievementList.ROYAL_RUMBLE:
				return m_RoyalRumble = aValue;
			case AchievementList.SHIELDS_UP:
				return m_ShieldsUp = aValue;
			case AchievementList.SIZE_MATTERS:
				return m_SizeMatters = aValue;
			case AchievementList.SMELL_THE_ROSES:
				return m_SmellTheRoses = aValue;
			case AchievementList.THE_LONG_AND_WINDING_ROAD:
				return m_TheLongandWindingRoad = aValue;
			case AchievementList.THE_VILLAGE_MEEPLE:
				return m_TheVillageMeeple = aValue;
			case AchievementList.TILE_PRODIGY:
				return m_TileProdigy = aValue;
			case AchievementList.UNDER_CONSTRUCTION:
				return m_UnderConstruction = aValue;
			case AchievementList.WELCOME_WAGON:
				return m_WelcomeWagon = aValue;
			case AchievementList.WELL_MET:
				return m_WellMet = aValue;
			case AchievementList.YOU_ARE_A_WHIZ_ARD:
				return m_YouAreAWhizArd = aValue;
			case AchievementList.NOBLE_OF_THE_COURT:
				return m_NobleOfTheCourt = aValue;
		}

		// An unmatched enum value leaves every field as it was. So when aValue is not -1, a result
		// of -1 means nothing was stored.
		return -1;
	}

	#endregion Method

}
