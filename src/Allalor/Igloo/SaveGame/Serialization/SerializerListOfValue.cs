/*
 * Reads and writes collections of plain values as an item count followed by each value through
 * SerializerValue<V>, with no type header. A null collection is written as count 0, so it reads
 * back as an empty collection. Errors are wrapped in SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerListOfValue<T, V> : Serialization
	where T : class, ICollection<V>, IEnumerable<V>, new()
	{
		public SerializerListOfValue() { }

		public static T Read(BinaryReader aBinReader, out T aCollection) {
			try {
				aCollection = new T();
				ICollection<V> aCollDef = aCollection as ICollection<V>;
				aCollDef.Clear();
				// The count decides how many values follow, and a zero count leaves the new
				// collection empty.
				SerializerValue<int>.Read(aBinReader, out int aNumOfItems);
				for (int i = 0; i < aNumOfItems; i++) {
					aCollDef.Add(SerializerValue<V>.Read(aBinReader, out V _item));
				}
			} catch (Exception aException) {
				throw new SerializationException("Error reading collection data: " + aException.Message, aException);
			}
			return aCollection;
		}

		public static void Write(BinaryWriter aBinWriter, T aCollection) {
			try {
				if (aCollection != null) {
					SerializerValue<int>.Write(aBinWriter, aCollection.Count);
					foreach (V aItem in aCollection) {
						SerializerValue<V>.Write(aBinWriter, aItem);
					}
				} else {
					SerializerValue<int>.Write(aBinWriter, 0);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error writing data collection: " + aException.Message, aException);
			}
		}
	}
}
