// Stands in for the Unity engine, which is not rebuilt: the transform hierarchy. A world position is
// the parent's world position plus the local one; there is no rotation or scale of children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        internal List<Transform> Siblings => parent == null ? Host.roots : parent.children;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Siblings.Remove(this);
            Place(parent);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        internal void Place(Transform parent)
        {
            parentTransform = parent;
            Siblings.Add(this);
        }

        // Takes the place of another transform in the hierarchy.
        internal void Take(Transform old)
        {
            parentTransform = old.parent;
            Siblings[Siblings.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            localPosition = old.localPosition;
        }
    }

    // Anchors stretch over the parent, so the size is the parent's plus the offsets.
    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Rect rect
        {
            get
            {
                Rect outer = parent is RectTransform p ? p.rect : new Rect { width = Screen.width, height = Screen.height };
                return new Rect { width = outer.width + offsetMax.x - offsetMin.x, height = outer.height + offsetMax.y - offsetMin.y };
            }
        }
    }
}
