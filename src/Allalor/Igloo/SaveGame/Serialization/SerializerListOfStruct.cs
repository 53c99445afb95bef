/*
 * Reads and writes collections of serializable structs: a struct header carries one version for
 * the whole list, followed by the item count and each struct's data. Read creates a new collection
 * and reads items with that version; errors are wrapped in SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerListOfStruct<T, V> : Serialization
	where T : class, ICollection<V>, IEnumerable<V>, new()
	where V : struct, ISerializable<V>, IEquatable<V>
	{
		public SerializerListOfStruct() { }

		public static T Read(BinaryReader aBinReader, out T aCollection) {
			try {
				aCollection = new T();
				ICollection<V> aCollDef = aCollection as ICollection<V>;
				aCollDef.Clear();

				// The header version read here is passed to every item's ReadData.
				SerializerStruct<V>.ReadTypeHeader(aBinReader, out int aTypeVersion);
				SerializerValue<int>.Read(aBinReader, out int aNumOfItems);
				for (int i = 0; i < aNumOfItems; i++) {
					aCollDef.Add(SerializerStruct<V>.ReadData(aBinReader, aTypeVersion, out V _item));
				}
			} catch (Exception aException) {
				throw new SerializationException("Error reading collection data: " + aException.Message, aException);
			}
			return aCollection;
		}

		public static void Write(BinaryWriter aBinWriter, T aCollection) {
			try {
				if (aCollection != null) {
					int aNumOfItems = aCollection.Count;
					int aValidNumOfItems = aNumOfItems;
					if (aNumOfItems > 0) {
						// The version comes from a default-constructed V's CurVersion, so every
						// item is written under that one version.
						SerializerStruct<V>.WriteTypeHeader(aBinWriter, (new V()).CurVersion);

						SerializerValue<int>.Write(aBinWriter, aValidNumOfItems);
						foreach (V aItem in aCollection) {
							SerializerStruct<V>.WriteData(aBinWriter, aItem);
						}
					} else {
						// An empty collection writes header version -1 and count 0, so Read yields
						// an empty collection.
						SerializerStruct<V>.WriteTypeHeader(aBinWriter, -1);
						SerializerValue<int>.Write(aBinWriter, 0);
					}
				} else {
					// A null collection is written the same way as an empty one, so it reads back
					// as empty rather than null.
					SerializerStruct<V>.WriteTypeHeader(aBinWriter, -1);
					SerializerValue<int>.Write(aBinWriter, 0);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error writing data collection: " + aException.Message, aException);
			}
		}
	}
}
