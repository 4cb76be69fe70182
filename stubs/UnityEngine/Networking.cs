// Stand-in for Unity: UnityWebRequest (GET); a real HttpClient request, with URL prefixes rewritten by the host setting (StandIn.UrlRewrites) instead of the native web stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        internal override bool isDone => request.Poll();
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Every request here gives up after 30 seconds; a Unity UnityWebRequest has a timeout of 0
        /// by default, which means it never times out.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly string url;
        Task<Result> task;
        bool finished;
        Result outcome = Result.InProgress;

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public void SetRequestHeader(string name, string value) => headers[name] = value;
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
            // When the host marks the internet as unreachable, the request fails at once with
            // ConnectionError and nothing is sent; Unity does not check reachability before it
            // sends.
            task = StandIn.InternetReachable ? Send(Rewrite(url)) : Task.FromResult(Result.ConnectionError);
            return new UnityWebRequestAsyncOperation { request = this };
        }

        async Task<Result> Send(string address)
        {
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Get, address);
                foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using HttpResponseMessage response = await Client.SendAsync(message).ConfigureAwait(false);
                return (int)response.StatusCode >= 400 ? Result.ProtocolError : Result.Success;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                return Result.ConnectionError;
            }
        }

        // The outcome is copied onto the request on the main thread, the first time someone looks after completion.
        internal bool Poll()
        {
            if (finished) return true;
            if (task == null || !task.IsCompleted) return false;
            finished = true;
            outcome = task.Result;
            return true;
        }
    }
}
