// Stand-in for CYQ.Data.Tool.JsonSplit (CYQ.Data library): JSON syntax check through System.Text.Json.
using System.Text.Json;

namespace CYQ.Data.Tool
{
    public static class JsonSplit
    {
        // True when the text is one well-formed JSON object or array.
        public static bool IsJson(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    JsonValueKind kind = doc.RootElement.ValueKind;
                    return kind == JsonValueKind.Object || kind == JsonValueKind.Array;
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
