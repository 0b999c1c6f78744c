using System;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// Hands the events of its object's animation clips on to the registered callbacks.
    /// </summary>
    public class UIAnimEventController : MonoBehaviour
    {
        private Action<string> _callbacks;

        public void RegisterCallback(Action<string> callback)
        {
            _callbacks += callback;
        }

        /// <summary>
        /// The clips' animation events call this with the event's name.
        /// </summary>
        public void OnAnimationEvent(string animEvent)
        {
            if (_callbacks != null)
            {
                _callbacks(animEvent);
            }
        }
    }
}
