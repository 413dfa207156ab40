// Stand-in for Boomlagoon JSON (Boomlagoon.JSON): hands on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        JsonElement root;

        public static JSONObject Parse(string text)
        {
            try { return new JSONObject { root = JsonDocument.Parse(text).RootElement }; }
            catch (JsonException) { return null; }
        }

        public string GetString(string key) =>
            root.ValueKind == JsonValueKind.Object && root.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    }
}
