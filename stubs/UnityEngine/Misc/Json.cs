// Stands in for part of the Unity engine: JsonUtility. Like Unity it maps public and
// [SerializeField] fields only (no properties); the reading is handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<Type> types = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    types.Insert(0, t);
                }
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (Type t in types)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsResolver(), DateParseHandling = DateParseHandling.None };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
