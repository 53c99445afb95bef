/*
 * Stores game preferences and writes them to, and reads them from, save data in a fixed order.
 * These cover rule toggles, selected expansions, player counts, AI levels, camera and online
 * settings. The format has two versions: WriteBinary always emits the newer layout, and ReadBinary
 * uses the version it is given to decide whether the final flag is present.
 */
using System.IO;
using UnityEngine;

using Allalor.Igloo.SaveGame.Serialization;

using System.Collections.Generic;

public class GamePrefsData : ISerializable<GamePrefsData>
{
	public bool                 m_DeadTileActivated;
	public bool                 m_FieldsActivated;
	public bool                 m_RemainingTileListActivated;
	/// <summary>
	/// Serialized as a list through SerializerListOfValue, as m_AILevel is.
	/// </summary>
	public List<int>            m_ExpansionsSelected;
	public int                  m_NbLocalHumanPlayers;
	public int                  m_NbOnlineHumanPlayers;
	public List<int>            m_AILevel;
	public bool                 m_2DCameraActivated;
	public bool                 m_OnlineAutoPlayActivated;
	public int                  m_OnlineGameDuration;
	public int                  m_OnlineKarmaLevel;
	public int                  m_OnlineRankLevel;
	public bool                 m_HasSeenPlayWithFieldPopupOnce;

	#region ISerializable
	/// <summary>
	/// Version 1 is the layout that ends with m_HasSeenPlayWithFieldPopupOnce. Version 0 data ends
	/// after m_OnlineRankLevel.
	/// </summary>
	public int CurVersion { get { return 1; } }

	public GamePrefsData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerValue<bool>.Read(aBinReader, out m_DeadTileActivated);
		SerializerValue<bool>.Read(aBinReader, out m_FieldsActivated);
		SerializerValue<bool>.Read(aBinReader, out m_RemainingTileListActivated);
		SerializerListOfValue<List<int>, int>.Read(aBinReader, out m_ExpansionsSelected);
		SerializerValue<int>.Read(aBinReader, out m_NbLocalHumanPlayers);
		SerializerValue<int>.Read(aBinReader, out m_NbOnlineHumanPlayers);
		SerializerListOfValue<List<int>, int>.Read(aBinReader, out m_AILevel);
		SerializerValue<bool>.Read(aBinReader, out m_2DCameraActivated);
		SerializerValue<bool>.Read(aBinReader, out m_OnlineAutoPlayActivated);
		SerializerValue<int>.Read(aBinReader, out m_OnlineGameDuration);
		SerializerValue<int>.Read(aBinReader, out m_OnlineKarmaLevel);
		SerializerValue<int>.Read(aBinReader, out m_OnlineRankLevel);
		// Only data of version 1 or later carries the popup flag. For version 0 the flag is not
		// read, so the field keeps whatever value this instance already held, which is false on a
		// fresh object.
		if (aVersion > 0)
		{
			SerializerValue<bool>.Read(aBinReader, out m_HasSeenPlayWithFieldPopupOnce);
		}
		
		return this;
	}

	public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerValue<bool>.Write(aBinWriter, m_DeadTileActivated);
		SerializerValue<bool>.Write(aBinWriter, m_FieldsActivated);
		SerializerValue<bool>.Write(aBinWriter, m_RemainingTileListActivated);
		SerializerListOfValue<List<int>, int>.Write(aBinWriter, m_ExpansionsSelected);
		SerializerValue<int>.Write(aBinWriter, m_NbLocalHumanPlayers);
		SerializerValue<int>.Write(aBinWriter, m_NbOnlineHumanPlayers);
		SerializerListOfValue<List<int>, int>.Write(aBinWriter, m_AILevel);
		SerializerValue<bool>.Write(aBinWriter, m_2DCameraActivated);
		SerializerValue<bool>.Write(aBinWriter, m_OnlineAutoPlayActivated);
		SerializerValue<int>.Write(aBinWriter, m_OnlineGameDuration);
		SerializerValue<int>.Write(aBinWriter, m_OnlineKarmaLevel);
		SerializerValue<int>.Write(aBinWriter, m_OnlineRankLevel);
		// Written unconditionally, so anything this method produces must be read back with version
		// 1 or higher.
		SerializerValue<bool>.Write(aBinWriter, m_HasSeenPlayWithFieldPopupOnce);
	}
    #endregion ISerializable
}
