using System.IO;

using UnityEngine;

using Allalor.Igloo.SaveGame.Serialization;

public class AchievementsData : ISerializable<AchievementsData>
{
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
	public int CurVersion { get { return 0; } }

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

		return this;
	}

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

    public int GetAchievementGoal(AchievementList aAchievement)
    {
        switch (aAchievement)
        {
            case AchievementList.AHigherCalling:
                return m_AHigherCalling;
            case AchievementList.BedAndBreakfast:
                return m_BedAndBreakfast;
            case AchievementList.ChurchSndState:
                return m_ChurchSndState;
            case AchievementList.FarmerFrenzy:
                return m_FarmerFrenzy;
            case AchievementList.HatchingAPlot:
                return m_HatchingAPlot;
            case AchievementList.HearYeHearYe:
                return m_HearYeHearYe;
            case AchievementList.HostileTakeover:
                return m_HostileTakeover;
            case AchievementList.JustAroundTheRiverBend:
                return m_JustAroundTheRiverBend;
            case AchievementList.KnightInShiningArmor:
                return m_KnightInShiningArmor;
            case AchievementList.LoyalSubject:
                return m_LoyalSubject;
            case AchievementList.MakingConnections:
                return m_MakingConnections;
            case AchievementList.Metropolis:
                return m_Metropolis;
            case AchievementList.NobleOfTheCourt:
                return m_NobleOfTheCourt;
            case AchievementList.Pious:
                return m_Pious;
            case AchievementList.RoyalRumble:
                return m_RoyalRumble;
            case AchievementList.ShieldsUp:
                return m_ShieldsUp;
            case AchievementList.SizeMatters:
                return m_SizeMatters;
            case AchievementList.SmellTheRoses:
                return m_SmellTheRoses;
            case AchievementList.TheLongandWindingRoad:
                return m_TheLongandWindingRoad;
            case AchievementList.TheVillageMeeple:
                return m_TheVillageMeeple;
            case AchievementList.TileProdigy:
                return m_TileProdigy;
            case AchievementList.UnderConstruction:
                return m_UnderConstruction;
            case AchievementList.WelcomeWagon:
                return m_WelcomeWagon;
            case AchievementList.WellMet:
                return m_WellMet;
            case AchievementList.YouAreAWhizArd:
                return m_YouAreAWhizArd;
        }

        return -1;



	}

	public int IncrementAchievementGoal(AchievementList aAchievement)
	{
		switch (aAchievement)
		{
			case AchievementList.AHigherCalling:
				return m_AHigherCalling++;
			case AchievementList.BedAndBreakfast:
				return m_BedAndBreakfast++;
			case AchievementList.ChurchSndState:
				return m_ChurchSndState++;
			case AchievementList.FarmerFrenzy:
				return m_FarmerFrenzy++;
			case AchievementList.HatchingAPlot:
				return m_HatchingAPlot++;
			case AchievementList.HearYeHearYe:
				return m_HearYeHearYe++;
			case AchievementList.HostileTakeover:
				return m_HostileTakeover++;
			case AchievementList.JustAroundTheRiverBend:
				return m_JustAroundTheRiverBend++;
			case AchievementList.KnightInShiningArmor:
				return m_KnightInShiningArmor++;
			case AchievementList.LoyalSubject:
				return m_LoyalSubject++;
			case AchievementList.MakingConnections:
				return m_MakingConnections++;
			case AchievementList.Metropolis:
				return m_Metropolis++;
			case AchievementList.Pious:
				return m_Pious++;
			case AchievementList.RoyalRumble:
				return m_RoyalRumble++;
			case AchievementList.ShieldsUp:
				return m_ShieldsUp++;
			case AchievementList.SizeMatters:
				return m_SizeMatters++;
			case AchievementList.SmellTheRoses:
				return m_SmellTheRoses++;
			case AchievementList.TheLongandWindingRoad:
				return m_TheLongandWindingRoad++;
			case AchievementList.TileProdigy:
				return m_TileProdigy++;
			case AchievementList.TheVillageMeeple:
				return m_TheVillageMeeple++;
			case AchievementList.UnderConstruction:
				return m_UnderConstruction++;
			case AchievementList.WelcomeWagon:
				return m_WelcomeWagon++;
			case AchievementList.WellMet:
				return m_WellMet++;
			case AchievementList.YouAreAWhizArd:
				return m_YouAreAWhizArd++;
			case AchievementList.NobleOfTheCourt:
				return m_NobleOfTheCourt++;

		}

		return -1;
	}

	public int SetAchievementGoal(AchievementList aAchievement, int aValue)
	{
		switch (aAchievement)
		{
			case AchievementList.AHigherCalling:
				return m_AHigherCalling = aValue;
			case AchievementList.BedAndBreakfast:
				return m_BedAndBreakfast = aValue;
			case AchievementList.ChurchSndState:
				return m_ChurchSndState = aValue;
			case AchievementList.FarmerFrenzy:
				return m_FarmerFrenzy = aValue;
			case AchievementList.HatchingAPlot:
				return m_HatchingAPlot = aValue;
			case AchievementList.HearYeHearYe:
				return m_HearYeHearYe = aValue;
			case AchievementList.HostileTakeover:
				return m_HostileTakeover = aValue;
			case AchievementList.JustAroundTheRiverBend:
				return m_JustAroundTheRiverBend = aValue;
			case AchievementList.KnightInShiningArmor:
				return m_KnightInShiningArmor = aValue;
			case AchievementList.LoyalSubject:
				return m_LoyalSubject = aValue;
			case AchievementList.MakingConnections:
				return m_MakingConnections = aValue;
			case AchievementList.Metropolis:
				return m_Metropolis = aValue;
			case AchievementList.Pious:
				return m_Pious = aValue;
			case AchievementList.RoyalRumble:
				return m_RoyalRumble = aValue;
			case AchievementList.ShieldsUp:
				return m_ShieldsUp = aValue;
			case AchievementList.SizeMatters:
				return m_SizeMatters = aValue;
			case AchievementList.SmellTheRoses:
				return m_SmellTheRoses = aValue;
			case AchievementList.TheLongandWindingRoad:
				return m_TheLongandWindingRoad = aValue;
			case AchievementList.TheVillageMeeple:
				return m_TheVillageMeeple = aValue;
			case AchievementList.TileProdigy:
				return m_TileProdigy = aValue;
			case AchievementList.UnderConstruction:
				return m_UnderConstruction = aValue;
			case AchievementList.WelcomeWagon:
				return m_WelcomeWagon = aValue;
			case AchievementList.WellMet:
				return m_WellMet = aValue;
			case AchievementList.YouAreAWhizArd:
				return m_YouAreAWhizArd = aValue;
			case AchievementList.NobleOfTheCourt:
				return m_NobleOfTheCourt = aValue;
		}

		return -1;
	}

	#endregion Method

}
