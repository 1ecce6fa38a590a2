// Stands in for the Unity engine's GameObject: components, activity, tags and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool dontDestroy;
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return active; }
        }

        // Prefabs (assets) are never active in the scene.
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; ; t = t.parent)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                    if (t.parent == null)
                    {
                        return !t.gameObject.isPrefab;
                    }
                }
            }
        }

        public void SetActive(bool value)
        {
            if (value != active)
            {
                bool was = activeInHierarchy;
                active = value;
                Engine.ActiveChanged(this, was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // A RectTransform takes the place of the Transform, as in Unity.
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Transform t = c as Transform;
            if (t != null)
            {
                t.gameObject = this;
                t.TakePlaceOf(transform);
                components[0] = t;
                transform.destroyed = true;
                transform = t;
                return t;
            }
            Attach(c);
            Serialized.FillDefaults(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Engine.Wake(b);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // Calls the method on every MonoBehaviour of an active object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed)
                {
                    // A name that no script of the object defines is passed over without a log
                    // here, unlike Unity, whose default SendMessage option logs an error when
                    // nothing receives the message.
                    Engine.Send(b, methodName, value);
                }
            }
        }

        /// <summary>
        /// Any tag string is searched for here, so a tag that is not defined gives null, unlike
        /// Unity, which throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
