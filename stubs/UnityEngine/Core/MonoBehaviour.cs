// Stands in for the Unity engine's MonoBehaviour: a game script. The frame loop (Engine) sends its
// messages (Awake, OnEnable, Start, Update, ...) by name and runs its coroutines and Invoke calls.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.routine == routine);
        }

        // Stops only the coroutines started by this name.
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        // Calls the method after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }
}
