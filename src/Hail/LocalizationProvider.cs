using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Hail
{
    /// <summary>
    /// The game's strings, from the Localization text asset.
    /// </summary>
    public static class LocalizationProvider
    {
        private static Dictionary<string, string> _strings;

        /// <summary>
        /// An unknown key comes back as itself.
        /// </summary>
        public static string Localize(string key)
        {
            if (_strings == null)
            {
                _strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
            }
            string text;
            return _strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
