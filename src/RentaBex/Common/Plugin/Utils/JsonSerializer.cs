using System.Text.Json;

namespace RentaBex.Common.Plugin.Utils
{
    /// <summary>
    /// Reads an object from JSON text, public fields included.
    /// </summary>
    public static class JsonSerializer
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string aJson)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(aJson, s_Options);
        }
    }
}
