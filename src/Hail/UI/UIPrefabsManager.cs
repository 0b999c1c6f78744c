using System.Collections.Generic;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// Loads the UI prefabs and sprites from Resources.
    /// </summary>
    public static class UIPrefabsManager
    {
        private static readonly Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();

        /// <summary>
        /// Gives the prefab itself, or a new instance of it when instantiate is set. A cached
        /// prefab is reused by every later load of its path. An instance that starts inactive runs
        /// its Awake only once it is first activated; unless keepCloneName is set it carries the
        /// prefab's own name. Null when nothing is found at the path.
        /// </summary>
        public static GameObject Load(string path, bool cache, bool instantiate, bool startInactive, bool keepCloneName)
        {
            GameObject prefab;
            if (!_cache.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(path);
                if (prefab != null && cache)
                {
                    _cache[path] = prefab;
                }
            }
            if (prefab == null || !instantiate)
            {
                return prefab;
            }
            prefab.SetActive(!startInactive);
            GameObject instance = Object.Instantiate(prefab);
            if (!keepCloneName)
            {
                instance.name = prefab.name;
            }
            return instance;
        }

        /// <summary>
        /// A new instance of the prefab, as its T component.
        /// </summary>
        public static T Load<T>(string path, bool cache = false, bool startInactive = false, bool keepCloneName = false) where T : Component
        {
            GameObject instance = Load(path, cache, true, startInactive, keepCloneName);
            return instance == null ? null : instance.GetComponent<T>();
        }

        public static Sprite LoadSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
