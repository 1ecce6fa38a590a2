// Stands in for the Unity engine's UnityEvent: runtime listeners (AddListener) and the persistent
// ones a scene or prefab wires (engine-only AddPersistentListener), which Instantiate copies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        internal List<(Object target, string methodName, object[] args)> persistentCalls = new List<(Object, string, object[])>();
        UnityAction listeners;

        // Engine-only: a listener as the scene would wire it, calling target's method with args.
        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            persistentCalls.Add((target, methodName, args));
        }

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void RemoveListener(UnityAction call)
        {
            listeners -= call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        // Persistent listeners first (a destroyed target is skipped), then the runtime ones.
        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target)
                {
                    MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .First(m => m.Name == call.methodName && m.GetParameters().Length == call.args.Length);
                    try
                    {
                        method.Invoke(call.target, call.args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            if (listeners != null)
            {
                listeners();
            }
        }
    }
}
