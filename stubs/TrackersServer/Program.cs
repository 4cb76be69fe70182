/*
 * Stand-in for the publisher's HTTP tracking endpoint: instead of storing tracking events, it listens
 * on 127.0.0.1 at the port given as its first argument, answers each GET with 200 and prints one line
 * per request: the event name and the other query parameters, decoded, in the order sent, e.g.
 *   fs_shown {bundle_id: x, data_source: t}
 * Other methods get 405 (or HttpListener's own answer). Runs until killed.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;

namespace TrackersServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: TrackersServer PORT");
                return 2;
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Tracking endpoint stand-in listening on http://127.0.0.1:{0}/", port);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                if (request.HttpMethod == "GET")
                {
                    Console.WriteLine(Describe(HttpUtility.ParseQueryString(request.Url.Query)));
                    response.StatusCode = 200;
                }
                else
                {
                    // HttpListener may already have answered a malformed request itself (411).
                    try { response.StatusCode = 405; } catch (ObjectDisposedException) { continue; }
                }

                response.Close();
            }
        }

        /// <summary>
        /// "event_name {key: value, ...}"; the event name reads "(none)" when the query has none.
        /// </summary>
        private static string Describe(NameValueCollection query)
        {
            string eventName = query["event_name"] ?? "(none)";
            StringBuilder sb = new StringBuilder(eventName).Append(" {");
            bool first = true;
            foreach (string key in query.AllKeys)
            {
                if (key == "event_name") continue;
                if (!first) sb.Append(", ");
                sb.Append(key).Append(": ").Append(query[key]);
                first = false;
            }

            return sb.Append('}').ToString();
        }
    }
}
