// Stand-in for BestHTTP: JSON.Json, decoding to Dictionary<string, object>, List<object>, string, double, bool and null (parsing handed on to System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;

namespace BestHTTP.JSON
{
    public static class Json
    {
        public static object Decode(string json, ref bool success)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json ?? string.Empty))
                {
                    object result = ToObject(document.RootElement);
                    success = true;
                    return result;
                }
            }
            catch (JsonException)
            {
                success = false;
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        table[property.Name] = ToObject(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
