// JSON replacement: SimpleJson's node tree (JSONNode, JSONClass, JSONArray, JSONData) as the client calls it;
// parsing goes through System.Text.Json's JsonDocument, printing is compact; numbers keep their text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public static class JSON
    {
        /// <summary>
        /// Returns null when the text is not JSON.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            try
            {
                using (var document = JsonDocument.Parse(text, new JsonDocumentOptions { MaxDepth = 512 }))
                    return FromElement(document.RootElement);
            }
            catch (JsonException)
            {
                // The client also writes strings in single quotes ("{'bid':'…'}", "[{'e':'usr.png'}]").
                if (text.IndexOf('\'') < 0)
                {
                    return null;
                }
                try
                {
                    using (var document = JsonDocument.Parse(DoubleQuoted(text), new JsonDocumentOptions { MaxDepth = 512 }))
                        return FromElement(document.RootElement);
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The text with its single-quoted strings written in double quotes.
        /// </summary>
        static string DoubleQuoted(string text)
        {
            var result = new StringBuilder(text.Length);
            var quote = '\0';
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quote == '\0')
                {
                    if (c == '"' || c == '\'')
                    {
                        quote = c;
                        c = '"';
                    }
                }
                else if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    // An escaped single quote needs no escape inside double quotes.
                    if (text[i] != '\'')
                    {
                        result.Append(c);
                    }
                    result.Append(text[i]);
                    continue;
                }
                else if (c == quote)
                {
                    quote = '\0';
                    c = '"';
                }
                else if (c == '"')
                {
                    result.Append('\\');
                }
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// The bytes are UTF-8 JSON text.
        /// </summary>
        public static JSONNode Parse(byte[] bytes)
        {
            return Parse(Encoding.UTF8.GetString(bytes));
        }

        static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var property in element.EnumerateObject())
                        obj[property.Name] = FromElement(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in element.EnumerateArray())
                        array.Add(FromElement(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString());
                case JsonValueKind.Number:
                    return new JSONData(element.GetRawText(), JSONData.Kind.Number);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(element.GetRawText(), JSONData.Kind.Bool);
                default:
                    return new JSONData(string.Empty, JSONData.Kind.Null);
            }
        }
    }

    /// <summary>
    /// A missing key (or index) reads as a node that compares equal to null, gives "" for Value,
    /// 0 or false for the numbers, null for AsObject and an empty array for AsArray.
    /// </summary>
    public class JSONNode : IEnumerable<JSONNode>
    {
        internal static JSONNode Missing()
        {
            return new JSONData(string.Empty, JSONData.Kind.Missing);
        }

        public virtual JSONNode this[string key]
        {
            get { return Missing(); }
            // Assigning a key on a node that is not an object throws here; in SimpleJSON a missing
            // key's node creates the object and attaches it to its parent, so a chain like
            // node["a"]["b"] = x through a missing "a" fails here.
            set { throw new InvalidOperationException("Not a JSON object"); }
        }

        public virtual JSONNode this[int index]
        {
            get { return Missing(); }
        }

        public virtual string Value
        {
            get { return string.Empty; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual bool ContainsKey(string key)
        {
            return false;
        }

        public virtual IEnumerable<string> GetKeys()
        {
            return new string[0];
        }

        protected virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int AsInt
        {
            // A decimal such as "1.5" gives 1 here, going through AsLong and AsDouble;
            // SimpleJSON's AsInt gives 0 for text that is not an integer, and parses with the
            // current culture rather than the invariant one.
            get { return (int)AsLong; }
        }

        public uint AsUInt
        {
            get { return (uint)AsLong; }
        }

        public long AsLong
        {
            get
            {
                long result;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;
                return (long)AsDouble;
            }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        public double AsDouble
        {
            get
            {
                double result;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        /// <summary>
        /// Setting it changes a value node in place.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool result;
                // Text that is neither "true" nor "false" is true here only when it reads as a
                // nonzero number, so "0" and "" give false; SimpleJSON gives true for any nonempty
                // text.
                return bool.TryParse(Value, out result) ? result : AsDouble != 0;
            }
            set { SetBool(value); }
        }

        internal virtual void SetBool(bool value)
        {
            throw new InvalidOperationException("Not a JSON value");
        }

        public virtual JSONArray AsArray
        {
            get { return null; }
        }

        public virtual JSONClass AsObject
        {
            get { return null; }
        }

        /// <summary>
        /// Compact JSON text, object keys in the order they were set.
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            Write(text, false);
            return text.ToString();
        }

        /// <summary>
        /// Compact JSON text with the keys of every object in ordinal order.
        /// </summary>
        public string ToSortedString()
        {
            var text = new StringBuilder();
            Write(text, true);
            return text.ToString();
        }

        internal virtual void Write(StringBuilder text, bool sorted)
        {
        }

        internal virtual bool IsNull
        {
            get { return false; }
        }

        internal static void WriteString(StringBuilder text, string value)
        {
            text.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': text.Append("\\\""); break;
                    case '\\': text.Append("\\\\"); break;
                    case '\n': text.Append("\\n"); break;
                    case '\r': text.Append("\\r"); break;
                    case '\t': text.Append("\\t"); break;
                    case '\b': text.Append("\\b"); break;
                    case '\f': text.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            text.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            text.Append(c);
                        break;
                }
            }
            text.Append('"');
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONData(value);
        }

        public static implicit operator string(JSONNode node)
        {
            // An object or an array as a string is its JSON text ("[" + node + "]" when sending).
            if (node is JSONClass || node is JSONArray)
            {
                // SimpleJSON converts an object or an array to "" instead.
                return node.ToString();
            }
            return node == null ? null : node.Value;
        }

        public static implicit operator JSONNode(int value)
        {
            return new JSONData(value.ToString(CultureInfo.InvariantCulture), JSONData.Kind.Number);
        }

        /// <summary>
        /// A missing node and a JSON null equal null; a string compares with Value; other nodes
        /// compare by reference.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            // A JSON null equals null here, and a string compares with Value; SimpleJSON compares
            // by reference except for a missing key against null, so node == "x" is false there.
            if (b == null || (b is JSONNode && ((JSONNode)b).IsNull))
                return ReferenceEquals(a, null) || a.IsNull;
            if (ReferenceEquals(a, null))
                return false;
            if (b is string)
                return a.Value == (string)b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }
    }

    public class JSONData : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null, Missing }

        string _value;
        Kind _kind;

        /// <summary>
        /// A null string is a JSON null.
        /// </summary>
        public JSONData(string value)
        {
            _value = value ?? string.Empty;
            _kind = value == null ? Kind.Null : Kind.String;
        }

        internal JSONData(string value, Kind kind)
        {
            _value = value;
            _kind = kind;
        }

        public override string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Reading a missing key as an array gives an empty array, so a loop over it runs zero times.
        /// </summary>
        public override JSONArray AsArray
        {
            // The array is detached, so items added to it are lost; SimpleJSON's missing-key node
            // adds the array it returns to its parent, and likewise an object for AsObject, which
            // gives null here.
            get { return _kind == Kind.Missing ? new JSONArray() : null; }
        }

        internal override bool IsNull
        {
            get { return _kind == Kind.Null || _kind == Kind.Missing; }
        }

        internal override void SetBool(bool value)
        {
            _value = value ? "true" : "false";
            _kind = Kind.Bool;
        }

        internal override void Write(StringBuilder text, bool sorted)
        {
            // Numbers and booleans are written bare; SimpleJSON's JSONData writes every value as a
            // quoted string.
            if (_kind == Kind.String)
                WriteString(text, _value);
            else if (IsNull)
                text.Append("null");
            else
                text.Append(_value);
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> _items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < _items.Count ? _items[index] : Missing(); }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public void Add(JSONNode item)
        {
            _items.Add(item);
        }

        public override JSONArray AsArray
        {
            get { return this; }
        }

        protected override IEnumerable<JSONNode> Children
        {
            get { return _items; }
        }

        internal override void Write(StringBuilder text, bool sorted)
        {
            text.Append('[');
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                    text.Append(',');
                _items[i].Write(text, sorted);
            }
            text.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> _items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode value;
                return _items.TryGetValue(key, out value) ? value : Missing();
            }
            set { _items[key] = value; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override bool ContainsKey(string key)
        {
            return _items.ContainsKey(key);
        }

        /// <summary>
        /// A copy, so the object may be changed while the keys are walked.
        /// </summary>
        public override IEnumerable<string> GetKeys()
        {
            return new List<string>(_items.Keys);
        }

        public override JSONClass AsObject
        {
            get { return this; }
        }

        protected override IEnumerable<JSONNode> Children
        {
            get { return _items.Values; }
        }

        internal override void Write(StringBuilder text, bool sorted)
        {
            var keys = new List<string>(_items.Keys);
            if (sorted)
                keys.Sort(StringComparer.Ordinal);
            text.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                    text.Append(',');
                WriteString(text, keys[i]);
                text.Append(':');
                _items[keys[i]].Write(text, sorted);
            }
            text.Append('}');
        }
    }
}
