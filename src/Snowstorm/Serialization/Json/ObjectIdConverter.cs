/*
 * Converts an ObjectId to and from a JSON object with its three integer parts under separate
 * fields; member results are merged with += so a problem in any field carries into the returned
 * result.
 */
using FullSerializer;
using org.bson.types;
using System;
using System.Collections.Generic;

namespace Snowstorm.Serialization.Json
{
	public class ObjectIdConverter : fsDirectConverter<ObjectId>
	{
		private const string IncrementField = "_inc";
		private const string MachineIdField = "_machine";
		private const string TimeField = "_time";

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ObjectId model)
		{
			fsResult result = fsResult.Success;

			result += DeserializeMember<int>(data, IncrementField, out model._inc);
			result += DeserializeMember<int>(data, MachineIdField, out model._machine);
			result += DeserializeMember<int>(data, TimeField, out model._time);

			return result;
		}

		protected override fsResult DoSerialize(ObjectId model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;

			result += SerializeMember<int>(serialized, IncrementField, model._inc);
			result += SerializeMember<int>(serialized, MachineIdField, model._machine);
			result += SerializeMember<int>(serialized, TimeField, model._time);

			return result;
		}

		/// <summary>
		/// A freshly generated id serves only as the starting instance; DoDeserialize then
		/// overwrites all three parts from the data.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		{
			return ObjectId.GenerateNewId();
		}
	}
}
