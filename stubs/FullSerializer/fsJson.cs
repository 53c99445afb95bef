// Stand-in for FullSerializer: fsJsonParser and fsJsonPrinter (text handled by Newtonsoft.Json).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>
    /// Newtonsoft.Json reads and writes the text in place of the library's own parser and printer,
    /// so PrettyJson follows Newtonsoft's indented layout.
    /// </summary>
    public static class fsJsonParser
    {
        public static fsData Parse(string input)
        {
            fsData data;
            Parse(input, out data).AssertSuccess();
            return data;
        }

        public static fsResult Parse(string input, out fsData data)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    data = fsJsonTokens.FromToken(JToken.ReadFrom(reader));
                    return fsResult.Success;
                }
            }
            catch (JsonException e)
            {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data)
        {
            return fsJsonTokens.ToToken(data).ToString(Formatting.Indented);
        }

        public static string CompressedJson(fsData data)
        {
            return fsJsonTokens.ToToken(data).ToString(Formatting.None);
        }
    }

    internal static class fsJsonTokens
    {
        public static fsData FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, fsData> dict = new Dictionary<string, fsData>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = FromToken(property.Value);
                    }
                    return new fsData(dict);
                case JTokenType.Array:
                    List<fsData> list = new List<fsData>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(FromToken(item));
                    }
                    return new fsData(list);
                case JTokenType.Integer: return new fsData(token.Value<long>());
                case JTokenType.Float: return new fsData(token.Value<double>());
                case JTokenType.Boolean: return new fsData(token.Value<bool>());
                case JTokenType.Null:
                case JTokenType.Undefined: return fsData.Null;
                // Token kinds the library never makes, such as the Date, Guid or TimeSpan values
                // that JToken.FromObject yields in fsSerializer, become text through
                // JValue.ToString, which formats a DateTime by the current culture, unlike the
                // library's date converter.
                default: return new fsData(token.ToString());
            }
        }

        public static JToken ToToken(fsData data)
        {
            if (data == null || data.IsNull) return JValue.CreateNull();
            if (data.IsBool) return new JValue(data.AsBool);
            if (data.IsInt64) return new JValue(data.AsInt64);
            if (data.IsDouble) return new JValue(data.AsDouble);
            if (data.IsString) return new JValue(data.AsString);
            if (data.IsList)
            {
                JArray array = new JArray();
                foreach (fsData item in data.AsList) array.Add(ToToken(item));
                return array;
            }
            JObject obj = new JObject();
            foreach (KeyValuePair<string, fsData> pair in data.AsDictionary) obj[pair.Key] = ToToken(pair.Value);
            return obj;
        }
    }
}
