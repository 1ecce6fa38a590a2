// Stand-in for MiniJSON (MiniJSON.Json): hands on to Newtonsoft.Json and returns MiniJSON's shapes:
// Dictionary<string,object>, List<object>, long, double, bool, string and null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Null for null or malformed text, as MiniJSON gives.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                var reader = new JsonTextReader(new StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Newtonsoft writes other objects member by member. MiniJSON writes any value that is not
        /// a dictionary, list, string, number, bool or char as its ToString text.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.String:
                    return token.Value<string>();
                default:
                    return null;
            }
        }
    }
}
