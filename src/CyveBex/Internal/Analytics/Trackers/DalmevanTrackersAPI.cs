/*
 * Sends tracking events as HTTP GET requests. TrackersParams.ToString builds the query string, and
 * Track adds it to the base URL followed by the data source chosen by the crosspromo flag. Success
 * and failure are logged with the full URL and passed on to the optional callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using CyveBexSdk.Internal.GDPR;

namespace CyveBexSdk.Internal.Analytics.Trackers
{
    public static class DalmevanTrackersAPI
    {
        private const string TAG = "DalmevanTrackersAPI";
        private const string BaseUrl = "https://trackers.analytics.example/";

        private const string Token = "YOUR_TRACKERS_TOKEN";
        private const string DataSource = "&data_source=" + Token;
        
        private const string TokenCrossPromo = "YOUR_CROSS_PROMO_TRACKERS_TOKEN";
        private const string DataSourceCrossPromo = "&data_source=" + TokenCrossPromo;

        public static void Track(TrackersParams data, Action onSuccess, Action onError, bool crosspromo = false)
        {
            // The query string from ToString starts with "?", so the data source that follows
            // begins with "&". For example, fs_shown with a single bundle_id "x" gives BaseUrl +
            // "?event_name=fs_shown&bundle_id=x&data_source=" + token.
            var url = BaseUrl + data + (!crosspromo ? DataSource : DataSourceCrossPromo);
            Requests.Get(url, null, (request) =>
            {
                DalmevanLog.Log(TAG, "Successfully tracked: " + url);
                if (onSuccess != null) onSuccess();
            },(request) =>
            {
                DalmevanLog.Log(TAG, "Error while tracking: " + url);
                if (onError != null) onError();
            });
        }
    }

    [Serializable]
    public class TrackersParams
    {
        public string event_name;
        public Dictionary<string, string> parameters;

        /// <summary>
        /// An empty or null event_name throws. Entries with an empty key are skipped, and values
        /// are URL-escaped (null as empty), in the dictionary's enumeration order.
        /// </summary>
        public override string ToString()
        {
            var params_string = "?";
            if (!String.IsNullOrEmpty(event_name))
                params_string += "event_name=" + event_name;
            else
                throw new Exception("Parameter: event_name is mandatory.");


            foreach(KeyValuePair<string, string> item in parameters)
            {
                if (!String.IsNullOrEmpty(item.Key))
                    params_string += string.Format("&{0}={1}", item.Key, Uri.EscapeDataString(item.Value ?? string.Empty));
            }
            return params_string;
        }
    }
}
