/*
 * Reads and writes reference-type objects together with their actual runtime type. The writer
 * stores the value's assembly-qualified type name and its CurVersion before the object's own data.
 * The reader resolves that name, checks it against T, creates an instance of the resolved type,
 * and passes the stored version to ReadBinary, so a subclass of T is rebuilt as that subclass.
 */
using System;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization
{
    public sealed class SerializerClass<T> : Serialization where T : class, ISerializable<T>, new()
    {
        public static T Read(BinaryReader aBinReader, out T aValue)
        {
            int version;
            Type curType;
            ReadTypeHeader(aBinReader, out version, out curType);
            return ReadData(aBinReader, version, curType, out aValue);
				
        }

        public static void Write(BinaryWriter aBinWriter, T aValue)
        {
            WriteTypeHeader(aBinWriter, aValue);
            WriteData(aBinWriter, aValue);
        }

        internal static void ReadTypeHeader(BinaryReader aBinReader, out int aVersion, out Type aCurrentType)
        {
            // Because throwOnError is true, an unresolvable name throws here, before the version
            // is read.
            aCurrentType = Type.GetType(aBinReader.ReadString(), true);
            aVersion = SerializerValue<int>.Read(aBinReader, out aVersion);
        }

        internal static T ReadData(BinaryReader aBinReader, int aVersion, Type aCurrentType, out T aValue)
        {
            if (aCurrentType == null || !typeof(T).IsAssignableFrom(aCurrentType))
                throw new SerializationException(
                    string.Format("Can't read data because {0} is not a {1}",
                    aCurrentType, typeof(T).Name));
            // Needs a public parameterless constructor on the stored type itself, not just on T.
            aValue = (T)Activator.CreateInstance(aCurrentType);
            return aValue.ReadBinary(aBinReader, aVersion);
        }

        internal static void WriteTypeHeader(BinaryWriter aBinWriter, T aValue)
        {
            // aValue.GetType() records the runtime type rather than T; a null value throws
            // NullReferenceException here.
            aBinWriter.Write (aValue.GetType().AssemblyQualifiedName);
            SerializerValue<int>.Write (aBinWriter, aValue.CurVersion);
        }

        internal static void WriteData(BinaryWriter aBinWriter, T aValue)
        {
            aValue.WriteBinary(aBinWriter);
        }
    }
}
