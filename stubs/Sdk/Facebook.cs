// Stand-in for the Facebook SDK (Facebook.Unity): sign-in, app requests and app links answered from
// local state. Nothing in the game starts a login, so the player is logged in as the local user the
// host names (FB.LocalUserId, host option --fb-user), else logged out.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    class LocalResult : IAppRequestResult, IAppLinkResult
    {
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string Url { get; set; }

        public LocalResult(Dictionary<string, object> result)
        {
            ResultDictionary = result;
            RawResult = JsonConvert.SerializeObject(result);
        }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        // Null while logged out, as in the SDK.
        public static AccessToken CurrentAccessToken
        {
            get
            {
                if (FB.LocalUserId == null)
                {
                    return null;
                }
                return new AccessToken { UserId = FB.LocalUserId, TokenString = "local-token-" + FB.LocalUserId };
            }
        }
    }

    // Engine-only: an app request the game sent.
    public class SentAppRequest
    {
        public string requestId;
        public string message;
        public string[] to;
        public string data;
        public string title;
    }

    public static class FB
    {
        // Engine-only: the local user's id (host option --fb-user); null = logged out.
        public static string LocalUserId;
        // Engine-only: the link the app was opened with (set by the host); empty otherwise.
        public static string PendingAppLink = string.Empty;
        // Engine-only: the ids the player picks in the request dialog when the game names none.
        public static List<string> RequestRecipients = new List<string>();
        // Engine-only: every app request sent.
        public static List<SentAppRequest> SentRequests = new List<SentAppRequest>();

        public static bool IsLoggedIn
        {
            get { return LocalUserId != null; }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            var request = new SentAppRequest
            {
                requestId = (SentRequests.Count + 1).ToString(),
                message = message,
                to = (to ?? RequestRecipients).ToArray(),
                data = data,
                title = title
            };
            SentRequests.Add(request);
            var result = new Dictionary<string, object> { { "request", request.requestId } };
            if (request.to.Length > 0)
            {
                result["to"] = string.Join(",", request.to);
            }
            if (callback != null)
            {
                callback(new LocalResult(result));
            }
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            var url = PendingAppLink ?? string.Empty;
            callback(new LocalResult(new Dictionary<string, object> { { "url", url } }) { Url = url });
        }
    }
}
