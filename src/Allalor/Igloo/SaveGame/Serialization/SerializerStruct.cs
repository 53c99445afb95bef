/*
 * Reads and writes value types with only an int version header and no type name, because the
 * struct type is fixed at T. Read takes the version and hands it to ReadBinary on a
 * default-constructed T; Write puts CurVersion ahead of the value's own data.
 */
using System;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization
{
    public sealed class SerializerStruct<T> : Serialization where T : struct, IEquatable<T>, ISerializable<T>
    {
        public static T Read(BinaryReader aBinReader, out T aValue)
        {
            int version;
            ReadTypeHeader(aBinReader, out version);
            return ReadData(aBinReader, version, out aValue);
        }

        public static void Write(BinaryWriter aBinWriter, T aValue)
        {
            WriteTypeHeader(aBinWriter, aValue.CurVersion);
            WriteData(aBinWriter, aValue);
        }

        internal static void ReadTypeHeader(BinaryReader aBinReader, out int aVersion)
        {
            aVersion = SerializerValue<int>.Read(aBinReader, out aVersion);
        }

        internal static T ReadData(BinaryReader aBinReader, int version, out T aValue)
        {
            aValue = (T) new T();
            // The value returned is the one produced by ReadBinary, while aValue holds the default
            // T that it was called on.
            return aValue.ReadBinary(aBinReader, version);
        }

        internal static void WriteTypeHeader(BinaryWriter aBinWriter, int aVersion)
        {
            SerializerValue<int>.Write(aBinWriter, aVersion);
        }

        internal static void WriteData(BinaryWriter aBinWriter, T aValue)
        {
            aValue.WriteBinary(aBinWriter);
        }
    }
}
