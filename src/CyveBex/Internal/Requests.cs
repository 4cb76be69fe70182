/*
 * HTTP GET requests run as coroutines on CyveBexBehaviour. A network or HTTP error goes to
 * onError, any other answer to onSuccess; both receive the finished request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace CyveBexSdk.Internal
{
    public static class Requests
    {
        /// <summary>
        /// Returns at once. The request runs as a coroutine on CyveBexBehaviour's instance, which
        /// must already exist, and one of the callbacks runs when the request finishes.
        /// </summary>
        public static void Get(string url, Dictionary<string, string> headers, Action<UnityWebRequest> onSuccess,
                               Action<UnityWebRequest> onError)
        {
            CyveBexBehaviour.InvokeCoroutine(GetRoutine(url, headers, onSuccess, onError));
        }

        private static IEnumerator GetRoutine(string url, Dictionary<string, string> headers,
                                              Action<UnityWebRequest> onSuccess, Action<UnityWebRequest> onError)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            // Headers may be null, and then the request is sent without extra headers.
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
            }

            yield return request.SendWebRequest();

            // Any result other than Success, whether a connection or a protocol error, goes to
            // onError; a null callback is skipped.
            if (request.result != UnityWebRequest.Result.Success)
            {
                if (onError != null) onError(request);
            }
            else
            {
                if (onSuccess != null) onSuccess(request);
            }
        }
    }
}
