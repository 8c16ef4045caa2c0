// Stand-in for SimpleJSON's JSONNode / JSON (imported by the game as LitJson): read-only nodes over System.Text.Json.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public class JSONNode
    {
        // A missing key or index gives a node that reads as null / 0 and indexes further into nothing.
        static readonly JSONNode Missing = new JSONNode(default, false);
        readonly JsonElement _e;
        readonly bool _exists;

        internal JSONNode(JsonElement e, bool exists) { _e = e; _exists = exists; }

        JsonValueKind Kind { get { return _exists ? _e.ValueKind : JsonValueKind.Undefined; } }

        public JSONNode this[string key]
        {
            get { return Kind == JsonValueKind.Object && _e.TryGetProperty(key, out JsonElement v) ? new JSONNode(v, true) : Missing; }
        }

        public JSONNode this[int index]
        {
            get { return Kind == JsonValueKind.Array && index >= 0 && index < _e.GetArrayLength() ? new JSONNode(_e[index], true) : Missing; }
        }

        public int Count
        {
            get { return Kind == JsonValueKind.Array ? _e.GetArrayLength() : Kind == JsonValueKind.Object ? _e.EnumerateObject().Count() : 0; }
        }

        // Strings as they are, numbers and booleans as written in the JSON; null, missing, objects and arrays give null.
        public string Value
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.String: return _e.GetString();
                    case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return _e.GetRawText();
                    default: return null;
                }
            }
        }

        double AsDouble
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; }
        }

        public float AsFloat { get { return (float)AsDouble; } }

        public int AsInt { get { return (int)AsDouble; } }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(doc.RootElement.Clone(), true);
            }
        }
    }
}
