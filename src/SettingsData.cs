/*
 * Stores the user settings in a binary form at version 1. WriteBinary and ReadBinary must handle
 * the fields in the same order, and the write always ends with m_MeepleBounce. Data at version 0
 * has no m_MeepleBounce, so the read stops after m_FTUE and sets it to true. New fields should go
 * at the end, read only when aVersion is high enough, and CurVersion should be raised with them.
 */
using UnityEngine;
using Allalor.Igloo.SaveGame.Serialization;
using System.IO;

public class SettingsData : ISerializable<SettingsData>
{
	public float m_MusicVolume;

	public float m_SFXVolume;

	public int m_Language;

	public bool m_Notification;

	public bool m_FullInGameAnim;

	public bool m_HasManualChangedQuality;

	public int m_Quality;

	public bool m_FTUE;

	public bool m_MeepleBounce;

	public SettingsData()
	{
        
	}

	public int CurVersion
	{
		get { return 1; }
	}

	public SettingsData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerValue<float>.Read(aBinReader, out m_MusicVolume);
		SerializerValue<float>.Read(aBinReader, out m_SFXVolume);
		SerializerValue<int>.Read(aBinReader, out m_Language);
		SerializerValue<bool>.Read(aBinReader, out m_Notification);
		SerializerValue<bool>.Read(aBinReader, out m_FullInGameAnim);
		SerializerValue<bool>.Read(aBinReader, out m_HasManualChangedQuality);
		SerializerValue<int>.Read(aBinReader, out m_Quality);
		SerializerValue<bool>.Read(aBinReader, out m_FTUE);
		// Version 0 holds eight values and version 1 holds nine; anything above 0 counts as having
		// the ninth.
		if (aVersion > 0)
        {
            SerializerValue<bool>.Read(aBinReader, out m_MeepleBounce);
        }
        else
        {
            m_MeepleBounce = true;
        }
		return this;
	}

	public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerValue<float>.Write(aBinWriter, m_MusicVolume);
		SerializerValue<float>.Write(aBinWriter, m_SFXVolume);
		SerializerValue<int>.Write(aBinWriter, m_Language);
		SerializerValue<bool>.Write(aBinWriter, m_Notification);
		SerializerValue<bool>.Write(aBinWriter, m_FullInGameAnim);
        SerializerValue<bool>.Write(aBinWriter, m_HasManualChangedQuality);
        SerializerValue<int>.Write(aBinWriter, m_Quality);
		SerializerValue<bool>.Write(aBinWriter, m_FTUE);
		// Written last so that older readers, which stop after m_FTUE, still line up.
		SerializerValue<bool>.Write(aBinWriter, m_MeepleBounce);
	}
}
