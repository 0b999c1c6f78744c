// Stand-in for UnityEngine.GameObject (Unity engine): an object of the scene with its components,
// its place in the hierarchy and its active state. A prefab or its child loaded by Resources is a
// blank placeholder: GetComponent<T>() adds a missing T, as if the prefab held it, with T's
// [SerializeField] GameObject and Component fields filled by new blank children, and its List and
// array fields by empty ones, before T's Awake.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private readonly bool _placeholder;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, true)
        {
        }

        internal GameObject(string name, bool placeholder, bool inScene)
        {
            this.name = name;
            _placeholder = placeholder;
            transform = placeholder ? new RectTransform() : new Transform();
            transform.Attach(this);
            _components.Add(transform);
            if (inScene)
            {
                EngineHost.Roots.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf)
                {
                    return false;
                }
                return transform.parent != null ? transform.parent.gameObject.activeInHierarchy : EngineHost.Roots.Contains(this);
            }
        }

        internal IEnumerable<Component> Components
        {
            get { return _components.ToArray(); }
        }

        public void SetActive(bool value)
        {
            ChangeHierarchy(() => _activeSelf = value);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            if (_placeholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                // Unity returns null when the object lacks the component. Here only a placeholder
                // does otherwise: it adds the missing T, so GetComponent on a loaded prefab never
                // returns null for a concrete component type.
                return (T)(object)AddComponent(typeof(T));
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            _components.Add(component);
            if (_placeholder)
            {
                FillSerializedFields(component);
            }
            if (activeInHierarchy)
            {
                component.Activate();
            }
            return component;
        }

        private void FillSerializedFields(Component component)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool reference = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
                    bool list = field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                    if (!(reference || list || field.FieldType.IsArray) || field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (!reference)
                    {
                        field.SetValue(component, list ? Activator.CreateInstance(field.FieldType) : Array.CreateInstance(field.FieldType.GetElementType(), 0));
                        continue;
                    }
                    GameObject child = new GameObject(field.Name, true, false);
                    child.transform.SetParent(transform, false);
                    field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)child : child.AddComponent(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Runs a change of the hierarchy or of an active state, then sends Awake/OnEnable or
        /// OnDisable to each object below this one whose activeInHierarchy it turned.
        /// </summary>
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> objects = new List<GameObject>();
            Collect(objects);
            List<bool> before = objects.ConvertAll(o => o.activeInHierarchy);
            change();
            for (int i = 0; i < objects.Count; i++)
            {
                if (before[i] == objects[i].activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in objects[i]._components.ToArray())
                {
                    if (before[i])
                    {
                        component.Deactivate();
                    }
                    else if (objects[i].activeInHierarchy)
                    {
                        component.Activate();
                    }
                }
            }
        }

        internal void Collect(List<GameObject> objects)
        {
            objects.Add(this);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Collect(objects);
            }
        }

        internal override void DestroyObject()
        {
            List<GameObject> objects = new List<GameObject>();
            Collect(objects);
            ChangeHierarchy(() => destroyed = true);
            foreach (GameObject obj in objects)
            {
                foreach (Component component in obj._components)
                {
                    component.Remove();
                }
                obj.destroyed = true;
            }
            transform.SetParent(null, false);
            EngineHost.Roots.Remove(this);
        }

        internal void RemoveComponent(Component component)
        {
            _components.Remove(component);
        }

        /// <summary>
        /// Copies the hierarchy with its components' serialized fields; a field that points into
        /// the original hierarchy points to the same place in the copy.
        /// </summary>
        internal GameObject Clone()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(map, name + "(Clone)");
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is MonoBehaviour original)
                {
                    CopySerializedFields(original, (MonoBehaviour)pair.Value, map);
                }
            }
            clone.ChangeHierarchy(() => EngineHost.Roots.Add(clone));
            return clone;
        }

        private GameObject CloneHierarchy(Dictionary<Object, Object> map, string cloneName)
        {
            GameObject clone = new GameObject(cloneName, _placeholder, false);
            clone._activeSelf = _activeSelf;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component component in _components)
            {
                if (component != transform)
                {
                    // The copy starts from its constructor's state. Unity's Instantiate copies
                    // every component's serialized state, but below only MonoBehaviour fields are
                    // copied. So a cloned Image, CanvasGroup, text or Animation keeps none of the
                    // original's values, and the clone's Transform is a new one.
                    Component copy = (Component)Activator.CreateInstance(component.GetType());
                    copy.Attach(clone);
                    clone._components.Add(copy);
                    map[component] = copy;
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                child.CloneHierarchy(map, child.name).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        private static void CopySerializedFields(MonoBehaviour original, MonoBehaviour copy, Dictionary<Object, Object> map)
        {
            for (Type type = original.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                    {
                        object value = field.GetValue(original);
                        // The value is assigned as it is, so a List or array field is the same
                        // instance in the original and the copy, where Unity's Instantiate gives
                        // the copy its own. A reference to an object outside the copied hierarchy
                        // stays unchanged, as it does in Unity.
                        field.SetValue(copy, value is Object obj && map.ContainsKey(obj) ? map[obj] : value);
                    }
                }
            }
        }
    }
}
