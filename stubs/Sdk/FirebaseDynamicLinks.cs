// Stand-in for Firebase Dynamic Links (Firebase.DynamicLinks): DynamicLinkReceived is raised when
// the host is told a link was opened (DynamicLinks.Open).
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url { get; internal set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        // Engine-only: the host calls this when a link was opened.
        public static void Open(string url)
        {
            if (DynamicLinkReceived != null)
            {
                var link = new ReceivedDynamicLink { Url = new Uri(url) };
                DynamicLinkReceived(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = link });
            }
        }
    }
}
