/*
 * Wraps the MoPub Android SDK in the project's banner, interstitial and rewarded-video ad types,
 * plus an adapter that owns at most one of each. Initialize builds an SDK configuration from the
 * settings and starts the SDK. When the SDK reports it is ready, the adapter applies consent,
 * marks itself initialized and starts a coroutine. That coroutine creates the ads one per frame,
 * fires the caller's callback and may show a launch interstitial. Every ad class listens to the
 * static MoPubManager events and ignores events for other ad units. Before initialization
 * SetAdUnit only records ad unit ids; after it, SetAdUnit replaces the live ad object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CyveBexSdk.Internal.GDPR;
using CyveBexSdk.Internal.IAP;

namespace CyveBexSdk.Internal.Ads.MopubMediation {
    /// <summary>
    /// Bound to a single ad unit, and the native banner is created on Show rather than in the
    /// constructor.
    /// </summary>
    public class MopubBanner : BannerAd {
        public MopubBanner(string adUnit) : base("Mopub", adUnit) {
            // Plugin loading goes through MoPubWrapper, which skips an ad unit it has already
            // loaded.
            MoPubWrapper.LoadBannerPluginsForAdUnits(adUnit);
            RegisterEvents();
        }

        public override void Show() {
            base.Show();
            // CreateBanner runs on every Show, so a second Show asks the SDK to create the banner
            // for the same ad unit again, always at bottom center.
            MoPubAndroid.CreateBanner(_adUnit, MoPubBase.AdPosition.BottomCenter);
            MoPubAndroid.ShowBanner(_adUnit, true);
        }

        public override void Hide() {
            // The native hide call is made only while _isShowing is set, and base.Hide runs either
            // way.
            if (_isShowing) {
                MoPubAndroid.ShowBanner(_adUnit, false);
            }

            base.Hide();
        }

        public override void Destroy() {
            // DestroyBanner is called only while _isShowing is set, and base.Destroy always runs.
            if (_isShowing) {
                MoPubAndroid.DestroyBanner(_adUnit);
            }

            base.Destroy();
        }

        protected override void RegisterEvents() {
            base.RegisterEvents();
            MoPubManager.OnAdLoadedEvent += OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent += OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent += OnMoPubAdClicked;
        }

        protected override void UnregisterEvents() {
            base.UnregisterEvents();
            MoPubManager.OnAdLoadedEvent -= OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent -= OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent -= OnMoPubAdClicked;
        }

        /// <summary>
        /// MoPubManager events are static and shared by every ad instance, so each handler drops
        /// events for other ad units; the same filter guards every handler in this file.
        /// </summary>
        private void OnMoPubAdFailed(string adUnit, string errorMsg) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdFailedCallback(errorMsg);
        }

        /// <summary>
        /// The banner height reported by the SDK is passed on to OnAdLoadedCallback.
        /// </summary>
        private void OnMoPubAdLoaded(string adUnit, float height) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdLoadedCallback(height);
        }

        private void OnMoPubAdClicked(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdClickedCallback();
        }
    }

    public class MopubInterstitial : InterstitialAd {
        /// <summary>
        /// Becomes true once the SDK reports this interstitial shown, and is reset by each Show so
        /// that ShowTimeout judges only the current attempt.
        /// </summary>
        private bool _shown = false;

        public MopubInterstitial(string adUnit, bool autofetch, bool fetchOnce = false)
            : base("Mopub", adUnit, autofetch, fetchOnce) {
            MoPubWrapper.LoadInterstitialPluginsForAdUnits(adUnit);
            RegisterEvents();
            // Events are subscribed before AutoFetch, so the result of the first request has
            // handlers to reach.
            AutoFetch();
        }

        protected override void Fetch() {
            base.Fetch();
            MoPubAndroid.RequestInterstitialAd(_adUnit, string.Empty, string.Empty);
        }

        public override void Show() {
            _shown = false;
            base.Show();
            MoPubAndroid.ShowInterstitialAd(_adUnit);

            // ShowTimeout is scheduled five seconds after the show request, whatever the SDK
            // reports in between.
            CyveBexBehaviour.InvokeAfter(ShowTimeout, 5f);
        }

        /// <summary>
        /// Runs once per Show, five seconds later. If no shown event arrived, _shown is still false
        /// and Complete() is forced, so anyone waiting on completion is not left waiting. If the ad
        /// did appear, this method does nothing.
        /// </summary>
        private void ShowTimeout() {
            DebugLog("Interstitial show timeout: " + !_shown);
            if (!_shown) {
                DebugLog("Interstitial forced to complete after timeout");
                Complete();
            }
        }

        protected override void RegisterEvents() {
            MoPubManager.OnInterstitialShownEvent += OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent += OnMoPubFailedEvent;
        }

        protected override void UnregisterEvents() {
            base.UnregisterEvents();
            MoPubManager.OnInterstitialShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailedEvent;
        }

        private void OnMoPubShownEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            _shown = true;
            DebugLog("OnMoPubShownEvent");
        }

        private void OnMoPubLoadedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdLoadedCallback();
        }

        private void OnMoPubClickedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdClickedCallback();
        }

        private void OnMoPubClosedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdClosedCallback();
        }

        private void OnMoPubExpiredEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdExpiredCallback();
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdFailedCallback();
        }
    }

    /// <summary>
    /// Holds the pending ad unit ids and the live ad objects. The ad objects exist only after the
    /// SDK is initialized.
    /// </summary>
    public class MopubMediationAdapter : IMediationAdapter {
        private const string TAG = "MopubMediationAdapter";

        private BannerAd _bannerAd;
        private InterstitialAd _interstitialAd;
        private RewardedVideoAd _rewardedVideoAd;

        private Action _onSdkInitializedCallback;

        private string _bannerAdUnit;
        private string _interstitialAdUnit;
        private string _rewardedVideoAdUnit;
        private string _interstitialAtLaunchAdUnit;

        /// <summary>
        /// Set in OnSdkInitialized. SetAdUnit reads it to choose between recording an ad unit and
        /// creating the ad.
        /// </summary>
        private bool _isSdkInitialized = false;
        /// <summary>
        /// Set to true just before the launch interstitial is shown.
        /// </summary>
        private bool _firstInterstitialShown = false;

        public MopubMediationAdapter() {
        }

        public void Initialize(DalmevanSettings settings, Action sdkInitialized) {
            _onSdkInitializedCallback = sdkInitialized;
            AdUnits adUnits = settings.AndroidAdUnits;
            // currently we use the same ad units for every platform

            if (string.IsNullOrEmpty(_bannerAdUnit)) {
                // Settings fill only units that are still empty, so an ad unit given to SetAdUnit
                // before Initialize takes precedence. Only the Android ad unit set is read.
                _bannerAdUnit = adUnits.BannerAdUnit;
            }

            if (string.IsNullOrEmpty(_interstitialAdUnit)) {
                _interstitialAdUnit = adUnits.InterstitialAdUnit;
            }

            if (string.IsNullOrEmpty(_rewardedVideoAdUnit)) {
                _rewardedVideoAdUnit = adUnits.RewardedVideoAdUnit;
            }

            if (string.IsNullOrEmpty(_interstitialAtLaunchAdUnit)) {
                _interstitialAtLaunchAdUnit = adUnits.InterstitialAtLaunchAdUnit;
            }

            // The SDK configuration takes a single ad unit: the first non-empty one of banner,
            // interstitial and rewarded video. For example, an empty banner unit and an
            // interstitial unit "X" give "X".
            string adUnit = _bannerAdUnit;

            if (string.IsNullOrEmpty(adUnit)) {
                adUnit = _interstitialAdUnit;
            }

            if (string.IsNullOrEmpty(adUnit)) {
                adUnit = _rewardedVideoAdUnit;
            }

            DalmevanLog.Log(TAG, "Initializing Mopub with adUnit: " + adUnit);
            // Initializing Mopub
            MoPubManager.OnSdkInitializedEvent += OnSdkInitialized;

            MoPubBase.SdkConfiguration sdkConfig = new MoPubBase.SdkConfiguration {
                AdUnitId = adUnit,
            };

            // Debug-level SDK logging is turned on only when this PlayerPrefs value equals
            // "EnableLogs".
            if (PlayerPrefs.GetString("LogsDisplaySetting") == "EnableLogs") {
                sdkConfig.LogLevel = MoPubBase.LogLevel.MPLogLevelDebug;
            }

            // AdMob gets its app id and the npa flag. The flag is "1" (non-personalized ads) when
            // GDPR applies and there is no ads consent, and "0" otherwise. The last entry is a
            // network given only by its adapter configuration class name.
            sdkConfig.MediatedNetworks = new MoPubBase.MediatedNetwork[] {
                new MoPubBase.SupportedNetwork.AdMob() {
                    NetworkConfiguration = new Dictionary<string, object> {
                        {"appid", settings.AdMobAndroidAppId}
                    },
                    MediationSettings = new Dictionary<string, object> {
                        {"npa", DalmevanGDPR.IsGdprApplicable() && !DalmevanGDPR.HasAdsConsent() ? "1" : "0"}
                    }
                },
                new MoPubBase.SupportedNetwork.Tapjoy() {
                    NetworkConfiguration = new Dictionary<string, object>
                    {
                        {"sdkKey", settings.TapjoyAndroidSdkKey},
                    }
                },
                new MoPubBase.SupportedNetwork.AppLovin(),
                new MoPubBase.SupportedNetwork.AdColony(),
                new MoPubBase.SupportedNetwork.Chartboost(),
                new MoPubBase.SupportedNetwork.Facebook(),
                new MoPubBase.SupportedNetwork.IronSource(),
                new MoPubBase.SupportedNetwork.OnebyAOL(),
                new MoPubBase.SupportedNetwork.Unity(),
                new MoPubBase.SupportedNetwork.Vungle(),
                new MoPubBase.MediatedNetwork()
                {
                    AdapterConfigurationClassName = "com.mopub.mobileads.VAAdapterConfiguration"
                }
            };

            // Completion arrives through OnSdkInitializedEvent, which is subscribed above and
            // handled by OnSdkInitialized.
            MoPubAndroid.InitializeSdk(sdkConfig);
        }

        /// <summary>
        /// Unsubscribes first, so a repeated init event does not run this again. Consent is pushed
        /// only when GDPR applies; otherwise the SDK's consent state is left alone. The flag must
        /// be set before RequestAds, because SetAdUnit only creates ads once IsSdkInitialized is
        /// true and would otherwise just store the ad units.
        /// </summary>
        private void OnSdkInitialized(string adUnit) {
            MoPubManager.OnSdkInitializedEvent -= OnSdkInitialized;

            DalmevanLog.Log(TAG, "MoPub Initialized");

            DalmevanLog.Log(TAG, string.Format("Granting consent to MoPub: applicable: {0} - consent: {1}",
                DalmevanGDPR.IsGdprApplicable(), DalmevanGDPR.HasAdsConsent()));
            if (DalmevanGDPR.IsGdprApplicable()) {
                SetConsent(DalmevanGDPR.HasAdsConsent());
            }

            _isSdkInitialized = true;
            CyveBexBehaviour.InvokeCoroutine(RequestAds());
        }

        public bool IsSdkInitialized() {
            return _isSdkInitialized;
        }

        /// <summary>
        /// Creates banner, interstitial and rewarded video one frame apart, fires the init
        /// callback, then optionally waits for and shows the launch interstitial. The launch
        /// settings are read once here, so later changes do not affect this run.
        /// </summary>
        private IEnumerator RequestAds() {
            bool interstitialAtLaunch = DalmevanAds.interstitialAtLaunch && !string.IsNullOrEmpty(_interstitialAtLaunchAdUnit);
            float interstitialAtLaunchDelay = DalmevanAds.interstitialAtLaunchDelay;
            float interstitialAtLaunchTimeout = DalmevanAds.interstitialAtLaunchTimeout;

            yield return new WaitForSecondsRealtime(0.1f); // This delay is required on android otherwise waterfall does not get applied
            SetAdUnit(AdUnitType.Banner, _bannerAdUnit);
            yield return null;
            // With an interstitial at launch, the interstitial slot first holds the launch ad
            // unit, fetched only once. The regular unit replaces it later in
            // RestoreInterstitialAdUnit.
            if (interstitialAtLaunch) {
                CreateFirstInterstitialAdUnit(_interstitialAtLaunchAdUnit);
            }
            else {
                SetAdUnit(AdUnitType.Interstitial, _interstitialAdUnit);
            }
            yield return null;
            SetAdUnit(AdUnitType.RewardedVideo, _rewardedVideoAdUnit);
            yield return null;
            // The callback fires before the launch-interstitial wait, so the caller is not held up
            // by it.
            InvokeOnSdkInitializedCallback();

            // Premium players skip the wait; CreateFirstInterstitialAdUnit also created nothing
            // for them.
            if (interstitialAtLaunch && !DalmevanPremium.IsPremium()) {
                _firstInterstitialShown = false;
                DalmevanLog.Log(TAG, "Interstitial at launch: Starting");
                float startTime = Time.time;
                // Polls once per frame. The delay uses real time, but the timeout uses Time.time,
                // which follows Time.timeScale. For example, with a start time of 10.0 and a
                // timeout of 5, the first frame with Time.time above 15.0 gives up and restores
                // the regular unit.
                while (true) {
                    if (IsInterstitialAvailable()) {
                        if (interstitialAtLaunchDelay > 0f) {
                            yield return new WaitForSecondsRealtime(interstitialAtLaunchDelay);
                        }

                        _firstInterstitialShown = true;
                        DalmevanLog.Log(TAG, "Interstitial at launch: Interstitial ready, displaying ad");
                        // RestoreInterstitialAdUnit is passed as the completion action, so the
                        // regular ad unit replaces the launch one after this ad completes.
                        CyveBex.ShowInterstitial(RestoreInterstitialAdUnit, true);
                        yield break;
                    }

                    if (Time.time > startTime + interstitialAtLaunchTimeout) {
                        RestoreInterstitialAdUnit();
                        yield break;
                    }

                    yield return null;
                }
            }
        }

        /// <summary>
        /// SetAdUnit destroys the launch interstitial and creates the regular one. If the regular
        /// unit is empty, CreateInterstitial makes no change and the launch ad stays.
        /// </summary>
        private void RestoreInterstitialAdUnit() {
            DalmevanLog.Log(TAG, "Interstitial at launch: Restoring interstitial ad unit");
            SetAdUnit(AdUnitType.Interstitial, _interstitialAdUnit);
        }

        /// <summary>
        /// Writes the shared DalmevanAds value. RequestAds reads it once when it starts, so only a
        /// call made before then changes the launch wait.
        /// </summary>
        public void SetInterstitialAtLaunchTimeout(float timeout) {
            DalmevanAds.interstitialAtLaunchTimeout = timeout;
        }

        /// <summary>
        /// The callback is cleared after the call, so it runs at most once.
        /// </summary>
        private void InvokeOnSdkInitializedCallback() {
            if (_onSdkInitializedCallback != null) {
                _onSdkInitializedCallback();
                _onSdkInitializedCallback = null;
            }
        }

        /// <summary>
        /// Passes consent to MoPub's partner API. OnSdkInitialized calls this only when GDPR
        /// applies.
        /// </summary>
        public void SetConsent(bool consent) {
            if (consent) {
                MoPubAndroid.PartnerApi.GrantConsent();
            }
            else {
                MoPubAndroid.PartnerApi.RevokeConsent();
            }
        }

        private void CreateFirstInterstitialAdUnit(string adUnit) {
            if (DalmevanPremium.IsPremium()) {
                DalmevanLog.Log(TAG, "User is premium, skipping interstitial at launch");
                return;
            }

            if (!string.IsNullOrEmpty(adUnit)) {
                _interstitialAd?.Destroy();
                // The third argument true is the fetchOnce flag passed to the base class.
                _interstitialAd = new MopubInterstitial(adUnit, true, true);
            }
        }

        /// <summary>
        /// Premium players get no banner or interstitial, but a rewarded video is always allowed.
        /// Before initialization the ad unit is only recorded; after it, the ad is created at once
        /// and replaces any existing one.
        /// </summary>
        public void SetAdUnit(AdUnitType type, string adUnit) {
            if (DalmevanPremium.IsPremium() && (type == AdUnitType.Banner || type == AdUnitType.Interstitial)) {
                DalmevanLog.Log(TAG, string.Format("User is premium, skipping ad unit for {0}", type));
                return;
            }

            DalmevanLog.Log(TAG, string.Format("Changing Ad Unit for {0} to {1} - (Sdk initialized: {2})", type, adUnit,
                IsSdkInitialized()));
            switch (type) {
                case AdUnitType.Banner:
                    if (IsSdkInitialized()) {
                        CreateBanner(adUnit);
                    }
                    else {
                        _bannerAdUnit = adUnit;
                    }

                    break;
                case AdUnitType.Interstitial:
                    if (IsSdkInitialized()) {
                        CreateInterstitial(adUnit);
                    }
                    else {
                        _interstitialAdUnit = adUnit;
                    }

                    break;
                case AdUnitType.RewardedVideo:
                    if (IsSdkInitialized()) {
                        CreateRewardedVideo(adUnit);
                    }
                    else {
                        _rewardedVideoAdUnit = adUnit;
                    }

                    break;
            }
        }

        /// <summary>
        /// An empty ad unit changes nothing and keeps the current banner. Otherwise the old banner
        /// is destroyed before the new one is built, and the new banner stays hidden until
        /// ShowBanner.
        /// </summary>
        private void CreateBanner(string adUnit) {
            if (!string.IsNullOrEmpty(adUnit)) {
                _bannerAd?.Destroy();
                _bannerAd = new MopubBanner(adUnit);
            }
        }

        private void CreateInterstitial(string adUnit) {
            if (!string.IsNullOrEmpty(adUnit)) {
                _interstitialAd?.Destroy();
                _interstitialAd = new MopubInterstitial(adUnit, true);
            }
        }

        private void CreateRewardedVideo(string adUnit) {
            if (!string.IsNullOrEmpty(adUnit)) {
                _rewardedVideoAd?.Destroy();
                _rewardedVideoAd = new MopubRewardedVideo(adUnit, true);
            }
        }

        /// <summary>
        /// Checks only that a banner object exists, not that it has loaded, unlike the two checks
        /// below.
        /// </summary>
        public bool IsBannerAvailable() {
            return _bannerAd != null;
        }

        /// <summary>
        /// The callback is attached to the current banner's OnAdShown event, so a banner later
        /// built by CreateBanner does not carry it. With no banner, nothing happens and the
        /// callback is never called.
        /// </summary>
        public void ShowBanner(Action<float> onBannerDisplayed) {
            if (_bannerAd != null) {
                if (onBannerDisplayed != null) {
                    _bannerAd.OnAdShown += onBannerDisplayed;
                }

                _bannerAd.Show();
            }
        }

        public void HideBanner() {
            if (_bannerAd != null) {
                _bannerAd.Hide();
            }
        }

        public bool IsInterstitialAvailable() {
            return _interstitialAd != null && _interstitialAd.IsLoaded();
        }

        /// <summary>
        /// With no interstitial object, onComplete is never called, so callers check
        /// IsInterstitialAvailable first.
        /// </summary>
        public void ShowInterstitial(Action onComplete) {
            if (_interstitialAd != null) {
                if (onComplete != null) {
                    _interstitialAd.OnComplete += onComplete;
                }

                _interstitialAd.Show();
            }
        }

        public bool IsRewardedVideoAvailable() {
            return _rewardedVideoAd != null && _rewardedVideoAd.IsLoaded();
        }

        public void ShowRewardedVideo(Action<bool> onComplete) {
            if (_rewardedVideoAd != null) {
                if (onComplete != null) {
                    _rewardedVideoAd.OnComplete += onComplete;
                }

                _rewardedVideoAd.Show();
            }
        }

        /// <summary>
        /// Rewarded video is left untouched. With the units cleared, a later CreateBanner or
        /// CreateInterstitial call with an empty unit makes nothing, while Initialize would refill
        /// them from settings because it fills only empty units.
        /// </summary>
        public void DisableBannerAndInterstitial() {
            if (_bannerAd != null) {
                _bannerAd.Destroy();
                _bannerAd = null;
            }

            _bannerAdUnit = string.Empty;

            if (_interstitialAd != null) {
                _interstitialAd.Destroy();
                _interstitialAd = null;
            }

            _interstitialAdUnit = string.Empty;
        }
    }

    /// <summary>
    /// Load state comes straight from the native SDK rather than from the base class.
    /// </summary>
    public class MopubRewardedVideo : RewardedVideoAd {
        public MopubRewardedVideo(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch) {
            MoPubWrapper.LoadRewardedVideoPluginsForAdUnits(adUnit);
            RegisterEvents();
            AutoFetch();
        }

        protected override void Fetch() {
            // Skips the request while one is in flight or an ad is already loaded, so repeated
            // fetches do not send duplicate requests.
            if (IsFetching || IsLoaded())
                return;

            base.Fetch();
            MoPubAndroid.RequestRewardedVideo(_adUnit, null, null, null, 99999d, 99999d, null);
        }

        public override void Show() {
            base.Show();
            MoPubAndroid.ShowRewardedVideo(_adUnit, null);
        }

        /// <summary>
        /// Asks the SDK on every call; nothing is cached.
        /// </summary>
        public override bool IsLoaded() {
            return MoPubAndroid.HasRewardedVideo(_adUnit);
        }

        protected override void RegisterEvents() {
            base.RegisterEvents();
            MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent += OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnMoPubReceivedRewardEvent;
        }

        protected override void UnregisterEvents() {
            base.UnregisterEvents();
            MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnMoPubReceivedRewardEvent;
        }

        private void OnMoPubLoadedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdLoadedCallback();
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubFailedToPlayEvent(string adUnit, string errorMsg) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdFailedToPlayCallback(errorMsg);
        }

        private void OnMoPubExpiredEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdExpiredCallback();
        }

        /// <summary>
        /// The reward name and amount are not forwarded; only the fact that a reward was received
        /// is.
        /// </summary>
        private void OnMoPubReceivedRewardEvent(string adUnit, string reward, float amount) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdReceivedRewardCallback();
        }

        private void OnMoPubClosedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            OnAdClosedCallback();
        }

        /// <summary>
        /// The shown, clicked and leaving-application events are only logged for this ad type.
        /// </summary>
        private void OnMoPubShownEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            DebugLog("OnMoPubShownEvent");
        }

        private void OnMoPubClickedEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            DebugLog("OnMoPubClickedEvent");
        }

        private void OnMoPubLeavingApplicationEvent(string adUnit) {
            if (adUnit != _adUnit) {
                return;
            }

            DebugLog("OnMoPubLeavingApplicationEvent");
        }
    }
}
