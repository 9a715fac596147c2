// Stand-in for UnityEngine.Object: names, destruction (a destroyed object equals null), Instantiate.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal string m_name = "";
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.go.m_name : m_name; }
            set { if (this is Component c) c.go.m_name = value; else m_name = value; }
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if ((object)go != null)
                go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent);
        }

        public static bool operator ==(Object x, Object y)
        {
            if ((object)y == null)
                return (object)x == null || x.destroyed;
            if ((object)x == null)
                return y.destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
