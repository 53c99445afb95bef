/*
 * Serializer type for dictionaries whose keys and values are both serializable structs, over a
 * constructible reference-type IDictionary.
 */
using System;
using System.Collections.Generic;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfStructStruct<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	where K : struct, IEquatable<K>, ISerializable<K>
	where V : struct, ISerializable<V>, IEquatable<V>
	{
		public SerializerDictOfStructStruct() { }
	}
}
