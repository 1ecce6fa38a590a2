using System;
using UnityEngine.Events;

namespace EllaNex.FirebaseSDK
{
    /// <summary>
    /// A dynamic link the game answers: actions run when an opened link equals url.
    /// </summary>
    [Serializable]
    public class FirebaseDeepLink
    {
        public string url;
        public UnityEvent actions = new UnityEvent();
    }
}
