/*
 * Reads a dictionary with plain keys and serializable reference-type values. A value type table
 * comes first, then the count; each entry is a key read by SerializerValue<K>, then a value index,
 * with -1 for null, and the value's data. Errors are wrapped in SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfValueClass<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	where V : class, ISerializable<V>, new()
	{
		public SerializerDictOfValueClass() { }

		public static T Read(BinaryReader aBinReader, out T aDictionary) {
			try {
				Serialization.ReadTypeTable(aBinReader, out TypeVersionItem[] aTypeVersionTable);

				aDictionary = new T();
				IDictionary<K, V> aCollection = aDictionary as IDictionary<K, V>;
				aCollection.Clear();
				SerializerValue<int>.Read(aBinReader, out int aNumOfItems);

				for (int i = 0; i < aNumOfItems; i++) {
					// Keys have no null marker and are read directly.
					SerializerValue<K>.Read(aBinReader, out K aKey);
					SerializerValue<int>.Read(aBinReader, out int aIndexValue);
					V aVal = (aIndexValue != -1) ? SerializerClass<V>.ReadData(aBinReader, aTypeVersionTable[aIndexValue].Version, aTypeVersionTable[aIndexValue].Type, out V aData) : null;
					aCollection.Add(aKey, aVal);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error reading collection data: " + aException.Message, aException);
			}
			return aDictionary;
		}
	}
}
