// Stand-in for FullSerializer: fsSerializer, object <-> fsData through Newtonsoft.Json with FullSerializer's member rules and the added direct converters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullSerializer
{
    /// <summary>
    /// Json.NET maps the objects, so unlike the library no $type, $id or $ref metadata is written,
    /// storageType is ignored when serializing, and enums come out as numbers rather than names;
    /// converters take part only through the adapter below.
    /// </summary>
    public class fsSerializer
    {
        private static readonly string[] s_metadataKeys = { "$ref", "$id", "$type", "$version" };

        private readonly List<fsDirectConverter> m_converters = new List<fsDirectConverter>();
        private readonly JsonSerializer m_json;

        public fsSerializer()
        {
            m_json = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new MemberRules() });
            m_json.Converters.Add(new DirectConverterAdapter(this));
        }

        /// <summary>
        /// Converters that are not direct converters are rejected here, while the library also
        /// accepts fsConverter.
        /// </summary>
        public void AddConverter(fsBaseConverter converter)
        {
            converter.Serializer = this;
            fsDirectConverter direct = converter as fsDirectConverter;
            if (direct == null)
            {
                throw new ArgumentException("Only direct converters are supported: " + converter.GetType());
            }
            m_converters.Insert(0, direct);
        }

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            return TrySerialize(typeof(T), instance, out data);
        }

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try
            {
                data = instance == null ? fsData.Null : fsJsonTokens.FromToken(JToken.FromObject(instance, m_json));
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = fsData.Null;
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object storage = instance;
            fsResult result = TryDeserialize(data, typeof(T), ref storage);
            if (result.Succeeded)
            {
                instance = (T)storage;
            }
            return result;
        }

        /// <summary>
        /// A new object is always built: the instance passed in is replaced rather than filled as
        /// the library does, and it stays unchanged on failure.
        /// </summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                result = fsJsonTokens.ToToken(data).ToObject(storageType, m_json);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        public static void StripDeserializationMetadata(ref fsData data)
        {
            if (data.IsDictionary && data.AsDictionary.ContainsKey("$content"))
            {
                data = data.AsDictionary["$content"];
            }
            if (data.IsDictionary)
            {
                foreach (string key in s_metadataKeys)
                {
                    data.AsDictionary.Remove(key);
                }
            }
        }

        internal fsDirectConverter FindConverter(Type type)
        {
            return m_converters.FirstOrDefault(c => c.ModelType == type);
        }

        // Public fields, fields marked [SerializeField] and auto-properties with a getter and setter; [NonSerialized] left out.
        private sealed class MemberRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.Name.Contains("k__BackingField") && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        {
                            members.Add(field);
                        }
                    }
                    foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        bool auto = type.GetField("<" + property.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null;
                        if (auto && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                        {
                            members.Add(property);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        private sealed class DirectConverterAdapter : JsonConverter
        {
            private readonly fsSerializer m_owner;

            public DirectConverterAdapter(fsSerializer owner)
            {
                m_owner = owner;
            }

            public override bool CanConvert(Type objectType)
            {
                return m_owner.FindConverter(objectType) != null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                fsData data;
                m_owner.FindConverter(value.GetType()).TrySerialize(value, out data, value.GetType()).AssertSuccess();
                fsJsonTokens.ToToken(data).WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                fsData data = fsJsonTokens.FromToken(token);
                fsDirectConverter converter = m_owner.FindConverter(objectType);
                object instance = existingValue ?? converter.CreateInstance(data, objectType);
                // A failed converter result becomes an exception here, which TryDeserialize turns
                // back into a failure that carries only the exception message.
                converter.TryDeserialize(data, ref instance, objectType).AssertSuccess();
                return instance;
            }
        }
    }
}
