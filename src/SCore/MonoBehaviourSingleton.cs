using UnityEngine;

namespace SCore
{
    /// <summary>
    /// Instance is the live object of type T in the scene, or null while none exists. Subclasses
    /// keep their own Awake and Start, so the object is looked up rather than registered.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed object compares equal to null, so it is looked up again.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
