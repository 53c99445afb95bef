/*
 * Wraps a single shared fsSerializer, created in the static constructor with an ObjectIdConverter
 * added, to turn objects into JSON text and back. Each call passes the serializer's result to
 * AssertSuccess, which throws when serialization or deserialization fails.
 */
using FullSerializer;

namespace Snowstorm.Serialization.Json
{
	/// <summary>
	/// JSON Serializer based on fsSerializer.
	/// </summary>
	public static class Json
	{
		static Json()
		{
			Serializer = new fsSerializer();
			Serializer.AddConverter(new ObjectIdConverter());
		}

		/// <summary>
		/// Public, so converters added elsewhere apply to every later call.
		/// </summary>
		public static fsSerializer Serializer { get; private set; }

		public static string ToJson<T>(T obj, bool prettyPrint = false, bool stripMetaData = true) where T : class
		{
			fsData data;
			Serializer.TrySerialize(obj, out data).AssertSuccess();

			// When stripMetaData is true, the type and reference entries the serializer adds are
			// removed before printing.
			if (stripMetaData)
				fsSerializer.StripDeserializationMetadata(ref data);

			return (prettyPrint) ? fsJsonPrinter.PrettyJson(data) : fsJsonPrinter.CompressedJson(data);
		}

		public static T FromJson<T>(string json) where T : class
		{
			var data = fsJsonParser.Parse(json);
			T deserialized = null;
			Serializer.TryDeserialize(data, ref deserialized).AssertSuccess();
			return deserialized;
		}

		public static object FromJson(string json, System.Type objectType)
		{
			var data = fsJsonParser.Parse(json);
			object deserialized = null;
			Serializer.TryDeserialize(data, objectType, ref deserialized).AssertSuccess();
			return deserialized;
		}
	}
}
