/*
 * Serializer type for dictionaries whose keys and values have no serializer constraints.
 */
using System.Collections.Generic;

namespace Allalor.Igloo.SaveGame.Serialization {
	public sealed class SerializerDictOfValueValue<T, K, V> : Serialization
	where T : class, IDictionary<K, V>, new()
	{
		public SerializerDictOfValueValue() { }
	}
}
