/*
 * Defines the base node of a small JSON library and its parser. The defaults here make every node
 * answer reads with empty results, so indexing a node of the wrong kind gives null rather than
 * throwing; subclasses override what they hold. Parse walks the text once with a shared index
 * through ParseValue, which recurses for objects and arrays and uses ParseString for keys and
 * string values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Base of every node. A value is kept as its text; the As* properties read and write that text.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem)
        {
            Add(null, aItem);
        }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return null; }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }
        public virtual void Serialize(System.IO.BinaryWriter aWriter) { }

        public int AsInt
        {
            // A missing or non-numeric value gives 0; for example, a key read through a
            // JSONLazyCreator has Value "" and so AsInt 0.
            get { int v; int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public float AsFloat
        {
            get { float v; float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public double AsDouble
        {
            get { double v; double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public bool AsBool
        {
            get { bool v; bool.TryParse(Value, out v); return v; }
            set { Value = value ? "true" : "false"; }
        }

        public static implicit operator JSONNode(string aValue)
        {
            return new JSONData(aValue);
        }
        public static implicit operator string(JSONNode aNode)
        {
            // A null node converts to null rather than to "".
            return aNode == null ? null : aNode.Value;
        }

        // A placeholder for a missing value counts as null.
        public static bool operator ==(JSONNode a, object b)
        {
            // This lets node["key"] == null detect a missing key even though the indexer returned
            // a placeholder object. All other comparisons are by reference, so two nodes with
            // equal text are not ==.
            if (b == null && a is JSONLazyCreator)
                return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText ?? "")
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Objects become JSONClass, arrays JSONArray, strings (unescaped) JSONData; numbers, true, false
        /// and null become JSONData holding their text.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            return ParseValue(aJSON, ref i);
        }

        private static char Peek(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
            // '\0' marks the end of the text; callers treat it as an unexpected character, so
            // truncated input ends in a FormatException.
            return i < s.Length ? s[i] : '\0';
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            char c = Peek(s, ref i);
            if (c == '{' || c == '[')
            {
                JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
                char end = c == '{' ? '}' : ']';
                i++;
                while (Peek(s, ref i) != end)
                {
                    string key = null;
                    if (c == '{')
                    {
                        key = ParseString(s, ref i);
                        if (Peek(s, ref i) != ':')
                            throw new FormatException("JSON: ':' expected at " + i);
                        i++;
                    }
                    node[key] = ParseValue(s, ref i);
                    // Commas are skipped when present but are not required between members.
                    if (Peek(s, ref i) == ',')
                        i++;
                }
                // Steps over the closing brace or bracket.
                i++;
                return node;
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref i));
            int start = i;
            // Numbers, true, false and null are kept as the raw token, read up to the next
            // delimiter or whitespace: in "[12, true]" the tokens are "12" and "true".
            while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i]))
                i++;
            if (i == start)
                throw new FormatException("JSON: value expected at " + i);
            return new JSONData(s.Substring(start, i - start));
        }

        private static string ParseString(string s, ref int i)
        {
            if (Peek(s, ref i) != '"')
                throw new FormatException("JSON: string expected at " + i);
            var sb = new StringBuilder();
            for (i++; s[i] != '"'; i++)
            {
                char c = s[i];
                if (c == '\\')
                {
                    c = s[++i];
                    int k = "bfnrt".IndexOf(c);
                    if (k >= 0)
                        c = "\b\f\n\r\t"[k];
                    else if (c == 'u')
                    {
                        c = (char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber);
                        // Moves to the last hex digit; the loop's i++ then steps past it.
                        i += 4;
                    }
                }
                sb.Append(c);
            }
            // Steps over the closing quote.
            i++;
            return sb.ToString();
        }
    }
}
