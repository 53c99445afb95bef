/*
 * Keeps an index file that lists save-game file names, plus one StorageFile per save held in
 * m_SaveGameList under its file name. Init must run first: it creates the dictionary and loads the
 * index. Loading the index calls AddSaveGameData for each listed name, and that loads each save in
 * turn. Each per-save StorageFile is given this class's callbacks, and these look up their entry
 * by storageFile.FileName, so an entry must be in the dictionary before its file is loaded or
 * saved. Create and delete update both the per-save file and the index.
 */
using Allalor.Igloo;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using Allalor.Igloo.SaveGame;

public class SaveGameDataManager
{
	/// <summary>
	/// m_Data is a reference type (it is compared with null), so changes made through a copied
	/// struct still reach the stored object.
	/// </summary>
	public struct SaveGameStruct
	{
		public StorageFile m_StorageFile;
		public SaveGameData m_Data;
	}

	public const int SAVE_GAME_VERSION = 0;
	public const int SAVE_GAME_DATA_VERSION = 0;


	private const string SAVE_GAME_PATH = "SaveGame";
	private const string SAVE_GAME_FileName = "SaveGame_";
	private const string SAVE_GAME_FILE_FILENAME = "carcassonneSaveGameFile.data";

	private string m_SubPath = null;
	private StorageFile m_SaveGameFileStorageFile = null;
	private SaveGameFileData m_SaveGameFileData = null;
	private Dictionary<string, SaveGameStruct> m_SaveGameList = null;

	/// <summary>
	/// Name of the active save. CreateSaveGame sets it, and so does the property setter.
	/// </summary>
	private string m_CurrentSaveGame = null;

	public SaveGameDataManager()
	{

	}

	// Needed to Know where the savegames are located
	public void Init(string aSubPath){

		m_SaveGameList = new Dictionary<string, SaveGameStruct>();
		m_SubPath = aSubPath;

		m_SaveGameFileData = new SaveGameFileData();
		m_SaveGameFileStorageFile = new StorageFile(m_SubPath, SAVE_GAME_FILE_FILENAME, SAVE_GAME_VERSION,
			                            SaveGameFileDataLoading,
			                            SaveGameFileDataSaving,
			                            SaveGameFileDataReseting);
		m_SaveGameFileStorageFile.Encrypted = false;
		m_SaveGameFileStorageFile.Passkey = "SAVE_PASSKEY_PLACEHOLDER";

		// A missing index is reset rather than loaded, and reset writes an empty list.
		LoadStorageFile(m_SaveGameFileStorageFile);
	}

	private void LoadStorageFile(StorageFile aStrorageFile){
		if (aStrorageFile.Exists()) {
			aStrorageFile.Load ();
		} else {
			aStrorageFile.Reset ();
		}
	}

	#region SaveGameFile
	private void SaveGameFileDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
	{
		// The list read here replaces the one in memory. Each name is then registered and its file
		// loaded, and AddSaveGameData throws if a name appears twice.
		m_SaveGameFileData = m_SaveGameFileData.ReadBinary(binReader, version);

		for (int i = 0; i < m_SaveGameFileData.m_List.Count; ++i) {
			AddSaveGameData (m_SaveGameFileData.m_List [i]);
		}
	}

	private void SaveGameFileDataSaving(StorageFile storageFile, BinaryWriter binWriter)
	{
		m_SaveGameFileData.WriteBinary(binWriter);
	}

	private void SaveGameFileDataReseting(StorageFile storageFile, BinaryWriter binWriter)
	{
		// The list is created or cleared so that reset always writes an empty list.
		if (m_SaveGameFileData.m_List == null) {
			m_SaveGameFileData.m_List = new List<string>();
		} else {
			m_SaveGameFileData.m_List.Clear ();
		}
		m_SaveGameFileData.WriteBinary(binWriter);
	}

	public SaveGameFileData DataSaveGameFile { get { return m_SaveGameFileData; } }

	private void AddSaveGameFile(string aFileName){
		m_SaveGameFileData.m_List.Add (aFileName);
		// The index is saved right after every change so the list on disk matches the one in
		// memory.
		m_SaveGameFileStorageFile.Save ();
	}

	private void RemoveSaveGameFile(string aFileName){
		m_SaveGameFileData.m_List.Remove (aFileName);
		m_SaveGameFileStorageFile.Save ();
	}
	#endregion SaveGameFile

	#region SaveGame

	private void SaveGameDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
	{
		// The lookup throws if the entry for this file was not added before Load.
		SaveGameStruct temp = m_SaveGameList [storageFile.FileName];
		temp.m_Data = temp.m_Data.ReadBinary(binReader, version);
	}

	private void SaveGameDataSaving(StorageFile storageFile, BinaryWriter binWriter)
	{
		m_SaveGameList [storageFile.FileName].m_Data.WriteBinary(binWriter);
	}

	private void SaveGameDataReseting(StorageFile storageFile, BinaryWriter binWriter)
	{
		// The name, game data and timestamp are cleared on the shared data object and then written
		// out.
		SaveGameStruct temp = m_SaveGameList [storageFile.FileName];
		temp.m_Data.m_GameData = string.Empty;
		temp.m_Data.m_GameName = string.Empty;
		temp.m_Data.m_TickOfDateTime = 0;
		temp.m_Data.WriteBinary(binWriter);
	}

