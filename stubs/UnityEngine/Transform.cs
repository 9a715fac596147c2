// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy; Find and GetChild create the blank children a prefab would hold.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// World position here is just the sum of local positions up the chain. Unity also applies
        /// the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return (object)parentT == null ? localPosition : parentT.position + localPosition; }
            set
            {
                var p = (object)parentT == null ? Vector3.zero : parentT.position;
                localPosition = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        List<Transform> Siblings
        {
            get { return (object)parentT != null ? parentT.children : Engine.roots.ConvertAll(g => g.transform); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            var pos = position;
            if ((object)parentT != null)
                parentT.children.Remove(this);
            Engine.roots.Remove(gameObject);
            parentT = parent;
            gameObject.inRoots = (object)parent == null;
            if (gameObject.inRoots)
                Engine.roots.Add(gameObject);
            else
                parent.children.Add(this);
            if (worldPositionStays)
                position = pos;
            Engine.Changed(gameObject, was);
        }

        /// <summary>
        /// Any missing path part creates a blank child by that name, so this never returns null,
        /// unlike Unity's Find.
        /// </summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                t = t.children.Find(c => c.name == part) ?? new GameObject(part, t).transform;
            return t;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        /// <summary>
        /// An out-of-range index adds children named by their index until it exists, where Unity
        /// throws.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (children.Count <= index)
                new GameObject(children.Count.ToString(), this);
            return children[index];
        }

        public void SetAsLastSibling()
        {
            if ((object)parentT == null)
            {
                Engine.roots.Remove(gameObject);
                Engine.roots.Add(gameObject);
            }
            else
            {
                parentT.children.Remove(this);
                parentT.children.Add(this);
            }
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect
        {
            get { return new Rect { size = sizeDelta }; }
        }
    }
}
