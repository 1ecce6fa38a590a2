using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SCore
{
    /// <summary>
    /// UI strings from the language file Resources/Languages/{language}.json, a JSON object of
    /// key to text. Arguments fill {0}, {1}, ... in the text.
    /// </summary>
    public static class LanguageManager
    {
        public static string language = "en";

        private static Dictionary<string, string> strings;

        public static string Get(string key, params string[] args)
        {
            if (strings == null)
            {
                TextAsset asset = Resources.Load("Languages/" + language) as TextAsset;
                strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            }

            string value;
            if (!strings.TryGetValue(key, out value))
            {
                Debug.LogWarning("LanguageManager: no text for key " + key);
                return key;
            }

            if (args != null && args.Length > 0)
            {
                value = string.Format(value, args);
            }
            return value;
        }
    }
}
