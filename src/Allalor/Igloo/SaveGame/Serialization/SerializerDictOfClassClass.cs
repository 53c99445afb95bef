/*
 * Reads a dictionary whose keys and values are both serializable reference types. It reads a type
 * table, then an item count, then for each entry a key table index and a value table index, where
 * -1 means null; non-null objects are read with the version and type the table records. Any
 * failure is rethrown as SerializationException carrying the original as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfClassClass<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	where K : class, ISerializable<K>, new()
	where V : class, ISerializable<V>, new()
	{
		public SerializerDictOfClassClass() { }

		public static T Read(BinaryReader aBinReader, out T aDictionary) {
			try {
				Serialization.ReadTypeTable(aBinReader, out TypeVersionItem[] aTypeVersionTable);

				aDictionary = new T();
				IDictionary<K, V> aCollection = aDictionary as IDictionary<K, V>;
				// Cleared in case the parameterless constructor pre-fills entries.
				aCollection.Clear();
				SerializerValue<int>.Read(aBinReader, out int aNumOfItems);

				for (int i = 0; i < aNumOfItems; i++) {
					SerializerValue<int>.Read(aBinReader, out int aKeyIndexValue);
					// The index selects the table entry whose version and runtime type drive
					// ReadData; an out-of-range index throws and is wrapped below.
					K aKey = (aKeyIndexValue != -1) ? SerializerClass<K>.ReadData(aBinReader, aTypeVersionTable[aKeyIndexValue].Version, aTypeVersionTable[aKeyIndexValue].Type, out K aKeyData) : null;
					SerializerValue<int>.Read(aBinReader, out int aValIndexValue);
					V aVal = (aValIndexValue != -1) ? SerializerClass<V>.ReadData(aBinReader, aTypeVersionTable[aValIndexValue].Version, aTypeVersionTable[aValIndexValue].Type, out V aData) : null;
					// Add throws on a duplicate key, and Dictionary<K,V> also throws on a null
					// key, so a -1 key index fails for that type.
					aCollection.Add(aKey, aVal);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error reading collection data: " + aException.Message, aException);
			}
			return aDictionary;
		}
	}
}
