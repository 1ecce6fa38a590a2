using System.Collections;
using EllaNex;
using UnityEngine;

namespace SCore
{
    /// <summary>
    /// Runs a web request on the shared CoroutineManager. Success hands on the finished WWW, failure
    /// the error text.
    /// </summary>
    public static class WebRequestManager
    {
        public static void Request(string url, Callback.EventHandlerObject onSuccess, Callback.EventHandlerObject onError = null, float timeout = 10f, byte[] postData = null)
        {
            CoroutineManager.StartIEnumerator(Run(new WWW(url, postData), onSuccess, onError, timeout));
        }

        private static IEnumerator Run(WWW www, Callback.EventHandlerObject onSuccess, Callback.EventHandlerObject onError, float timeout)
        {
            // Counted in unscaled time, so a request still times out while the game is paused.
            float time = 0;
            while (!www.isDone && time < timeout)
            {
                time += Time.unscaledDeltaTime;
                yield return null;
            }

            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                if (onError != null)
                {
                    onError(www.isDone ? www.error : "Request timed out: " + www.url);
                }
            }
            else if (onSuccess != null)
            {
                onSuccess(www);
            }
        }
    }
}
