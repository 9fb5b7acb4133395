// Stand-in for the Unity engine: WWW and UnityWebRequest, making the real request to the URL given
// (http(s) or file://) when it is sent; a texture takes its size from the image header.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    internal static class Fetch
    {
        /// <summary>
        /// Requests time out after ten seconds here, while Unity's UnityWebRequest has no timeout
        /// unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>Gets the bytes at a URL; on failure returns null and the error text.</summary>
        internal static byte[] Get(string url, out string error, out long code)
        {
            error = null; code = 0;
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) { code = 200; return File.ReadAllBytes(uri.LocalPath); }
                using (var response = client.GetAsync(uri).GetAwaiter().GetResult())
                {
                    code = (long)response.StatusCode;
                    byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) { error = "HTTP/1.1 " + code + " " + response.ReasonPhrase; }
                    return body;
                }
            }
            catch (Exception e) { error = e.GetBaseException().Message; return null; }
        }
    }

    /// <summary>The download is made at once and reported done from the next frame on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data;
        readonly int doneFrame = Time.frameCount + 1;
        /// <summary>
        /// The constructor blocks for the whole download, where Unity's WWW runs it in the
        /// background.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            data = Fetch.Get(url, out string e, out _);
            error = e;
        }
        public string url { get; }
        public string error { get; }
        public bool isDone { get { return Time.frameCount >= doneFrame; } }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8) { name = Path.GetFileName(url) };
                t.LoadImage(data);
                return t;
            }
        }
        public override bool keepWaiting { get { return !isDone; } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data { get { return bytes; } }
        public bool isDone { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() }; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// This blocks until the fetch ends and is already done when it returns, whereas Unity's
        /// returns at once and finishes in later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            byte[] body = Fetch.Get(url, out string e, out long code);
            error = e;
            responseCode = code;
            result = e == null ? Result.Success : code > 0 ? Result.ProtocolError : Result.ConnectionError;
            if (downloadHandler != null) { downloadHandler.bytes = body; downloadHandler.isDone = true; }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            StandInEngine.Delay(0f, op.Complete);
            return op;
        }
        public void Dispose() { }
    }
}
