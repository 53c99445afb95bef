/*
 * Reads and writes collections of serializable reference types whose items may have different
 * runtime subtypes. Write walks the same enumerator twice: first to record each distinct runtime
 * type with a table index and its CurVersion, which it writes as a type table, then, after Reset,
 * to write the count and each item's table index (-1 for null) followed by its data. Read mirrors
 * this and rebuilds a new collection. Failures in either direction are rethrown as
 * SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerListOfClass<T, V> : Serialization
	where T : class, ICollection<V>, IEnumerable<V>, new()
	where V : class, ISerializable<V>, new()
	{
		public SerializerListOfClass() { }

		public static T Read(BinaryReader aBinReader, out T aCollection) {
			try {
				Serialization.ReadTypeTable(aBinReader, out TypeVersionItem[] aTypeVersionTable);
				aCollection = new T();
				ICollection<V> aCollDef = aCollection as ICollection<V>;
				aCollDef.Clear();
				SerializerValue<int>.Read(aBinReader, out int aNumOfItems);

				for (int i = 0; i < aNumOfItems; i++) {
					SerializerValue<int>.Read(aBinReader, out int aIndexValue);
					// A -1 index adds a null item without reading data.
					V aData = (aIndexValue != -1) ? SerializerClass<V>.ReadData(aBinReader, aTypeVersionTable[aIndexValue].Version, aTypeVersionTable[aIndexValue].Type, out V _item) : null;
					aCollDef.Add(aData);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error reading collection data: " + aException.Message, aException);
			}
			return aCollection;
		}

		public static void Write(BinaryWriter aBinWriter, T aCollection) {
			try {
				// A null or empty collection writes two zero ints in place of the type table and
				// the count.
				if (aCollection != null && aCollection.Count > 0) {
					using (IEnumerator<V> lIter = aCollection.GetEnumerator()) {
						Dictionary<Type, IndexVersionItem> lTypeVersionTable = new Dictionary<Type, IndexVersionItem>();
						int lNumOfTypes = 0;
						while (lIter.MoveNext()) {
							V lItem = lIter.Current;
							if (!object.ReferenceEquals(lItem, null)) {
								IndexVersionItem lTypeVersionItem;
								// The index is the number of distinct types seen so far, and the
								// first item of a type fixes its version; e.g. items A, B, A, null
								// give table {A:0, B:1} and markers 0, 1, 0, -1.
								lTypeVersionItem.Index = lNumOfTypes;
								lTypeVersionItem.Version = lItem.CurVersion;
								Type lItemType = lItem.GetType();
								if (!lTypeVersionTable.ContainsKey(lItemType)) {
									lTypeVersionTable.Add(lItemType, lTypeVersionItem);
									lNumOfTypes++;
								}
							}
						}
						Serialization.WriteTypeTable(aBinWriter, lTypeVersionTable);
						// Reset restarts the walk; enumerators that do not support it throw
						// NotSupportedException, which is wrapped below.
						lIter.Reset();

						// The count includes null items, matching the -1 markers written for them.
						SerializerValue<int>.Write(aBinWriter, aCollection.Count);
						while (lIter.MoveNext()) {
							V lItem = lIter.Current;
							if (!object.ReferenceEquals(lItem, null)) {
								SerializerValue<int>.Write(aBinWriter, lTypeVersionTable[lItem.GetType()].Index);
								SerializerClass<V>.WriteData(aBinWriter, lItem);
							} else {
								SerializerValue<int>.Write(aBinWriter, -1);
							}
						}
					}
				} else {
					SerializerValue<int>.Write(aBinWriter, 0);
					SerializerValue<int>.Write(aBinWriter, 0);
				}
			} catch (Exception aException) {
				throw new SerializationException("Error writing data collection: " + aException.Message, aException);
			}
		}
	}
}
