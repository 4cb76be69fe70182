/*
 * Base for one banner ad unit: subclasses override Show, Hide, Destroy and RegisterEvents, then
 * report SDK events through the protected callbacks. A banner counts as shown once it is both
 * requested (Show) and loaded, whichever comes last; that raises OnAdShown with the banner height
 * and the static OnBannerShowing. Hide and Destroy of a showing banner raise OnBannerHiding.
 */
using System;

namespace CyveBexSdk.Internal.Ads
{
	public class BannerAd
	{
		private const string TAG = "BannerAd";

		public static event Action OnBannerShowing;
		public static event Action OnBannerHiding;

		public Action<float> OnAdShown;

		protected string _adUnit;
		protected bool _isShowing;

		private string _mediation;
		private bool _loaded;
		private float _height;

		public BannerAd(string mediation, string adUnit)
		{
			_mediation = mediation;
			_adUnit = adUnit;

			DebugLog("Creating a banner for ad unit " + adUnit);
		}

		public virtual void Show()
		{
			DebugLog("Show");

			_isShowing = true;
			if (_loaded)
			{
				RaiseShown();
			}
		}

		public virtual void Hide()
		{
			DebugLog("Hide");

			StopShowing();
		}

		public virtual void Destroy()
		{
			DebugLog("Destroy");

			StopShowing();
			UnregisterEvents();
		}

		protected virtual void RegisterEvents()
		{
			DebugLog("RegisterEvents");
		}

		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");

			OnAdShown = null;
		}

		protected void OnAdLoadedCallback(float height)
		{
			DebugLog("OnAdLoadedCallback, height: " + height);

			_loaded = true;
			_height = height;
			if (_isShowing)
			{
				RaiseShown();
			}
		}

		protected void OnAdFailedCallback(string errorMsg)
		{
			DebugLog("OnAdFailedCallback, error: " + errorMsg);

			_loaded = false;
		}

		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");
		}

		private void StopShowing()
		{
			if (!_isShowing)
				return;

			_isShowing = false;
			if (OnBannerHiding != null)
				OnBannerHiding();
		}

		private void RaiseShown()
		{
			if (OnAdShown != null)
				OnAdShown(_height);
			if (OnBannerShowing != null)
				OnBannerShowing();
		}

		protected void DebugLog(string message)
		{
			DalmevanLog.Log(
				TAG,
				$"BannerAd - Mediation: {_mediation} - AdUnit: {_adUnit} - {message}"
			);
		}
	}
}
