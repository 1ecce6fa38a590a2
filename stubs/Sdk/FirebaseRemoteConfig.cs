// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): a fetch completes at once and
// serves the values of the local JSON file FirebaseRemoteConfig.LocalFile (host option
// --remote-config), else none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        // Engine-only: path of a JSON object of key -> value; null = no values.
        public static string LocalFile;

        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            fetched = new Dictionary<string, string>();
            if (LocalFile != null)
            {
                foreach (var property in JObject.Parse(File.ReadAllText(LocalFile)).Properties())
                {
                    fetched[property.Name] = property.Value.Type == JTokenType.String ? (string)property.Value : property.Value.ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            active = fetched;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            active.TryGetValue(key, out value);
            return new ConfigValue { StringValue = value ?? string.Empty };
        }
    }
}
