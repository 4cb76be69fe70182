// Stand-in for Unity: UnityWebRequest (GET); a real HttpClient request, with URL prefixes rewritten by the host setting (StandIn.UrlRewrites) instead of the native web stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal UnityWebRequest owner;
        string body;
        public string text { get { owner?.Poll(); return body; } internal set => body = value; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        internal override bool isDone => request.Poll();
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly string url;
        Task<(long code, string body, string error, string reason)> task;
        bool finished;
        long code;
        string err;
        Result outcome = Result.InProgress;

        UnityWebRequest(string url) { this.url = url; downloadHandler = new DownloadHandler { owner = this }; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public DownloadHandler downloadHandler { get; }
        public long responseCode { get { Poll(); return code; } }
        public string error { get { Poll(); return err; } }
        public Result result { get { Poll(); return outcome; } }

        internal static string Rewrite(string address)
        {
            foreach (var kv in StandIn.UrlRewrites.OrderByDescending(k => k.Key.Length))
                if (kv.Key.Length > 0 && address.StartsWith(kv.Key, StringComparison.Ordinal)) return kv.Value + address.Substring(kv.Key.Length);
            return address;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again.");
            task = StandIn.InternetReachable ? Send(Rewrite(url)) : Task.FromResult((0L, (string)null, "Cannot resolve destination host", (string)null));
            return new UnityWebRequestAsyncOperation { request = this };
        }

        async Task<(long, string, string, string)> Send(string address)
        {
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Get, address);
                foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using HttpResponseMessage response = await Client.SendAsync(message).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return ((long)response.StatusCode, body, null, response.ReasonPhrase);
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                return (0L, null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host", null);
            }
        }

        // The outcome is copied onto the request on the main thread, the first time someone looks after completion.
        internal bool Poll()
        {
            if (finished) return true;
            if (task == null || !task.IsCompleted) return false;
            finished = true;
            var (status, body, failure, reason) = task.Result;
            code = status;
            downloadHandler.text = body;
            if (failure != null) { err = failure; outcome = Result.ConnectionError; }
            else if (status >= 400) { err = "HTTP/1.1 " + status + " " + reason; outcome = Result.ProtocolError; }
            else outcome = Result.Success;
            return true;
        }
    }
}
