// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object, with Unity's
// null rules: a destroyed object compares equal to null and is false as a bool.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroys at once, where Unity waits for the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyObject();
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component component)
            {
                return Instantiate(component.gameObject).GetComponent<T>();
            }
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        internal virtual void DestroyObject()
        {
            destroyed = true;
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }
    }
}
