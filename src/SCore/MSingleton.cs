/*
 * Reads MonoBehaviourSingleton<T>.Instance, the scene's T or null, without subclassing it.
 */
using UnityEngine;

namespace SCore
{
    public class MSingleton<T> where T : MonoBehaviour
    {
        public static T Instance
        {
            get { return MonoBehaviourSingleton<T>.Instance; }
        }
    }
}
