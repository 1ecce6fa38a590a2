// Stands in for the Unity engine's Component and Behaviour: a part of a GameObject, reaching the
// object's other parts; a Behaviour can be switched off (enabled).
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override Object NameHolder()
        {
            return gameObject;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        // A disabled behaviour gets no Update; its coroutines go on.
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    MonoBehaviour b = this as MonoBehaviour;
                    if (b != null)
                    {
                        Engine.EnabledChanged(b);
                    }
                }
            }
        }
    }
}
