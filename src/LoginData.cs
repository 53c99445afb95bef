/*
 * Holds a login name, a password and the integer m_WWW_Id. Stores them in save data as two strings
 * followed by one int, read back in the same order they are written.
 */
using System.IO;

using UnityEngine;

using Allalor.Igloo.SaveGame.Serialization;

public class LoginData : ISerializable<LoginData>
{
	public string				m_Login;
	public string				m_Password;
	public int					m_WWW_Id;

	#region ISerializable
	public int CurVersion { get { return 0; } }

	public LoginData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerValue<string> .Read(aBinReader, out m_Login);
		SerializerValue<string> .Read(aBinReader, out m_Password);
		SerializerValue<int> .Read(aBinReader, out m_WWW_Id);

		return this;
	}

	public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerValue<string>.Write(aBinWriter, m_Login);
		SerializerValue<string>.Write(aBinWriter, m_Password);
		SerializerValue<int>.Write(aBinWriter, m_WWW_Id);
	}
    #endregion ISerializable
}
