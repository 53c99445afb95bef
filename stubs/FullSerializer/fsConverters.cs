// Stand-in for FullSerializer: fsBaseConverter, fsDirectConverter and fsDirectConverter<TModel>, custom (de)serializers of one type.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// Unlike the library, fsBaseConverter here has no RequestCycleSupport or
    /// RequestInheritanceSupport hooks and no CheckType or CheckKey helpers, and fsSerializer picks
    /// a converter only by an exact ModelType match.
    /// </summary>
    public abstract class fsBaseConverter
    {
        public fsSerializer Serializer;

        public virtual object CreateInstance(fsData data, Type storageType)
        {
            return Activator.CreateInstance(storageType, true);
        }

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, string name, T value)
        {
            fsData memberData;
            fsResult result = Serializer.TrySerialize(typeof(T), value, out memberData);
            if (result.Succeeded)
            {
                data[name] = memberData;
            }
            return result;
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, string name, out T value)
        {
            fsData memberData;
            if (!data.TryGetValue(name, out memberData))
            {
                value = default(T);
                return fsResult.Fail("Unable to find member \"" + name + "\"");
            }
            object storage = null;
            fsResult result = Serializer.TryDeserialize(memberData, typeof(T), ref storage);
            value = storage == null ? default(T) : (T)storage;
            return result;
        }
    }

    public abstract class fsDirectConverter : fsBaseConverter
    {
        public abstract Type ModelType { get; }
    }

    public abstract class fsDirectConverter<TModel> : fsDirectConverter
    {
        public override Type ModelType
        {
            get { return typeof(TModel); }
        }

        public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            Dictionary<string, fsData> dict = new Dictionary<string, fsData>();
            fsResult result = DoSerialize((TModel)instance, dict);
            serialized = new fsData(dict);
            return result;
        }

        public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary)
            {
                return fsResult.Fail(GetType().Name + " expected a dictionary but got " + fsJsonPrinter.CompressedJson(data));
            }
            TModel model = (TModel)instance;
            fsResult result = DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);
    }
}