	public SaveGameFileData DataSaveGame { get { return m_SaveGameFileData; } }

	private StorageFile MakeSaveGameStrorageFile(string aFileName){

		// Each save lives in the SaveGame subfolder under the sub-path given to Init.
		return new StorageFile (Path.Combine (m_SubPath, SAVE_GAME_PATH
			), aFileName, 
			SAVE_GAME_VERSION,
			SaveGameDataLoading,
			SaveGameDataSaving,
			SaveGameDataReseting) {Encrypted = false, Passkey = "SAVE_PASSKEY_PLACEHOLDER"};
	}

	/// <summary>
	/// Returns the first free name in SaveGame_NNN.data form. With the list {SaveGame_000.data,
	/// SaveGame_002.data}, index 001 is free and is returned. If indices 0 to n-1 are all taken and
	/// the n names are distinct, those are all the entries, so index n is free.
	/// </summary>
	private string MakeFileName(){
		string lFileName = string.Empty;
		int i = 0;

		for (i = 0; i < m_SaveGameFileData.m_List.Count; i++) {
			lFileName = SAVE_GAME_FileName + i.ToString ("D3") + ".data";
			if (!m_SaveGameFileData.m_List.Contains (lFileName)) {
				return lFileName;
			}
		}
       
		lFileName = SAVE_GAME_FileName + i.ToString ("D3") + ".data";
		return lFileName;
	}

	public void CreateSaveGame(int aPlayerCount, string aGameName){
		string lFileName = MakeFileName ();
		StorageFile lStorageFile = MakeSaveGameStrorageFile (lFileName);

		SaveGameData lSaveGameData = new SaveGameData();
		lSaveGameData.m_PlayerCount = aPlayerCount;
		lSaveGameData.m_GameData = string.Empty;
		// Stored as local-time ticks.
		lSaveGameData.m_TickOfDateTime = DateTime.Now.Ticks;
		lSaveGameData.m_GameName = aGameName;

		SaveGameStruct lData = new SaveGameStruct ();
		lData.m_StorageFile = lStorageFile;
		lData.m_Data = lSaveGameData;

		// Added before Save because the saving callback looks this entry up, and Dictionary.Add
		// throws on a duplicate name.
		m_SaveGameList.Add (lFileName, lData);

		lStorageFile.Save ();
		// The save file is written first, then its name is added to the index.
		AddSaveGameFile (lFileName);

		m_CurrentSaveGame = lFileName;
	}

	public SaveGameStruct FindSaveGameInfo(string aFileName){
		// When the name is empty or unknown, the default struct with both fields null is returned,
		// and callers test for that.
		SaveGameStruct lSaveGameStruct = new SaveGameStruct();
		if (string.IsNullOrEmpty (aFileName)) {
			Debug.LogError ("SAVEGAME ->FileName is Null or Empty!!!!!");
			return lSaveGameStruct;
		}
		if (!m_SaveGameList.ContainsKey (aFileName))
		{
			Debug.LogError ("SAVEGAME -> No File is created!!!!!");
			return lSaveGameStruct;
		}

		lSaveGameStruct = m_SaveGameList [aFileName];
		return lSaveGameStruct;
	}

	public void SaveGame(string aFileName, string aData)
	{
		SaveGameStruct lStruct = FindSaveGameInfo (aFileName);

		if (lStruct.m_StorageFile == null && lStruct.m_Data == null)
		{
			return;
		}
		StorageFile lStorageFile = lStruct.m_StorageFile;
		SaveGameData lSaveGameData = lStruct.m_Data;
		//update struct
		lSaveGameData.m_GameData = aData;

		// The storage file was built with SaveGameDataSaving, which writes the shared data object
		// updated above.
		lStorageFile.Save ();
	}

	public void AddSaveGameData(string aFileName){
		StorageFile lStorageFile = MakeSaveGameStrorageFile(aFileName);
		SaveGameData lSaveGameData = new SaveGameData ();

		SaveGameStruct lData = new SaveGameStruct ();
		lData.m_StorageFile = lStorageFile;
		lData.m_Data = lSaveGameData;

		// Registered before Load so that SaveGameDataLoading can find the entry.
		m_SaveGameList.Add(aFileName, lData);

		lStorageFile.Load ();
	}

	public int LocalSaveGameCount { get { return m_SaveGameList.Count; } }
	public Dictionary<string, SaveGameStruct> SaveGameList { get { return m_SaveGameList; } }
    public String CurrentSaveGame {
        get {
            return m_CurrentSaveGame;
        }
        set {
            m_CurrentSaveGame = value;
        }
    }

	public void DeleteSaveGame(string aFileName) {
		SaveGameStruct lStruct = FindSaveGameInfo (aFileName);

		if (lStruct.m_StorageFile == null && lStruct.m_Data == null)
		{
			return;
		}

		StorageFile lStorageFile = lStruct.m_StorageFile;
		// The save's file is deleted, its name is removed from the index (which saves the index),
		// and then the entry is removed from the dictionary.
		lStorageFile.Delete ();

		RemoveSaveGameFile (aFileName);
		SaveGameList.Remove (aFileName);
	}
	#endregion SaveGame
}
