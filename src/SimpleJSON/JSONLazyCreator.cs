using System;

namespace SimpleJSON
{
    /// <summary>
    /// Stands for a value that is not there (a missing key or index): it is == null, reads as empty,
    /// and writing through it puts the new value into its parent.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Parent;
        private string m_Key;

        public JSONLazyCreator(JSONNode aParent)
        {
            m_Parent = aParent;
        }
        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            m_Parent = aParent;
            m_Key = aKey;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { Add(null, value); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override string Value
        {
            set { m_Parent.Add(m_Key, new JSONData(value)); }
        }

        // With a key the new value is an object, without one an array.
        public override void Add(string aKey, JSONNode aItem)
        {
            JSONNode tmp = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
            tmp.Add(aKey, aItem);
            m_Parent.Add(m_Key, tmp);
        }
    }
}
