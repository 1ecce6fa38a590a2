/*
 * Static helpers that run coroutines on the singleton instance, so code that is not a
 * MonoBehaviour can delay a call, wait for a condition or defer a callback.
 */
using System;
using System.Collections;
using SCore;
using UnityEngine;
using UnityEngine.Serialization;

namespace EllaNex
{
    public class CoroutineManager : MonoBehaviourSingleton<CoroutineManager>
    {
        /// <summary>
        /// Hides the inherited method; the cast reaches the instance method and stops every
        /// coroutine running on this manager.
        /// </summary>
        public new static void StopAllCoroutines()
        {
            ((MonoBehaviour)Instance).StopAllCoroutines();
        }
        
        public static void StartIEnumerator(IEnumerator iEnumerator)
        {
            Instance.StartCoroutine(iEnumerator);
        }

        /// <summary>
        /// Stopping works only with the same enumerator object that was started; null is ignored.
        /// </summary>
        public static void StopIEnumerator(IEnumerator iEnumerator)
        {
            if (iEnumerator == null)
                return;

            Instance.StopCoroutine(iEnumerator);
        }

        public static void InvokeWithDelay(Action action, float delay)
        {
            StartIEnumerator(DelayInvoker(action, delay));
        }

        public static void WaitUntil(Func<bool> predicate, Action action)
        {
            StartIEnumerator(Waiter(predicate, action));
        }

        public static void InvokeInNextFrame(Action callback)
        {
            StartIEnumerator(NextFrameInvoker(callback));
        }
        
        /// <summary>
        /// Resumes after the current frame has finished rendering.
        /// </summary>
        private static IEnumerator NextFrameInvoker(Action callback)
        {
            yield return new WaitForEndOfFrame();
            callback();
        }

        private static IEnumerator Waiter(Func<bool> predicate, Action action)
        {
            yield return new WaitUntil(predicate);
            action();
        }

        /// <summary>
        /// Uses unscaled real time, so the delay still elapses when Time.timeScale is 0.
        /// </summary>
        private static IEnumerator DelayInvoker(Action action, float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            action();
        }
    }
}
