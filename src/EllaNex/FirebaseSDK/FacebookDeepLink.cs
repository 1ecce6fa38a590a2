using System;
using UnityEngine.Events;

namespace EllaNex.FirebaseSDK
{
    /// <summary>
    /// A Facebook app link the game answers: actions run when the opened link contains url.
    /// </summary>
    [Serializable]
    public class FacebookDeepLink
    {
        public string url;
        public UnityEvent actions = new UnityEvent();
    }
}
