// Stand-in for UnityEngine.GameObject: active state and components of one object in the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        internal bool self = true, inRoots, keep;

        // A new GameObject is a root of the scene.
        public GameObject(string name) : this(name, null)
        {
            Engine.roots.Add(this);
            inRoots = true;
        }

        // Outside the scene when parent is null (an asset, or a copy not placed yet).
        internal GameObject(string name, Transform parent)
        {
            m_name = name;
            // Each object made here gets a RectTransform as its first component, unlike Unity,
            // where a new GameObject gets a plain Transform unless a RectTransform is asked for.
            var t = new RectTransform { go = this };
            components.Add(t);
            if ((object)parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return self; }
        }

        public bool activeInHierarchy
        {
            get { return self && ((object)transform.parentT != null ? transform.parentT.gameObject.activeInHierarchy : inRoots); }
        }

        public void SetActive(bool value)
        {
            if (self == value)
                return;
            bool was = activeInHierarchy;
            self = value;
            Engine.Changed(this, was);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }
    }
}
