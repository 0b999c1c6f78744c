using System;
using System.Collections.Generic;

namespace BELNEZA.Keystone.Services
{
    /// <summary>
    /// The game's services by the type they are asked for.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Null when none is registered.
        /// </summary>
        public static T Get<T>()
        {
            object service;
            return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }
}
