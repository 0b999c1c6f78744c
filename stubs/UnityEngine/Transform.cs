// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): parenting and positions. A
// position here is the parent's position plus the local one (no rotation or scale); a rect's
// anchored position is its local position, as with centred anchors.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// SetParent here also adds or removes the object from EngineHost.Roots, which Unity's
    /// Transform has no counterpart for.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public int childCount
        {
            get { return _children.Count; }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws its own UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            gameObject.ChangeHierarchy(() =>
            {
                if (parent != null)
                {
                    parent._children.Remove(this);
                }
                else
                {
                    EngineHost.Roots.Remove(gameObject);
                }
                parent = newParent;
                if (newParent != null)
                {
                    newParent._children.Add(this);
                }
                else if (!destroyed)
                {
                    EngineHost.Roots.Add(gameObject);
                }
            });
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Size, anchors and pivot are only stored here; in Unity changing them reshapes or moves
        /// the rect.
        /// </summary>
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
