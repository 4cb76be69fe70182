/*
 * Sends analytics events for app opens, ad impressions and cross-promotion to the HTTP tracking
 * endpoint through DalmevanTrackersAPI. Every event shares a session id that TrackAppOpen creates.
 * Events sent before that call carry a null session_id. Regular events also carry the app
 * identity, the platform and, only with consent, the IDFA. Cross-promo events skip the IDFA and
 * use the cross-promo data source instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveBexSdk.Internal.GDPR;

namespace CyveBexSdk.Internal.Analytics.Trackers
{
    public static class DalmevanTrackers
    {
        private const string TAG = "DalmevanTrackers";
        
        /// <summary>
        /// Consent starts as false, so every event sends the no-consent placeholder until
        /// SetConsent(true) is called.
        /// </summary>
        private static bool _consent;

#if UNITY_IOS
        private const string os = "ios";
#else
        private const string os = "android";
#endif

        /// <summary>
        /// A new GUID is made on each TrackAppOpen, so the events between two app opens share one
        /// id.
        /// </summary>
        private static string _sessionId;

        public static void SetConsent(bool consent)
        {
            _consent = consent;
        }
        
        public static void TrackAppOpen()
        {
            _sessionId = Guid.NewGuid().ToString();
            TrackEvent("app_open");
        }

        public static void TrackFsShown()
        {
            TrackEvent("fs_shown");
        }
        
        public static void TrackRvShown()
        {
            TrackEvent("rv_shown");
        }

        /// <summary>
        /// Only the part of videoName after the last slash is kept, so "videos/a/clip.mp4" becomes
        /// "clip.mp4". A name with no slash passes through unchanged.
        /// </summary>
        public static void TrackCrossPromoEvent(string eventName, string promotedBundleId, string videoName)
        {
            var parameters = new Dictionary<string, string>
            {
                {"bundle_id_source_game", Application.identifier},
                {"bundle_id_promoted_game", promotedBundleId},
                {"video_name", videoName.Split('/').Last()},
                
                {"platform", os},
                {"session_id", _sessionId},
                {"cyvebex_version", "3.6.0"}
            };
            
            DalmevanTrackersAPI.Track(new TrackersParams
            {
                event_name = eventName,
                parameters = parameters
            }, null, null, true);
        }
        
        /// <summary>
        /// Callers must not pass a dictionary that already holds any of the keys added below,
        /// because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private static void TrackEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
            
            parameters.Add("bundle_id", Application.identifier);
            parameters.Add("cyvebex_version", "3.6.0");
            parameters.Add("app_version", Application.version);
            parameters.Add("session_id", _sessionId);
            parameters.Add("platform", os);
            // The IDFA is fetched only when consent was given; otherwise a fixed placeholder is
            // sent.
            parameters.Add("idfa", _consent ? DalmevanGDPR.GetIDFA() : "no_consent_given");
            parameters.Add("__localisation", "true");

            DalmevanTrackersAPI.Track(new TrackersParams
            {
                event_name = eventName,
                parameters = parameters,
            }, null, null);
        }
    }
}
