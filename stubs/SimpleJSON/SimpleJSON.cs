/*
 * Stand-in for SimpleJSON: read-only nodes over System.Text.Json's JsonElement. A missing key or
 * index gives an empty node whose Value is "".
 */
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonElement _element;

        internal JSONNode(JsonElement element) { _element = element; }

        public static JSONNode Parse(string json) { return Wrap(JsonSerializer.Deserialize<JsonElement>(json)); }

        static JSONNode Wrap(JsonElement e) { return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e); }

        /// <summary>
        /// These indexers are read-only here, while SimpleJSON's indexers also accept assignment.
        /// </summary>
        public JSONNode this[int index]
        {
            get
            {
                bool has = _element.ValueKind == JsonValueKind.Array && index >= 0 && index < _element.GetArrayLength();
                return has ? Wrap(_element[index]) : new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                if (_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out JsonElement v)) return Wrap(v);
                return new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (_element.ValueKind)
                {
                    case JsonValueKind.String: return _element.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null: return "";
                    default: return _element.GetRawText();
                }
            }
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element) { }

        /// <summary>
        /// In this stub only arrays have Count, while SimpleJSON gives every JSONNode a Count.
        /// </summary>
        public int Count { get { return _element.GetArrayLength(); } }
    }
}
