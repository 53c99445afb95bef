/*
 * Serializer type for dictionaries with serializable struct keys and values of any type.
 */
using System;
using System.Collections.Generic;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfStructValue<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	where K : struct, ISerializable<K>, IEquatable<K>
	{
		public SerializerDictOfStructValue() { }
	}
}
