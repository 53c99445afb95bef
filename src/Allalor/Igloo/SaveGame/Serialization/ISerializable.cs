using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization
{
	/// <summary>
	/// A type that writes its fields to a binary stream and reads them back, knowing the version it writes.
	/// </summary>
	public interface ISerializable<T>
	{
		/// <summary>The version WriteBinary writes; ReadBinary gets the version that was written.</summary>
		int CurVersion { get; }

		T ReadBinary(BinaryReader aBinReader, int aVersion);

		void WriteBinary(BinaryWriter aBinWriter);
	}
}
