/*
 * Asks the Facebook SDK for the app link once at start and runs the inspector-configured actions
 * of each link entry whose url text occurs in the received URL.
 */
using Facebook.Unity;
using UnityEngine;

namespace EllaNex.FirebaseSDK
{
    public class FacebookDeepLinksManager : MonoBehaviour
    {
        public FacebookDeepLink[] links;

        void Start()
        {
            FB.GetAppLink(DeepLinkCallback);
        }

        void Update()
        {

        }

        void DeepLinkCallback(IAppLinkResult result)
         {
            if(!string.IsNullOrEmpty(result.Url))
            {
                Debug.Log("FacebookDeepLinksManager:DeepLinkCallback " + result.Url);
                ProcessLink(result.Url);
            }

        }

        void ProcessLink(string url)
        {
            Debug.Log("FacebookDeepLinksManager:ProcessLink " + url);
            foreach (var link in links)
            {
                // Matches anywhere in the URL: an entry url "promo" fires for "open/promo?x=1",
                // and every matching entry fires, not just the first.
                int findPos = url.IndexOf(link.url);
                if(findPos!=-1)
                {
                    link.actions.Invoke();
                }
            }
        }
    }
}
