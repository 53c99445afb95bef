// Stand-in for BestHTTP: JSON.Json, decoding to Dictionary<string, object>, List<object>, string, double, bool and null (parsing handed on to System.Text.Json).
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
                    object result = MiniJSON.Json.ToObject(document.RootElement, false);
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
    }
}
