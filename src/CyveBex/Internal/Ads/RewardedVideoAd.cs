/*
 * Holds the state of one rewarded video ad unit. Subclasses do the actual mediation work by
 * overriding Fetch, Show and RegisterEvents, then report SDK events through the protected
 * callbacks. The loaded flag becomes true only in the load callback, and fetch, show, expiry and
 * completion all clear it. Completion invokes OnComplete once, clears it and starts a new fetch. A
 * load failure starts a new fetch through the backoff helper, which is built around Fetch, and a
 * successful load resets that helper.
 */
using UnityEngine;
using System;

namespace CyveBexSdk.Internal.Ads
{
    public class RewardedVideoAd
    {
        private const string TAG = "RewardedVideoAd";

        public Action<bool> OnComplete;
        public Action OnAdLoaded;
        public Action OnAdFailed;

        protected string _adUnit;
        private string _mediation;
        private bool _loaded;
        private bool _autofetch;
        protected bool IsFetching;
        private ExponentialBackoff.ExpBackoff _backoff;

        /// <summary>
        /// The constructor only stores settings and builds the backoff around Fetch, so nothing is
        /// loaded until a fetch is started elsewhere.
        /// </summary>
        public RewardedVideoAd(string mediation, string adUnit,bool autofetch)
        {
            DebugLog("Creating an rewarded video for ad unit "+adUnit);
            _mediation = mediation;
            _adUnit = adUnit;
            _autofetch = autofetch;
            _backoff = ExponentialBackoff.CreateExpBackoff(Fetch,TAG);
        }

        /// <summary>
        /// IsFetching stays true until either the load callback or the failure callback clears it.
        /// </summary>
        protected virtual void Fetch()
        {
            DebugLog("Fetch");
            _loaded = false;
            IsFetching = true;
        }

        /// <summary>
        /// With autofetch off, an ad that failed or finished stays unloaded until Fetch is called
        /// some other way.
        /// </summary>
        protected void AutoFetch()
        {
            if (_autofetch)
            {
                _backoff.Start();
            }
            else
            {
                DebugLog("AUTOFETCH IS DISABLED. IF THIS IS FOR TEST PURPOSES, IGNORE THIS MESSAGE");
            }
            
        }

        public virtual void Show()
        {
            DebugLog("Show");
            _loaded = false;
        }

        /// <summary>
        /// OnComplete is one-shot, because it is set to null after it runs, so a caller must assign
        /// it again before each Show.
        /// </summary>
        protected void Complete(bool complete)
        {
            _loaded = false;
            if (OnComplete != null)
            {
                OnComplete(complete);
            }

            OnComplete = null;
            AutoFetch();
        }

        public virtual bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Destroy stops the backoff and drops every subscriber through UnregisterEvents, which
        /// subclasses may extend.
        /// </summary>
        public void Destroy()
        {
            DebugLog("Destroy");
            _backoff.Stop();
            UnregisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            DebugLog("RegisterEvents");
        }

        protected virtual void UnregisterEvents()
        {
            DebugLog("UnregisterEvents");
            OnComplete = null;
            OnAdLoaded = null;
            OnAdFailed = null;
        }

        /// <summary>
        /// Resetting the backoff here means a later failure starts a new chain of delays instead of
        /// continuing the old one.
        /// </summary>
        protected void OnAdLoadedCallback()
        {
            DebugLog("OnAdLoadedCallback");
            _loaded = true;
            _backoff.Reset();
            IsFetching = false;
            if (OnAdLoaded != null)
            {
                OnAdLoaded();
            }
        }

        /// <summary>
        /// IsFetching is cleared before AutoFetch so that the retry does not see a fetch still in
        /// progress, and subscribers hear of the failure only after the retry is scheduled.
        /// </summary>
        protected void OnAdFailedCallback(string errorMsg)
        {
            DebugLog("OnAdFailedCallback, error: "+errorMsg);
            IsFetching = false;
            AutoFetch();
            if (OnAdFailed != null)
            {
                OnAdFailed();
            }
        }

        protected void OnAdFailedToPlayCallback(string errorMsg)
        {
            DebugLog("OnAdFailedToPlayCallback, error: " + errorMsg);
            Complete(false);
        }

        /// <summary>
        /// Expiry does not call OnComplete; it only asks for a new load.
        /// </summary>
        protected void OnAdExpiredCallback()
        {
            DebugLog("OnAdExpiredCallback");

            _loaded = false;
            AutoFetch();
        }

        /// <summary>
        /// If the reward callback ran first, OnComplete is already null here, so the caller sees
        /// only the true result.
        /// </summary>
        protected void OnAdClosedCallback()
        {
            DebugLog("OnAdClosedCallback");
            Complete(false);
        }

        protected void OnAdReceivedRewardCallback()
        {
            DebugLog("OnAdReceivedRewardCallback");
            Complete(true);
        }

        protected void DebugLog(string message)
        {
            DalmevanLog.Log(TAG, string.Format("RewardedVideoAd - Mediation: {0} - AdUnit: {1} - {2}",_mediation,_adUnit,message));
        }
    }
}
