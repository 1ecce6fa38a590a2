// Stands in for the Unity engine's ScriptableObject: a data asset made in code (CreateInstance).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialized.FillDefaults(asset);
            return asset;
        }
    }
}
