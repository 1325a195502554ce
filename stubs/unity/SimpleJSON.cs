/*
 * Stand-in for the SimpleJSON library: only the members the scripts call, with the parsing handed on
 * to System.Text.Json. A missing key or index reads as null.
 */
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement.Clone()); }
    }

    public class JSONNode
    {
        readonly JsonElement element;
        internal JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key]
        {
            // A missing key gives a real null here, so indexing further on it throws; SimpleJSON
            // instead returns a placeholder node that equals null and can itself be indexed.
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? new JSONNode(v) : null; }
        }

        public JSONNode this[int index]
        {
            get { return index >= 0 && index < Count ? new JSONNode(element.ValueKind == JsonValueKind.Array ? element[index] : element.EnumerateObject().ElementAt(index).Value) : null; }
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0; }
        }

        public string Value
        {
            get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Null ? null : element.GetRawText(); }
        }

        public static implicit operator string(JSONNode node) { return node?.Value; }
        public static bool operator ==(JSONNode a, object b) { return b == null ? a is null : ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return element.GetRawText(); }
    }
}
