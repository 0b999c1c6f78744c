// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine (Unity engine). The
// engine's messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy) are sent
// by name, as Unity sends them, to the methods a component declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private bool _awake;

        public GameObject gameObject { get; private set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal bool IsEnabled
        {
            get { return !(this is Behaviour behaviour) || behaviour.enabled; }
        }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        internal void Activate()
        {
            if (!_awake)
            {
                _awake = true;
                Send("Awake");
            }
            if (IsEnabled && gameObject.activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (_awake && IsEnabled)
            {
                Send("OnDisable");
            }
        }

        internal override void DestroyObject()
        {
            if (gameObject.activeInHierarchy)
            {
                Deactivate();
            }
            Remove();
            gameObject.RemoveComponent(this);
        }

        internal void Remove()
        {
            if (_awake && !destroyed)
            {
                Send("OnDestroy");
            }
            destroyed = true;
        }

        internal void Send(string message)
        {
            if (destroyed)
            {
                return;
            }
            (Type, string) key = (GetType(), message);
            if (!Messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                Messages[key] = method;
            }
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                if (!value && gameObject.activeInHierarchy)
                {
                    Deactivate();
                }
                _enabled = value;
                if (value && gameObject.activeInHierarchy)
                {
                    Activate();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield at once, then one step a frame; an IEnumerator
        /// that it yields runs to its end first. Nothing runs on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
            {
                EngineHost.Coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal MonoBehaviour Owner { get; private set; }

        /// <summary>
        /// Returns false once the routine has ended.
        /// </summary>
        internal bool Step()
        {
            while (_routines.Count > 0)
            {
                IEnumerator routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                }
                else
                {
                    // Any yielded value that is not an IEnumerator, null included, resumes the
                    // routine on the next frame. In Unity a WaitForSeconds waits its time, but
                    // here it waits one frame like any other such value.
                    return true;
                }
            }
            return false;
        }
    }
}
