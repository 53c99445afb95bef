/*
 * Caches one ISerialisationType<T> per closed T and forwards every Read and Write to it.
 */
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization
{
    public sealed class SerializerValue<T> : Serialization
    {
        private static readonly ISerialisationType<T> m_Extender;

        /// <summary>
        /// Runs once per closed T, so the type lookup and any unsupported-type error log happen
        /// only once; for an unsupported T the cached handler stays null.
        /// </summary>
        static SerializerValue()
        {
            m_Extender = Serialization.GetSerialisationType<T>();
        }

        public static T Read(BinaryReader aBinReader, out T aValue)
        {
            return m_Extender.FromBinaryStream(aBinReader, out aValue);
        }

        public static void Write(BinaryWriter aBinWriter, T aValue)
        {
            m_Extender.ToBinaryStream(aBinWriter, aValue);
        }
    }
}
