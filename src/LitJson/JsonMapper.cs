// Stand-in for LitJson's JsonMapper: ToObject<T> hands the text on to System.Text.Json, reading public fields
// (the config structs have no properties), skipping comments and trailing commas as LitJson does.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>
        /// Built once and shared; System.Text.Json caches type metadata per options instance, so
        /// reusing it avoids rebuilding that metadata.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };

        public static T ToObject<T>(string json)
        {
            // A null string throws ArgumentNullException; malformed JSON throws JsonException.
            return JsonSerializer.Deserialize<T>(json, _options);
        }
    }
}
