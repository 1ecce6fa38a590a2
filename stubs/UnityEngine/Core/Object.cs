// Stands in for the Unity engine's UnityEngine.Object: names, lifetime (Destroy ends an object after
// the frame; a destroyed object equals null and is false), Instantiate and DontDestroyOnLoad.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public string name
        {
            get { return NameHolder().objectName; }
            set { NameHolder().objectName = value; }
        }

        // A component's name is its GameObject's.
        internal virtual Object NameHolder()
        {
            return this;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // Ends the object after the current frame's updates, or t seconds (scaled time) from now.
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                Engine.DestroyLater(obj, t);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialized.Clone(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Serialized.Clone(original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Serialized.Clone(original, parent, true, position, rotation);
        }

        // The first live object of the scene, active, with a T.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A target that is neither a GameObject nor a Component fails this cast with
            // InvalidCastException in this stub, whereas Unity's DontDestroyOnLoad accepts any
            // Object, such as a ScriptableObject.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }
    }
}
