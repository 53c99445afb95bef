/*
 * Serializer type for dictionaries with keys of any type and serializable struct values.
 */
using System;
using System.Collections.Generic;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfValueStruct<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	where V : struct, IEquatable<V>, ISerializable<V>
	{
		public SerializerDictOfValueStruct() { }
	}
}
