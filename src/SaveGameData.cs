/*
 * Stores one saved game's player count, name, timestamp and game-state string, and reads or writes
 * them as four binary fields in a fixed order. A failed read is caught, logged and recorded, so
 * callers can check IsCorrupted afterwards instead of handling an exception.
 */
using UnityEngine;
using System;
using System.IO;
using Allalor.Igloo.SaveGame.Serialization;

public class SaveGameData : Allalor.Igloo.SaveGame.Serialization.ISerializable<SaveGameData>
{
    public int m_PlayerCount = 0;
    public string m_GameName = string.Empty;
    public long m_TickOfDateTime = 0;           // date as a long (DateTime.Ticks)
    public string m_GameData = string.Empty;

    bool m_Corrupted = false;

#region Serialization
    public int CurVersion { get { return 0; } }

    /// <summary>
    /// Returns null instead of throwing when the stream cannot be parsed. m_Corrupted is reset on
    /// success, so the flag reflects only the latest read; aVersion is not used.
    /// </summary>
    public SaveGameData ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        try
        {
            SerializerValue<int>.Read(aBinReader, out m_PlayerCount);
            SerializerValue<string>.Read(aBinReader, out m_GameName);
            SerializerValue<long>.Read(aBinReader, out m_TickOfDateTime);
            SerializerValue<string>.Read(aBinReader, out m_GameData);
        }
        catch (Exception e)
        {
            Debug.LogError("SaveGameData execption error : " + e.Message);
            m_Corrupted = true;
            return null;    // unsupported save game (version changes...)
        }
        m_Corrupted = false;
        return this;
    }

    public void WriteBinary(BinaryWriter aBinWriter)
    {
        SerializerValue<int>.Write(aBinWriter, m_PlayerCount);
        SerializerValue<string>.Write(aBinWriter, m_GameName);
        SerializerValue<long>.Write(aBinWriter, m_TickOfDateTime);
        SerializerValue<string>.Write(aBinWriter, m_GameData);
    }

    // Corrupted files workaround 
    public bool IsCorrupted()
    {
        return m_Corrupted;
    }
#endregion
}
