/*
 * Base for one full-screen ad unit: subclasses override Fetch, Show and RegisterEvents, then call
 * the protected callbacks, which update the loaded flag and raise the public actions. A load
 * resets the retry backoff, and a failure or expiry restarts it when autofetch is on. An expiry
 * marks the ad unloaded; a close does too, fires OnComplete once and refetches unless fetchOnce is
 * set. Destroy stops the backoff.
 */
using System;
using UnityEngine;

namespace CyveBexSdk.Internal.Ads
{
	public class InterstitialAd
	{
		private const string TAG = "InterstitialAd";

		public Action OnComplete;
		public Action OnAdClicked;
		public Action OnAdLoaded;
		public Action OnAdFailed;

		protected string _adUnit;

		private string _mediation;
		private bool _loaded;
		private bool _autofetch;
		private bool _fetchOnce;

		ExponentialBackoff.ExpBackoff _backoff;

		public InterstitialAd(string mediation, string adUnit, bool autofetch, bool fetchOnce)
		{
			DebugLog("Creating an interstitial for ad unit " + adUnit);
			
			_fetchOnce = fetchOnce;
			_mediation = mediation;
			_adUnit = adUnit;
			_autofetch = autofetch;
			// The backoff calls Fetch on each retry, so an overriding Fetch must perform the
			// actual load request.
			_backoff = ExponentialBackoff.CreateExpBackoff(Fetch, TAG);
		}

		protected virtual void Fetch()
		{
			DebugLog("Fetch");
			_loaded = false;
		}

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
		}
		
		public virtual bool IsLoaded()
		{
			return _loaded;
		}

		protected void Complete()
		{
			_loaded = false;

			// Clearing OnComplete means each handler fires for only one showing, so callers must
			// set it again before the next Show; it is cleared before the call, so a handler that
			// sets it again from inside the call keeps it.
			Action onComplete = OnComplete;
			OnComplete = null;
			if(onComplete != null)
				onComplete();
			
			if (!_fetchOnce)
			{
				AutoFetch();
			}
		}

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
			OnAdClicked = null;
			OnAdFailed = null;
			OnAdLoaded = null;
		}

		protected void OnAdLoadedCallback()
		{
			DebugLog("OnAdLoadedCallback");
			
			_backoff.Reset();
			_loaded = true;
			if(OnAdLoaded != null)
				OnAdLoaded();
		}
		
		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");

			if(OnAdClicked != null)
				OnAdClicked();
		}

		protected void OnAdClosedCallback()
		{
			DebugLog("OnAdClosedCallback");
			
			Complete();
		}
		
		protected void OnAdExpiredCallback()
		{
			DebugLog("OnAdExpiredCallback");
			
			_loaded = false;
			AutoFetch();
		}

		protected void OnAdFailedCallback() {
			DebugLog("OnAdFailedCallback");
			// The retry is started before OnAdFailed is raised, so a handler runs after the
			// backoff has already been restarted.
			AutoFetch();
			
			if(OnAdFailed != null)
				OnAdFailed();
		}

		protected void DebugLog(string message)
		{
			DalmevanLog.Log(
				TAG,
				$"InterstitialAd - Mediation: {_mediation} - AdUnit: {_adUnit} - {message}"
			);
		}
	}
}
