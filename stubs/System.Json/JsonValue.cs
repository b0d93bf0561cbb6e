// Stand-in for System.Json (a framework assembly on Xamarin.Android): JSON values, handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using Nodes = System.Text.Json.Nodes;

namespace System.Json
{
    public enum JsonType
    {
        String,
        Number,
        Object,
        Array,
        Boolean
    }

    /// <summary>A JSON value; JSON null is a null JsonValue.</summary>
    public class JsonValue
    {
        internal readonly Nodes.JsonNode Node;

        internal JsonValue(Nodes.JsonNode node)
        {
            Node = node;
        }

        public virtual JsonType JsonType
        {
            get {
                switch (Node.GetValueKind()) {
                    case Text.Json.JsonValueKind.Object: return JsonType.Object;
                    case Text.Json.JsonValueKind.Array: return JsonType.Array;
                    case Text.Json.JsonValueKind.String: return JsonType.String;
                    case Text.Json.JsonValueKind.Number: return JsonType.Number;
                    default: return JsonType.Boolean;
                }
            }
        }

        public static JsonValue Parse(string jsonString)
        {
            if (jsonString == null)
                throw new ArgumentNullException(nameof(jsonString));
            return From(Nodes.JsonNode.Parse(jsonString));
        }

        internal static JsonValue From(Nodes.JsonNode node)
        {
            if (node == null)
                return null;
            // An array becomes a plain JsonValue here, while System.Json parses it to a JsonArray
            // that can be indexed and counted.
            if (node is Nodes.JsonObject obj)
                return new JsonObject(obj);
            return new JsonValue(node);
        }

        public static implicit operator JsonValue(string value)
        {
            return value == null ? null : new JsonValue(Nodes.JsonValue.Create(value));
        }

        /// <summary>The string a JSON string holds; any other kind of value is an InvalidCastException.</summary>
        public static explicit operator string(JsonValue value)
        {
            if (value == null)
                return null;
            if (value.JsonType != JsonType.String)
                throw new InvalidCastException($"A JSON {value.JsonType} is not a string");
            return value.Node.GetValue<string>();
        }

        /// <summary>The value as JSON text.</summary>
        public override string ToString()
        {
            return Node.ToJsonString();
        }
    }

    /// <summary>
    /// Only enumeration is offered here; System.Json's JsonObject is an IDictionary&lt;string,
    /// JsonValue&gt; with an indexer, Count and ContainsKey.
    /// </summary>
    public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
    {
        internal JsonObject(Nodes.JsonObject node) : base(node)
        {
        }

        public override JsonType JsonType => JsonType.Object;

        public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator()
        {
            foreach (var pair in (Nodes.JsonObject)Node)
                yield return new KeyValuePair<string, JsonValue>(pair.Key, From(pair.Value));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
