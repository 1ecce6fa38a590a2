// Stands in for part of the Unity engine: web requests (WWW, UnityWebRequest). Nothing
// leaves this machine: an http(s) URL is answered by the server stand-in
// (Stubs.Servers.GameServers), any other URL (file:// or a path) reads the file. Answers are ready
// at once; the requests can still be yielded in a coroutine.
using System;
using System.IO;
using System.Net;
using System.Text;
using Stubs.Servers;

namespace UnityEngine
{
    static class WebAnswer
    {
        internal static ServerAnswer Fetch(string url, byte[] postData)
        {
            ServerAnswer answer;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // Unity does not consult internetReachability before sending; here NotReachable
                // alone makes every http(s) request fail with status 0.
                answer = Application.internetReachability == NetworkReachability.NotReachable
                    ? new ServerAnswer { status = 0, error = "Cannot resolve destination host" }
                    : GameServers.Answer(url, postData);
            }
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                answer = File.Exists(path)
                    ? new ServerAnswer { status = 200, bytes = File.ReadAllBytes(path) }
                    : new ServerAnswer { status = 0, error = "Couldn't open file " + path };
            }
            if (answer.text == null)
            {
                answer.text = answer.bytes != null ? Encoding.UTF8.GetString(answer.bytes).TrimStart('\uFEFF') : "";
            }
            if (answer.bytes == null)
            {
                answer.bytes = Encoding.UTF8.GetBytes(answer.text);
            }
            if (answer.error == null && answer.status >= 400)
            {
                answer.error = answer.status.ToString();
            }
            return answer;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly ServerAnswer answer;

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            answer = WebAnswer.Fetch(url, postData);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return answer.error; }
        }

        public string text
        {
            get { return answer.text; }
        }

        // A new texture each time; data that is no image gives an 8x8 one.
        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(8, 8);
                texture.LoadImage(answer.bytes);
                return texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(answer.bytes);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        /// <summary>
        /// Does nothing here; in Unity disposing releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;

        public string text
        {
            get { return bytes == null ? null : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        readonly UnityWebRequest webRequest;

        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public override bool keepWaiting
        {
            get { return !webRequest.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public DownloadHandler downloadHandler;

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest();
            request.url = uri;
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation Send()
        {
            ServerAnswer answer = WebAnswer.Fetch(url, null);
            error = answer.error;
            if (downloadHandler != null)
            {
                downloadHandler.bytes = answer.bytes;
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Empty here; in Unity it releases the request's resources, its download handler included
        /// by default.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
