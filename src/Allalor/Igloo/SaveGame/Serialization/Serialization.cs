/*
 * Supplies the binary building blocks of the save-game format. GetSerialisationType picks, by
 * exact type match, a nested handler that writes one primitive, string, array or Unity math or
 * colour value with BinaryWriter and reads it back with BinaryReader in the same field order.
 * SerializerValue<T> caches one such handler per type, and the type-table helpers here use it to
 * write and read an int count followed by an index, an assembly-qualified type name and a version
 * per entry. Reading a table resolves each name to a live Type and rejects non-public types with
 * SerializationException, the exception type declared at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Allalor.Igloo.SaveGame.Serialization
{
	/// <summary>
	/// Class serialization.
	// This class shows the way to create a serialization.
	//  It's a base class that shows the ability to serialize the 3 different kind of classes in the game (also visible in the child)
	//  - Simple int, float etc...
	//  - Structure that does not inherit from a mother class. Only simple types (int, float) or structure.
	//  - Class (exactly what we want everywhere)
	/// </summary>
    public class Serialization
    {
        /// <summary>
        /// Sentinel for a version that has no value; -1 lies outside the non-negative range that a
        /// count or array index can take.
        /// </summary>
        public const int UNDEFINED_VERSION = -1;
        /// <summary>
        /// Sentinel for an absent entry, sharing the value -1 with UNDEFINED_VERSION, so the
        /// meaning depends on where the number is read.
        /// </summary>
        public const int NULL_ENTRY = -1;

        /// <summary>
        /// Maps T to a handler by comparing typeof(T) for equality against each supported type in
        /// turn. The match must be exact: int? or a subclass of a listed type is not equal to it
        /// and falls through to the error branch. A new instance is created on each call;
        /// SerializerValue&lt;T&gt; calls this once per closed type and keeps the result.
        /// </summary>
        public static ISerialisationType<T> GetSerialisationType<T>()
        {
            // Stays null unless a branch below matches, and null is what reaches the caller for
            // unsupported types.
            ISerialisationType<T> serialisationType = null;
            Type type = typeof(T);
            //int
            if (type == typeof(SByte))
            {
                // The as-cast only succeeds because T has just been proven to be exactly SByte, so
                // the handler's interface type equals ISerialisationType<T>; the same holds for
                // every branch below.
                serialisationType = new SByteSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Byte))
            {
                serialisationType = new ByteSerialisationType() as ISerialisationType<T>;
            }
            else if (type == typeof(Char))
            {
                serialisationType = new CharSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Int16))
            {
                serialisationType = new ShortSerialisationType() as Serialization.ISerialisationType<T>;
            }
			else if (type == typeof(UInt16))
			{
				serialisationType = new UShortSerialisationType() as Serialization.ISerialisationType<T>;
			}
            else if (type == typeof(Int32))
            {
                serialisationType = new IntSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(UInt32))
            {
                serialisationType = new UIntSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Int64))
            {
                serialisationType = new LongSerialisationType() as Serialization.ISerialisationType<T>;
            }
			else if (type == typeof(UInt64))
			{
				serialisationType = new ULongSerialisationType() as Serialization.ISerialisationType<T>;
			}
            else if (type == typeof(Decimal))
            {
                serialisationType = new DecimalSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Single))
            {
                serialisationType = new FloatSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Double))
            {
                serialisationType = new DoubleSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Boolean))
            {
                serialisationType = new BooleanSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(String))
            {
                serialisationType = new StringSerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Byte[]))
            {
                serialisationType = new ByteArraySerialisationType() as Serialization.ISerialisationType<T>;
            }
            else if (type == typeof(Char[]))
            {
                serialisationType = new CharArraySerialisationType() as Serialization.ISerialisationType<T>;
            }
			else if (type == typeof(Vector2))
			{
				serialisationType = new Vector2SerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Vector3))
			{
				serialisationType = new Vector3SerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Vector4))
			{
				serialisationType = new Vector4SerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Quaternion))
			{
				serialisationType = new QuaternionSerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Matrix4x4))
			{
				serialisationType = new Matrix4x4SerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Color))
			{
				serialisationType = new ColorSerialisationType() as Serialization.ISerialisationType<T>;
			}
			else if (type == typeof(Color32))
			{
				serialisationType = new Color32SerialisationType() as Serialization.ISerialisationType<T>;
			}
			else
            {
                // Only logs; no exception is thrown, so the caller receives null and any later
                // Read or Write through that handler fails with a NullReferenceException.
                Debug.LogError("serialisation not suported for type : " + type);
            }
            return serialisationType;
        }

        /// <summary>
        /// Throws SerializationException when the type cannot be reached from outside: a nested
        /// type must be declared public, and a top-level type must itself be public. A public
        /// nested type inside a non-public outer type passes this test, because only IsNestedPublic
        /// is checked for nested types.
        /// </summary>
        protected static void CheckTypeAccessibility(Type aType)
        {
            if ((aType.IsNested == true && aType.IsNestedPublic == false) ||
                (aType.IsNested == false && aType.IsPublic == false) )
                throw new SerializationException(
                    string.Format("Can't create collection data because {0} is not public",
                    aType.Name));
        }

        /// <summary>
        /// Reads the layout written by WriteTypeTable: an int count, then count records of index,
        /// assembly-qualified name and version. Each record is stored at the slot given by its own
        /// index, not at its read position, so records may arrive in any order. An index outside
        /// 0..count-1 throws IndexOutOfRangeException, and two records with the same index leave
        /// only the later one.
        /// </summary>
        protected static void ReadTypeTable(BinaryReader aBinReader, out TypeVersionItem[] aTypeTable)
        {
            int count;
            // SerializerValue<int>.Read both fills the out argument and returns the same value, so
            // count ends up with the value read either way.
            count = SerializerValue<int>.Read(aBinReader, out count);
            // Sized from the stored count; a count of zero yields an empty table and the loop
            // below does not run.
            aTypeTable = new TypeVersionItem[count];
            int index;
            string strType;
            TypeVersionItem typeVersionItem = new TypeVersionItem();
            for (int i = 0; i < count; i++)
            {
                SerializerValue<int>.Read(aBinReader, out index);
                SerializerValue<string>.Read(aBinReader, out strType);
                SerializerValue<int>.Read(aBinReader, out typeVersionItem.Version);
                // throwOnError is true, so a name that no longer resolves, for example after a
                // type was renamed or moved to another assembly, raises an exception instead of
                // producing null.
                typeVersionItem.Type = Type.GetType(strType, true);
                // Validated immediately after resolving, before it is stored, so a non-public type
                // aborts the whole read with SerializationException.
                CheckTypeAccessibility(typeVersionItem.Type);
                // Example: records read in the order (1, "B", 2) then (0, "A", 1) land in slots 1
                // and 0, so aTypeTable[0] describes A at version 1.
                aTypeTable[index] = typeVersionItem;
            }
        }

        /// <summary>
        /// Writes the inverse of ReadTypeTable. Records follow the dictionary's enumeration order,
        /// which is not guaranteed; correctness relies on each record carrying its own Index rather
        /// than on that order.
        /// </summary>
        protected static void WriteTypeTable(BinaryWriter aBinWriter, Dictionary<Type, IndexVersionItem> aTypeTable)
        {
            // The count comes first so the reader can size its array before reading any record.
            SerializerValue<int>.Write(aBinWriter, aTypeTable.Count);
            foreach (KeyValuePair<Type, IndexVersionItem> item in aTypeTable)
            {
                SerializerValue<int>.Write(aBinWriter, item.Value.Index);
                // The assembly-qualified name is written so that Type.GetType can resolve the type
                // again on load without any assembly context.
                SerializerValue<string>.Write(aBinWriter, item.Key.AssemblyQualifiedName);
                SerializerValue<int>.Write(aBinWriter, item.Value.Version);
            }
        }

        /// <summary>
        /// Adapts any ISerializable&lt;T&gt; with a parameterless constructor to
        /// ISerializableTypeClass&lt;T&gt; by delegating to the value's own ReadBinary and
        /// WriteBinary, with no type name or version header in the stream.
        /// </summary>
        protected class SerializeSerialisationType<T> : ISerializableTypeClass<T> where T : ISerializable<T>, new()
        {
            #region ISerializableTypeClass implementation

            /// <summary>
            /// Builds a fresh T and lets it fill itself; the version argument is 0, whatever the
            /// Version property holds.
            /// </summary>
            ISerializable<T> ISerializableTypeClass<T>.FromBinaryStream(BinaryReader aBinReader, out T aValue)
            {
                aValue = new T();
                // The return value is whatever ReadBinary returns, while the newly built instance
                // is what the caller receives through aValue.
                return aValue.ReadBinary(aBinReader, 0);
            }

            void ISerializableTypeClass<T>.ToBinaryStream(BinaryWriter aBinWriter, T aValue)
            {
                aValue.WriteBinary(aBinWriter);
            }

            #endregion

            #region Serialisable

            /// <summary>
            /// Read by nothing in this class; FromBinaryStream passes 0 instead of this value.
            /// </summary>
            public int Version { get; set; }

            #endregion
        }

        #region Primitives types Definition for Serialization
        /// <summary>
        /// Contract for a per-type codec. FromBinaryStream both assigns the out parameter and
        /// returns it, and every handler in this file returns the same value it assigns.
        /// ToBinaryStream must write exactly the bytes that FromBinaryStream consumes, in the same
        /// order.
        /// </summary>
        public interface ISerialisationType<T>
        {
            T FromBinaryStream(BinaryReader aBinReader, out T aValueRead);
            void ToBinaryStream(BinaryWriter aBinWriter, T aValueWrite);
        }

        /// <summary>
        /// Counterpart of ISerialisationType&lt;T&gt; for types that serialize themselves; reading
        /// returns the ISerializable&lt;T&gt; produced by the value's own read routine.
        /// </summary>
        public interface ISerializableTypeClass<T> where T : ISerializable<T>, new()
        {
            ISerializable<T> FromBinaryStream(BinaryReader aBinRdr, out T aValue);
            void ToBinaryStream(BinaryWriter aBinWrt, T aValue);
        }

        /// <summary>
        /// Each bool takes one byte through BinaryWriter.Write(bool).
        /// </summary>
        protected class BooleanSerialisationType : ISerialisationType<Boolean>
        {
            #region ISerialisationType implementation
            Boolean ISerialisationType<Boolean>.FromBinaryStream(BinaryReader aBinReader, out Boolean aValueRead)
            {
                return aValueRead = aBinReader.ReadBoolean();
            }

            void ISerialisationType<Boolean>.ToBinaryStream (BinaryWriter aBinWriter, Boolean aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        /// <summary>
        /// BinaryWriter.Write(byte[]) writes only the raw bytes, so this handler puts an Int32
        /// length in front of them. For example, {1,2,3} becomes a 4-byte length of 3 followed by 3
        /// data bytes, 7 bytes in total.
        /// </summary>
        protected class ByteArraySerialisationType : ISerialisationType<Byte[]>
        {
            #region ISerialisationType implementation
            Byte[] ISerialisationType<Byte[]>.FromBinaryStream(BinaryReader aBinReader, out Byte[] aValueRead)
            {
                // The prefix tells ReadBytes exactly how many bytes belong to this array, so the
                // next value starts at the right position.
                int size = aBinReader.ReadInt32();
                // ReadBytes returns fewer than size bytes when the stream ends early, so a
                // truncated save yields a shorter array rather than an exception.
                return aValueRead = aBinReader.ReadBytes(size);
            }

            void ISerialisationType<Byte[]>.ToBinaryStream(BinaryWriter aBinWriter, Byte[] aValueWrite)
            {
                // A null array throws NullReferenceException on Length before anything is written.
                aBinWriter.Write(aValueWrite.Length);
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        protected class ByteSerialisationType : ISerialisationType<Byte>
        {
            #region ISerialisationType implementation
            Byte ISerialisationType<Byte>.FromBinaryStream(BinaryReader aBinReader, out Byte aValueRead)
            {
                return aValueRead = aBinReader.ReadByte();
            }

            void ISerialisationType<Byte>.ToBinaryStream (BinaryWriter aBinWriter, Byte aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        /// <summary>
        /// The length prefix counts characters, not bytes. Write(char[]) encodes the characters
        /// with the writer's encoding, and ReadChars decodes that many characters, so reader and
        /// writer must use the same encoding.
        /// </summary>
        protected class CharArraySerialisationType : ISerialisationType<Char[]>
        {
            #region ISerialisationType implementation
            Char[] ISerialisationType<Char[]>.FromBinaryStream(BinaryReader aBinReader, out Char[] aValueRead)
            {
				int size = aBinReader.ReadInt32();
                // Reads size characters, which may span more than size bytes once multi-byte
                // encodings are involved.
                return aValueRead = aBinReader.ReadChars(size);
            }

            void ISerialisationType<Char[]>.ToBinaryStream(BinaryWriter aBinWriter, Char[] aValueWrite)
            {
                aBinWriter.Write (aValueWrite.Length);
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        /// <summary>
        /// A single char is encoded with the writer's encoding, so it can take more than one byte
        /// in the stream.
        /// </summary>
        protected class CharSerialisationType : ISerialisationType<Char>
        {
            #region ISerialisationType implementation
            Char ISerialisationType<Char>.FromBinaryStream(BinaryReader aBinReader, out Char aValueRead)
            {
                return aValueRead = aBinReader.ReadChar();
            }

            void ISerialisationType<Char>.ToBinaryStream (BinaryWriter aBinWriter, Char aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

		/// <summary>
		/// Four bytes are written in a, r, g, b order, and the read side must keep that order
		/// because the stream carries no field names.
		/// </summary>
		protected class Color32SerialisationType : ISerialisationType<Color32>
		{
			#region ISerialisationType implementation

			Color32 ISerialisationType<Color32>.FromBinaryStream(BinaryReader aBinReader, out Color32 aValueRead)
			{
				// Each field is assigned separately, so the out struct counts as fully assigned
				// only once all four components are set; the compiler requires that before the
				// return.
				aValueRead.a = aBinReader.ReadByte();
				aValueRead.r = aBinReader.ReadByte();
				aValueRead.g = aBinReader.ReadByte();
				aValueRead.b = aBinReader.ReadByte();
				return aValueRead;
			}

			void ISerialisationType<Color32>.ToBinaryStream(BinaryWriter aBinWriter, Color32 aValueWrite)
			{
				aBinWriter.Write(aValueWrite.a);
				aBinWriter.Write(aValueWrite.r);
				aBinWriter.Write(aValueWrite.g);
				aBinWriter.Write(aValueWrite.b);
			}

			#endregion
		}

		/// <summary>
		/// Same a, r, g, b order as Color32, but each component is a 4-byte float, so one colour
		/// takes 16 bytes.
		/// </summary>
		protected class ColorSerialisationType : ISerialisationType<Color>
		{
			#region ISerialisationType implementation

			Color ISerialisationType<Color>.FromBinaryStream(BinaryReader aBinReader, out Color aValueRead)
			{
				aValueRead.a = aBinReader.ReadSingle();
				aValueRead.r = aBinReader.ReadSingle();
				aValueRead.g = aBinReader.ReadSingle();
				aValueRead.b = aBinReader.ReadSingle();
				return aValueRead;
			}

			void ISerialisationType<Color>.ToBinaryStream(BinaryWriter aBinWriter, Color aValueWrite)
			{
				aBinWriter.Write(aValueWrite.a);
				aBinWriter.Write(aValueWrite.r);
				aBinWriter.Write(aValueWrite.g);
				aBinWriter.Write(aValueWrite.b);
			}

			#endregion
		}

		/// <summary>
		/// A decimal takes 16 bytes through BinaryWriter.
		/// </summary>
		protected class DecimalSerialisationType : ISerialisationType<Decimal>
		{
            #region ISerialisationType implementation
			Decimal ISerialisationType<Decimal>.FromBinaryStream(BinaryReader aBinReader, out Decimal aValueRead)
            {
                return aValueRead = aBinReader.ReadDecimal();
            }

			void ISerialisationType<Decimal>.ToBinaryStream (BinaryWriter aBinWriter, Decimal aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        protected class DoubleSerialisationType : ISerialisationType<Double>
        {
            #region ISerialisationType implementation
            Double ISerialisationType<Double>.FromBinaryStream(BinaryReader aBinReader, out Double aValueRead)
            {
                return aValueRead = aBinReader.ReadDouble();
            }

            void ISerialisationType<Double>.ToBinaryStream (BinaryWriter aBinWriter, Double aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        protected class FloatSerialisationType : ISerialisationType<Single>
        {
            #region ISerialisationType implementation
            Single ISerialisationType<Single>.FromBinaryStream(BinaryReader aBinReader, out Single aValueRead)
            {
                return aValueRead = aBinReader.ReadSingle();
            }

            void ISerialisationType<Single>.ToBinaryStream (BinaryWriter aBinWriter, Single aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        protected class IntSerialisationType : ISerialisationType<Int32>
        {
            #region ISerialisationType implementation
            Int32 ISerialisationType<Int32>.FromBinaryStream(BinaryReader aBinReader, out Int32 aValueRead)
            {
                return aValueRead = aBinReader.ReadInt32();
            }

            void ISerialisationType<Int32>.ToBinaryStream (BinaryWriter aBinWriter, Int32 aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        protected class LongSerialisationType : ISerialisationType<Int64>
        {
            #region ISerialisationType implementation
            Int64 ISerialisationType<Int64>.FromBinaryStream(BinaryReader aBinReader, out Int64 aValueRead)
            {
                return aValueRead = aBinReader.ReadInt64();
            }

            void ISerialisationType<Int64>.ToBinaryStream (BinaryWriter aBinWriter, Int64 aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

		/// <summary>
		/// Writes the matrix as 16 floats, 64 bytes in all, in row-major order: Unity's [i, j]
		/// indexer takes the row first, so the stream holds m00, m01, m02, m03, then the next row.
		/// </summary>
		protected class Matrix4x4SerialisationType : ISerialisationType<Matrix4x4>
		{
			#region ISerialisationType implementation

			Matrix4x4 ISerialisationType<Matrix4x4>.FromBinaryStream(BinaryReader aBinReader, out Matrix4x4 aValueRead)
			{
				// An out struct must be fully assigned before its indexer can be used, so the
				// matrix starts from Matrix4x4.zero before each element is overwritten.
				aValueRead = Matrix4x4.zero;
				for (int i=0; i<4;i++)
				{
					for (int j=0; j<4;j++)
					{
						// The loop order here must mirror the write loop; swapping i and j on one
						// side alone would transpose the matrix on load.
						aValueRead[i,j] = aBinReader.ReadSingle ();
					}
				}
				return aValueRead;
			}

			void ISerialisationType<Matrix4x4>.ToBinaryStream(BinaryWriter aBinWriter, Matrix4x4 aValueWrite)
			{
				for (int i=0; i<4;i++)
				{
					for (int j=0; j<4;j++)
					{
						aBinWriter.Write (aValueWrite[i,j]);
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Four floats in x, y, z, w order, 16 bytes; the values are stored as given, with no
		/// normalisation on read or write.
		/// </summary>
		protected class QuaternionSerialisationType : ISerialisationType<Quaternion>
		{
			#region ISerialisationType implementation

			Quaternion ISerialisationType<Quaternion>.FromBinaryStream(BinaryReader aBinReader, out Quaternion aValueRead)
			{
				aValueRead.x = aBinReader.ReadSingle();
				aValueRead.y = aBinReader.ReadSingle();
				aValueRead.z = aBinReader.ReadSingle();
				aValueRead.w = aBinReader.ReadSingle();
				return aValueRead;
			}

			void ISerialisationType<Quaternion>.ToBinaryStream(BinaryWriter aBinWriter, Quaternion aValueWrite)
			{
				aBinWriter.Write(aValueWrite.x);
				aBinWriter.Write(aValueWrite.y);
				aBinWriter.Write(aValueWrite.z);
				aBinWriter.Write(aValueWrite.w);
			}
			#endregion
		}

		/// <summary>
		/// One byte per value, covering the range -128 to 127.
		/// </summary>
		protected class SByteSerialisationType : ISerialisationType<SByte>
		{
			#region ISerialisationType implementation

			sbyte ISerialisationType<sbyte>.FromBinaryStream(BinaryReader aBinReader, out SByte aValueRead)
			{
				return aValueRead = aBinReader.ReadSByte();
			}

			void ISerialisationType<SByte>.ToBinaryStream(BinaryWriter aBinWriter, SByte aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}

			#endregion
		}

        /// <summary>
        /// Two bytes per value through BinaryWriter.
        /// </summary>
        protected class ShortSerialisationType : ISerialisationType<Int16>
        {
            #region ISerialisationType implementation
            Int16 ISerialisationType<Int16>.FromBinaryStream(BinaryReader aBinReader, out Int16 aValueRead)
            {
                return aValueRead = aBinReader.ReadInt16();
            }

			void ISerialisationType<Int16>.ToBinaryStream (BinaryWriter aBinWriter, Int16 aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

        /// <summary>
        /// BinaryWriter.Write(string) writes a 7-bit-encoded byte length followed by the encoded
        /// characters, and ReadString consumes the same layout.
        /// </summary>
        protected class StringSerialisationType : ISerialisationType<String>
        {
            #region ISerialisationType implementation
            String ISerialisationType<String>.FromBinaryStream(BinaryReader aBinReader, out String aValueRead)
            {
                return aValueRead = aBinReader.ReadString();
            }

            void ISerialisationType<String>.ToBinaryStream(BinaryWriter aBinWriter, String aValueWrite)
            {
                // BinaryWriter rejects a null string with ArgumentNullException, so callers must
                // pass a non-null value.
                aBinWriter.Write(aValueWrite);
            }
            #endregion
        }

        /// <summary>
        /// Four bytes per value through BinaryWriter.
        /// </summary>
        protected class UIntSerialisationType : ISerialisationType<UInt32>
        {
            #region ISerialisationType implementation
            UInt32 ISerialisationType<UInt32>.FromBinaryStream(BinaryReader aBinReader, out UInt32 aValueRead)
            {
                return aValueRead = aBinReader.ReadUInt32();
            }

			void ISerialisationType<UInt32>.ToBinaryStream (BinaryWriter aBinWriter, UInt32 aValueWrite)
			{
				aBinWriter.Write (aValueWrite);
			}
            #endregion
        }

		/// <summary>
		/// Eight bytes per value through BinaryWriter.
		/// </summary>
		protected class ULongSerialisationType : ISerialisationType<UInt64>
		{
			#region ISerialisationType implementation

			UInt64 ISerialisationType<UInt64>.FromBinaryStream(BinaryReader aBinReader, out UInt64 aValueRead)
			{
				return aValueRead = aBinReader.ReadUInt64();
			}

			void ISerialisationType<UInt64>.ToBinaryStream(BinaryWriter aBinWriter, UInt64 aValueWrite)
			{
				aBinWriter.Write(aValueWrite);
			}

			#endregion
		}

		/// <summary>
		/// Two bytes per value through BinaryWriter.
		/// </summary>
		protected class UShortSerialisationType : ISerialisationType<UInt16>
		{
			#region ISerialisationType implementation

			UInt16 ISerialisationType<UInt16>.FromBinaryStream(BinaryReader aBinReader, out UInt16 aValueRead)
			{
				return aValueRead = aBinReader.ReadUInt16();
			}

			void ISerialisationType<UInt16>.ToBinaryStream(BinaryWriter aBinWriter, UInt16 aValueWrite)
			{
				aBinWriter.Write(aValueWrite);
			}

			#endregion
		}

		/// <summary>
		/// Two floats in x, y order, 8 bytes per vector.
		/// </summary>
		protected class Vector2SerialisationType : ISerialisationType<Vector2>
		{
			#region ISerialisationType implementation

			Vector2 ISerialisationType<Vector2>.FromBinaryStream(BinaryReader aBinReader, out Vector2 aValueRead)
			{
				aValueRead.x = aBinReader.ReadSingle();
				aValueRead.y = aBinReader.ReadSingle();
				return aValueRead;
			}

			void ISerialisationType<Vector2>.ToBinaryStream(BinaryWriter aBinWriter, Vector2 aValueWrite)
			{
				aBinWriter.Write(aValueWrite.x);
				aBinWriter.Write(aValueWrite.y);
			}

			#endregion
		}

		/// <summary>
		/// Three floats in x, y, z order, 12 bytes per vector.
		/// </summary>
		protected class Vector3SerialisationType : ISerialisationType<Vector3>
		{
			#region ISerialisationType implementation

			Vector3 ISerialisationType<Vector3>.FromBinaryStream(BinaryReader aBinReader, out Vector3 aValueRead)
			{
				aValueRead.x = aBinReader.ReadSingle();
				aValueRead.y = aBinReader.ReadSingle();
				aValueRead.z = aBinReader.ReadSingle();
				return aValueRead;
			}

			void ISerialisationType<Vector3>.ToBinaryStream(BinaryWriter aBinWriter, Vector3 aValueWrite)
			{
				aBinWriter.Write(aValueWrite.x);
				aBinWriter.Write(aValueWrite.y);
				aBinWriter.Write(aValueWrite.z);
			}

			#endregion
		}

		/// <summary>
		/// Four floats in x, y, z, w order, 16 bytes per vector.
		/// </summary>
		protected class Vector4SerialisationType : ISerialisationType<Vector4>
		{
			#region ISerialisationType implementation

			Vector4 ISerialisationType<Vector4>.FromBinaryStream(BinaryReader aBinReader, out Vector4 aValueRead)
			{
				aValueRead.x = aBinReader.ReadSingle();
				aValueRead.y = aBinReader.ReadSingle();
				aValueRead.z = aBinReader.ReadSingle();
				aValueRead.w = aBinReader.ReadSingle();
				return aValueRead;
			}

			void ISerialisationType<Vector4>.ToBinaryStream(BinaryWriter aBinWriter, Vector4 aValueWrite)
			{
				aBinWriter.Write(aValueWrite.x);
				aBinWriter.Write(aValueWrite.y);
				aBinWriter.Write(aValueWrite.z);
				aBinWriter.Write(aValueWrite.w);
			}

			#endregion
		}

		#endregion
	}

	/// <summary>
	/// Raised by the serializers for a non-public type or a stored type that does not match the
	/// expected one.
	/// </summary>
	public class SerializationException : Exception
    {
        public SerializationException(): base()
        {}
        
        public SerializationException(string aMessage): base(aMessage)
        {}
        
        public SerializationException (string aMessage, Exception aInnerException): base (aMessage, aInnerException)
        {}  
    }
}
