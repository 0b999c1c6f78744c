/*
 * A lazily created, single-instance event bus. Listeners register under an event name as either a
 * no-argument Action or an Action<object>, sharing one list per name, and BroadcastMessage calls
 * them in registration order, handing the payload only to those that take it. Unregistering
 * removes an equal delegate; GameEvents holds the event names.
 */
using System;
using System.Collections.Generic;

namespace BELNEZA.Events
{
    public static class GameEvents
    {
        public const string ON_GAME_MODE_READY = "ON_GAME_MODE_READY";
        public const string ON_HAIL_MENU_FADE_IN_COMPLETE = "ON_HAIL_MENU_FADE_IN_COMPLETE";
        public const string ON_CURRENT_TOURNAMENT_TIMER_ENDED = "ON_CURRENT_TOURNAMENT_TIMER_ENDED";
        public const string ON_USER_STAT_CHANGED = "ON_USER_STAT_CHANGED";
    }

    /// <summary>
    /// Listeners by event name, with or without the event's payload.
    /// </summary>
    public class GameEventsManager
    {
        private static GameEventsManager _instance;
        private readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static GameEventsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameEventsManager();
                }
                return _instance;
            }
        }

        public void RegisterListener(string eventName, Action<object> listener)
        {
            Add(eventName, listener);
        }

        public void RegisterListener(string eventName, Action listener)
        {
            Add(eventName, listener);
        }

        public void UnregisterListener(string eventName, Action<object> listener)
        {
            Remove(eventName, listener);
        }

        public void UnregisterListener(string eventName, Action listener)
        {
            Remove(eventName, listener);
        }

        /// <summary>
        /// Calls the event's listeners in the order they registered; those that take a payload get
        /// data.
        /// </summary>
        public void BroadcastMessage(string eventName, object data = null)
        {
            List<Delegate> listeners;
            // An event nobody has registered for is ignored.
            if (!_listeners.TryGetValue(eventName, out listeners))
            {
                return;
            }
            // A copy is iterated, so listeners that register or unregister mid-broadcast neither
            // break the loop nor change who is called this time.
            foreach (Delegate listener in listeners.ToArray())
            {
                // Only the two RegisterListener overloads reach Add, so anything that is not a
                // plain Action is an Action<object>.
                if (listener is Action plain)
                {
                    plain();
                }
                else
                {
                    ((Action<object>)listener)(data);
                }
            }
        }

        private void Add(string eventName, Delegate listener)
        {
            if (!_listeners.ContainsKey(eventName))
            {
                _listeners[eventName] = new List<Delegate>();
            }
            _listeners[eventName].Add(listener);
        }

        private void Remove(string eventName, Delegate listener)
        {
            if (_listeners.ContainsKey(eventName))
            {
                // List.Remove drops only the first equal entry, so a listener registered twice
                // stays registered once; an emptied list is kept.
                _listeners[eventName].Remove(listener);
            }
        }
    }
}
