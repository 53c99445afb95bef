/*
 * Serialises the list of save-game file names that makes up the index. The read replaces m_List
 * with the stored list and returns this same object. The version is ignored, and CurVersion
 * reports SAVE_GAME_VERSION.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Allalor.Igloo.SaveGame;
using Allalor.Igloo.SaveGame.Serialization;

public class SaveGameFileData : ISerializable<SaveGameFileData> {
	public List<string> m_List;

	public SaveGameFileData()
	{

	}

	public int CurVersion
	{
		get { return SaveGameDataManager.SAVE_GAME_VERSION; }
	}

	public SaveGameFileData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerListOfValue<List<string>, string>.Read(aBinReader, out m_List);
		return this;
	}

	public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerListOfValue<List<string>, string>.Write(aBinWriter, m_List);
	}
}
