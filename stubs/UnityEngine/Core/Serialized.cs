// Stands in for the Unity engine's serialization, as far as it shows at run time: Instantiate copies
// the serialized fields into new components, and a component added as a scene or prefab would hold
// it gets the defaults its serialized data would give (empty strings, arrays, lists, UnityEvents).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        // Clones a GameObject hierarchy (or the one holding a component) and wakes the clone; a
        // reference to an object inside the original hierarchy points at its clone.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(source, map, made);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                    Behaviour from = pair.Key as Behaviour;
                    if (from != null)
                    {
                        ((Behaviour)pair.Value).isEnabled = from.isEnabled;
                    }
                }
            }
            root.name = source.name + "(Clone)";
            Vector3 world = source.transform.position;
            root.transform.Attach(parent);
            if (worldPositionStays)
            {
                root.transform.position = position ?? world;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            Engine.WakeAll(made);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(source.name);
            made.Add(go);
            go.tag = source.tag;
            go.active = source.active;
            if (source.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            go.transform.CopyValues(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map, made).transform.Attach(go.transform);
            }
            return go;
        }

        // The fields Unity serializes: public or [SerializeField], not static, readonly or
        // [NonSerialized], declared below the engine's base classes.
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldsByType.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                }
                fieldsByType[type] = fields = list.ToArray();
            }
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object copy;
                if (TryCopy(f.GetValue(from), f.FieldType, map, out copy))
                {
                    f.SetValue(to, copy);
                }
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object clone;
            return (object)o != null && map.TryGetValue(o, out clone) ? clone : o;
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        // A [Serializable] type of the game or the engine (not the runtime's own, like Dictionary),
        // or any UnityEvent (Button.ButtonClickedEvent and the like).
        static bool IsSerializable(Type type)
        {
            return (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly) || typeof(UnityEvent).IsAssignableFrom(type);
        }

        // False for a type Unity does not serialize (the clone keeps its own initial value).
        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                copy = Remap((Object)value, map);
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && type.Assembly == typeof(Object).Assembly))
            {
                return true;
            }
            if (!type.IsArray && !IsList(type) && !IsSerializable(type))
            {
                return false;
            }
            // A null array, list, UnityEvent or [Serializable] class value stays null in the clone
            // in this stub, whereas Unity's serializer cannot keep null for such a field and gives
            // the clone an empty array or list or a new default instance.
            if (value == null)
            {
                return true;
            }
            UnityEvent unityEvent = value as UnityEvent;
            if (unityEvent != null)
            {
                UnityEvent eventCopy = (UnityEvent)Activator.CreateInstance(value.GetType(), true);
                foreach (var call in unityEvent.persistentCalls)
                {
                    object[] args = call.args.Select(a => a is Object ? Remap((Object)a, map) : a).ToArray();
                    eventCopy.persistentCalls.Add((Remap(call.target, map), call.methodName, args));
                }
                copy = eventCopy;
                return true;
            }
            if (type.IsArray || IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = (IList)value;
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item;
                    if (!TryCopy(items[i], element, map, out item))
                    {
                        return false;
                    }
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                copy = list;
                return true;
            }
            copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return true;
        }

        // Null serialized fields get what deserialized data would hold.
        internal static void FillDefaults(object obj, int depth = 0)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || depth > 7)
                {
                    continue;
                }
                Type type = f.FieldType;
                if (type == typeof(string))
                {
                    f.SetValue(obj, "");
                }
                else if (type.IsArray)
                {
                    f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsList(type))
                {
                    f.SetValue(obj, Activator.CreateInstance(type));
                }
                else if (type.IsClass && IsSerializable(type))
                {
                    object value = Activator.CreateInstance(type, true);
                    FillDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }
    }
}
