// Stand-ins for the MiniJSON, Facebook.MiniJSON and SimpleJSON helpers, handing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MiniJSON {
    public static class Json {
        /// <summary>
        /// Goes through System.Text.Json, so an object that is not a dictionary or list is written
        /// from its public properties, where MiniJSON writes its ToString() as a string.
        /// </summary>
        public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
        /// <summary>
        /// A null string throws ArgumentNullException here, since only JsonException is caught,
        /// whereas MiniJSON returns null for null input.
        /// </summary>
        public static object Deserialize(string json) {
            try { return ToPlain(JsonNode.Parse(json)); } catch (JsonException) { return null; }
        }
        internal static object ToPlain(JsonNode node) {
            switch (node) {
                case null: return null;
                case JsonObject o: return o.ToDictionary(p => p.Key, p => ToPlain(p.Value));
                case JsonArray a: return a.Select(ToPlain).ToList();
                default:
                    JsonElement e = node.GetValue<JsonElement>();
                    switch (e.ValueKind) {
                        case JsonValueKind.String: return e.GetString();
                        case JsonValueKind.True: return true;
                        case JsonValueKind.False: return false;
                        case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                        default: return null;
                    }
            }
        }
    }
}

namespace Facebook.MiniJSON {
    public static class Json {
        public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
    }
}

namespace SimpleJSON {
    public class JSONNode {
        readonly JsonNode node;
        JSONNode(JsonNode node) { this.node = node; }
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
        public virtual JSONNode this[string aKey] { get { return new JSONNode((node as JsonObject)?[aKey]); } }
        public virtual JSONNode this[int index] { get { return new JSONNode((node as JsonArray)?[index]); } }
        public virtual string Value {
            get {
                if (node is JsonValue v) return v.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
                return node == null ? "" : node.ToJsonString();
            }
        }
        public virtual int AsInt { get { int.TryParse(Value, out int i); return i; } }
        public virtual float AsFloat { get { float.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f); return f; } }
        public virtual bool AsBool { get { bool.TryParse(Value, out bool b); return b || Value == "1"; } }
        public virtual IEnumerable<JSONNode> Childs {
            get {
                if (node is JsonArray a) return a.Select(n => new JSONNode(n)).ToList();
                if (node is JsonObject o) return o.Select(p => new JSONNode(p.Value)).ToList();
                return new JSONNode[0];
            }
        }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public override string ToString() { return Value; }
    }
}
