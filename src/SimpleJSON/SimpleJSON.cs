/*
 * Node types for a JSON tree. JSONArray wraps a list, JSONClass wraps a string-keyed dictionary,
 * and JSONData holds one value stored as text. Each type renders itself as compact text, as
 * indented text through ToString(prefix), and as a tagged binary stream through Serialize,
 * recursing into child nodes. Reads of missing array slots or object keys return a JSONLazyCreator
 * bound to the container instead of throwing. JSON.Parse hands text to JSONNode.Parse.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable<JSONNode>, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range reads, negatives included, return a JSONLazyCreator bound to this
                // array instead of throwing.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Any out-of-range index appends instead of throwing, e.g. with Count 3, writing
                // to [-1] or [3] both add a fourth item.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            // Arrays have no keys: string reads return a lazy creator, and string writes append
            // while ignoring the key.
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // The key is ignored, so Add always appends.
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            // A bad index yields null rather than an exception.
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // Returns the argument whether or not it was found; only the first matching entry is
            // removed.
            m_List.Remove(aNode);
            return aNode;
        }

        /// <summary>
        /// Childs yields items lazily from the list, so changing the array while iterating throws
        /// from the List enumerator.
        /// </summary>
        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        IEnumerator<JSONNode> IEnumerable<JSONNode>.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        /// <summary>
        /// The public struct enumerator lets foreach avoid boxing, while the explicit interface
        /// versions serve LINQ and generic callers.
        /// </summary>
        public List<JSONNode>.Enumerator GetEnumerator() { return m_List.GetEnumerator(); }
        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // A length above 2 means an item already follows "[ ", so every item except the
                // first gets a separator, e.g. "[ 1, 2 ]".
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }
        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // The separator is written before the newline, so items render as "[ \n   1, \n
                // 2\n]" with trailing commas on each line.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // The 4-byte item count follows the tag, and then each child writes its own tagged
            // form recursively.
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
    // End of JSONArray

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                // A missing key returns a lazy creator that holds this object and the key, never
                // null.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                // Works as an upsert: an existing key is overwritten and a new key is added.
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Index access follows dictionary enumeration order through ElementAt, which walks
                // from the start on each call. Out-of-range reads return null, unlike the array's
                // lazy creator.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                // Out-of-range index writes are silently ignored.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }


        public override void Add(string aKey, JSONNode aItem)
        {
            // A null or empty key is replaced by a fresh Guid string, so each such item is kept
            // under its own key. A repeated real key replaces the existing value.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            // Removing a missing key returns null.
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // First throws when no value matches, and the catch turns that into a null return.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Dict.GetEnumerator();
        }

        IEnumerator<KeyValuePair<string, JSONNode>> IEnumerable<KeyValuePair<string, JSONNode>>.GetEnumerator()
        {
            return m_Dict.GetEnumerator();
        }

        public Dictionary<string, JSONNode>.Enumerator GetEnumerator() { return m_Dict.GetEnumerator(); }

        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Starting from the one-character "{", any written pair pushes the length past 2,
                // so only later pairs get ", ", e.g. {"a":1, "b":2}.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }
        public override string ToString(string aPrefix)
        {
            string tmp = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            // Each pair is written as the key as a length-prefixed BinaryWriter string, followed
            // by the value's tagged form.
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }
    // End of JSONClass

    public class JSONData : JSONNode
    {
        /// <summary>
        /// Every value is held as text, including numbers and bools, which the typed constructors
        /// store through the base As* setters.
        /// </summary>
        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }
        public JSONData(float aData)
        {
            AsFloat = aData;
        }
        public JSONData(double aData)
        {
            AsDouble = aData;
        }
        public JSONData(bool aData)
        {
            AsBool = aData;
        }
        public JSONData(int aData)
        {
            AsInt = aData;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override string ToString()
        {
            // Quoting is decided by round trip. The value is read through AsInt, AsBool, AsDouble
            // and AsFloat in turn and written into a scratch node, and the text stays bare as soon
            // as one of them reproduces m_Data exactly. Text that matches none of them is quoted.
            var D = new JSONData(string.Empty);
            D.AsInt = AsInt;
            bool needQuote = true;
            if (D.m_Data == m_Data)
                needQuote = false;
            else
            {
                D.AsBool = AsBool;
                if (D.m_Data == m_Data)
                    needQuote = false;
                else
                {
                    D.AsDouble = AsDouble;
                    if (D.m_Data == m_Data)
                        needQuote = false;
                    else
                    {
                        D.AsFloat = AsFloat;
                        if (D.m_Data == m_Data)
                            needQuote = false;
                    }
                }
            }
            if (needQuote)
                return "\"" + Escape(m_Data) + "\"";
            else
                return Escape(m_Data);
        }
        public override string ToString(string aPrefix)
        {
            // The indented form quotes a value as the compact form does.
            return ToString();
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Uses the same round-trip test to choose a tag, in the order int, float, double,
            // bool, with plain text as the fallback. The order matters: text that survives the int
            // round trip is stored as an int before float is ever tried.
            var D = new JSONData(string.Empty);
            D.AsInt = AsInt;
            if (D.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.IntValue);
                aWriter.Write(AsInt);
                return;
            }
            D.AsFloat = AsFloat;
            if (D.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.FloatValue);
                aWriter.Write(AsFloat);
                return;
            }
            D.AsDouble = AsDouble;
            if (D.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.DoubleValue);
                aWriter.Write(AsDouble);
                return;
            }

            D.AsBool = AsBool;
            if (D.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.BoolValue);
                aWriter.Write(AsBool);
                return;
            }
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }
    // End of JSONData

    public static class JSON
    {
        /// <summary>
        /// Delegates parsing to JSONNode.Parse.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
