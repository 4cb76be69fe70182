/*
 * Routes the game's ad requests to one mediation adapter, which is chosen by reflection on first
 * access and reused afterwards. Initialize creates the pacing conditions and starts the adapter. A
 * banner requested before the adapter reports ready is remembered and replayed from the init
 * callback. Full-screen and rewarded ads pass through eligibility and availability checks, and the
 * pacing object is told about each display by chaining its callback ahead of the caller's. All
 * state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.IAP;

namespace CyveBexSdk.Internal.Ads {
    internal static class DalmevanAds {
        private const string TAG = "DalmevanAds";
        /// <summary>
        /// Pacing state for full-screen ads. It is null until Initialize or
        /// SetInterstitialAdsDisplayConditions runs, and GetAdConditionsState and OnGamePlayed
        /// check for that null.
        /// </summary>
        private static InterstitialAdDisplayConditions _interstitialAdDisplayConditions;
        /// <summary>
        /// True from an adapter ShowBanner call until the matching HideBanner, so repeated show or
        /// hide calls reach the adapter only once.
        /// </summary>
        private static bool _bannerShown;
        /// <summary>
        /// A pending banner request recorded while the SDK is not initialized. OnSdkInitialized
        /// replays it, and HideBanner cancels it.
        /// </summary>
        private static bool _bannerShouldShow;
        private static Action<float> _bannerCallback;
        /// <summary>
        /// Launch-ad defaults, replaced as a group by SetInterstitialAtLaunchConditions, which
        /// takes whole seconds as ints.
        /// </summary>
        internal static bool interstitialAtLaunch = true;
        internal static float interstitialAtLaunchDelay = 5f;
        internal static float interstitialAtLaunchTimeout = 8f;
        private static IMediationAdapter _mediationAdapter;
        /// <summary>
        /// PlayerPrefs key that holds the chosen adapter's index in the scanned type list, so the
        /// same adapter is picked on later launches.
        /// </summary>
        private const string kMediationType = "DalmevanAds_MediationType";

        // Picks one of the classes implementing IMediationAdapter at random on first launch and keeps that choice
        private static IMediationAdapter MediationAdapter
        {
            get
            {
                // Built once; every call that touches the adapter goes through this property, so
                // the first such call pays for the assembly scan.
                if ( _mediationAdapter == null )
                {
                    // Keeps only concrete classes. The list order follows assembly and type
                    // enumeration, and the stored index is looked up in this freshly built list on
                    // every launch.
                    Type interfaceType = typeof( IMediationAdapter );
                    // Find all types that inherit from IMediationAdapter
                    List<Type>
                            mediationTypes =
                                    AppDomain.CurrentDomain.GetAssemblies()
                                             .SelectMany( x => x.GetTypes() )
                                             .Where( x => interfaceType.IsAssignableFrom( x ) && !x.IsInterface &&
                                                          !x.IsAbstract )
                                             .ToList();

                    if ( mediationTypes.Count == 0 )
                    {
                        throw new NotSupportedException( "You need to have at least one class that inherits from " +
                                                         interfaceType.FullName );
                    }

                    if ( !UnityEngine.PlayerPrefs.HasKey( kMediationType ) )
                    {
                        DalmevanLog.Log( TAG, "DalmevanAds: First time app launch, selecting mediation..." );
                        // Random.value is scaled by the count and truncated. With two adapters,
                        // 0.7 gives 1.4, which is cast to 1 and selects the second type.
                        int randomIndex = ( int ) ( UnityEngine.Random.value * mediationTypes.Count );
                        UnityEngine.PlayerPrefs.SetInt( kMediationType, randomIndex );
                    }

                    // The default of 0 never applies, because the block above writes the key
                    // whenever it is missing.
                    int index = UnityEngine.PlayerPrefs.GetInt( kMediationType, 0 );
                    // Activator.CreateInstance requires the chosen adapter type to have a public
                    // parameterless constructor. An index past the list (a draw of exactly 1, or
                    // a build with fewer adapters than the one that stored it) wraps around.
                    _mediationAdapter = ( IMediationAdapter ) Activator.CreateInstance( mediationTypes[ index % mediationTypes.Count ] );
                }

                return _mediationAdapter;
            }
        }

        public static void Initialize( DalmevanSettings settings ) {
            // Keeps an existing conditions object, so values set earlier through
            // SetInterstitialAdsDisplayConditions are not reset to defaults.
            if ( _interstitialAdDisplayConditions == null ) {
                _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions();
            }

            MediationAdapter.Initialize( settings, OnSdkInitialized );
        }

        private static void OnSdkInitialized( ) {
            // The replay still goes through every check in ShowBanner, and the saved flag and
            // callback are cleared after it.
            if ( _bannerShouldShow ) {
                DalmevanLog.Log( TAG, "Showing banner called before initialization ..." );

                // Callback has already been called before MoPub's initialization
                // Let's re-call it and set callback to null
                ShowBanner( _bannerCallback );
                _bannerShouldShow = false;
                _bannerCallback = null;
            }
        }

        public static void SetConsent( bool consent ) {
            MediationAdapter.SetConsent( consent );
        }

        public static void SetInterstitialAdsDisplayConditions( int delayInSecondsBeforeFirstInterstitialAd,
                                                                int delayInSecondsBetweenInterstitialAds,
                                                                int maxGamesBetweenInterstitialAds ) {
            // Replaces the whole object, so any pacing progress held by the previous instance
            // starts over.
            _interstitialAdDisplayConditions =
                    new InterstitialAdDisplayConditions( delayInSecondsBeforeFirstInterstitialAd,
                                                         delayInSecondsBetweenInterstitialAds,
                                                         maxGamesBetweenInterstitialAds );
        }

        public static void SetInterstitialAtLaunchConditions( bool interstitialAtLaunch, int interstitialAtLaunchDelay, int interstitialAtLaunchTimeout ) {
            DalmevanAds.interstitialAtLaunch = interstitialAtLaunch;
            DalmevanAds.interstitialAtLaunchDelay = interstitialAtLaunchDelay;
            DalmevanAds.interstitialAtLaunchTimeout = interstitialAtLaunchTimeout;
        }

        public static void SetAdUnit( AdUnitType type, string adUnit ) {
            MediationAdapter.SetAdUnit( type, adUnit );
        }

        internal static string GetAdConditionsState() {
            return _interstitialAdDisplayConditions == null ? "Ads not initialized" : _interstitialAdDisplayConditions.GetCurrentStateToString();
        }

        public static void ShowBanner( Action<float> onBannerDisplayed ) {
            // Before init the request is only stored; a later call overwrites the earlier
            // callback.
            if ( !MediationAdapter.IsSdkInitialized() ) {
                DalmevanLog.Log( TAG, "Banner will show after MoPub init" );
                _bannerShouldShow = true;
                _bannerCallback = onBannerDisplayed;
                return;
            }

            if ( DalmevanPremium.IsPremium() ) {
                DalmevanLog.Log( TAG, "User is premium, not displaying banner" );
                return;
            }

            if ( DalmevanIAP.IsSubscribed() ) {
                DalmevanLog.Log( TAG, "User has an active subscription, ads disabled" );
                return;
            }

            if ( !MediationAdapter.IsBannerAvailable() ) {
                DalmevanLog.Log( TAG, "No registered banner ad unit." );
                return;
            }

            // The flag is set before the adapter call, and HideBanner clears it, pairing each show
            // with one hide.
            if ( _bannerShown ) {
                DalmevanLog.Log( TAG, "Banner is already showing" );
                return;
            }

            _bannerShown = true;

            DalmevanLog.Log( TAG, "Showing banner ..." );
            MediationAdapter.ShowBanner( onBannerDisplayed );
        }

        public static void HideBanner() {
            // Before init, hiding only cancels the stored request, since nothing has reached the
            // adapter yet.
            if ( !MediationAdapter.IsSdkInitialized() ) {
                DalmevanLog.Log( TAG, "Banner will no longer show after MoPub init" );
                _bannerShouldShow = false;
                _bannerCallback = null;
                return;
            }

            if ( !MediationAdapter.IsBannerAvailable() ) {
                DalmevanLog.Log( TAG, "No registered banner ad unit." );
                return;
            }

            if ( !_bannerShown ) {
                DalmevanLog.Log( TAG, "Banner is not displayed" );
                return;
            }

            _bannerShown = false;

            DalmevanLog.Log( TAG, "Hiding banner ..." );
            MediationAdapter.HideBanner();
        }

        internal static bool IsInterstitialAvailable() {
            return MediationAdapter.IsInterstitialAvailable();
        }

        /// <summary>
        /// Every early return still invokes onComplete, so the caller's flow continues whether or
        /// not an ad plays. ignoreConditions skips only the pacing check, not the premium,
        /// subscription or availability checks.
        /// </summary>
        public static void ShowInterstitial( Action onComplete, bool ignoreConditions = false ) {
            if ( DalmevanPremium.IsPremium() ) {
                DalmevanLog.Log( TAG, "User is premium, not displaying interstitial" );
                if ( onComplete != null ) {
                    onComplete();
                }

                return;
            }

            if ( DalmevanIAP.IsSubscribed() ) {
                DalmevanLog.Log( TAG, "User has an active subscription, ads disabled" );
                if ( onComplete != null ) {
                    onComplete();
                }

                return;
            }

            if ( !IsInterstitialAvailable() ) {
                DalmevanLog.Log( TAG, "Interstitial ad is not loaded yet." );
                if ( onComplete != null ) {
                    onComplete();
                }

                return;
            }

            // Pacing is consulted last, only when an ad could actually be shown. It relies on the
            // conditions object having been created by Initialize or
            // SetInterstitialAdsDisplayConditions.
            if ( !ignoreConditions && !_interstitialAdDisplayConditions.AreConditionsMet() ) {
                DalmevanLog.Log( TAG, "Interstitial ad display conditions not met." );
                if ( onComplete != null ) {
                    onComplete();
                }

                return;
            }

            DalmevanLog.Log( TAG, "Displaying an interstitial ad ..." );
            // The combined delegate runs InterstitialDisplayed first, then the caller's callback.
            // If onComplete is null, the combination is just the pacing callback.
            onComplete = new Action( _interstitialAdDisplayConditions.InterstitialDisplayed ) + onComplete;

            DalmevanAnalytics.OnFsShown();
            MediationAdapter.ShowInterstitial( onComplete );
        }

        public static bool IsRewardedVideoAvailable() {
            return MediationAdapter.IsRewardedVideoAvailable();
        }

        /// <summary>
        /// Unlike interstitials, rewarded videos get no premium, subscription or pacing check, and
        /// an unavailable ad is reported with false.
        /// </summary>
        public static void ShowRewardedVideo( Action<bool> onComplete ) {
            if ( !IsRewardedVideoAvailable() ) {
                DalmevanLog.Log( TAG, "Rewarded video ad is not loaded yet." );
                if ( onComplete != null ) {
                    onComplete( false );
                }

                return;
            }

            DalmevanLog.Log( TAG, "Displaying a rewarded video ad ..." );
            // The pacing object receives the same bool the adapter passes on to the caller, ahead
            // of the caller.
            onComplete = new Action<bool>( _interstitialAdDisplayConditions.RewardedVideoDisplayed ) + onComplete;

            DalmevanAnalytics.OnRvShown();
            MediationAdapter.ShowRewardedVideo( onComplete );
        }

        public static void OnGamePlayed() {
            // Games played before the conditions object exists are not counted.
            if ( _interstitialAdDisplayConditions != null ) _interstitialAdDisplayConditions.GamePlayed();
        }

        public static void DisableBannerAndInterstitial() {
            // Passes straight to the adapter without changing _bannerShown.
            MediationAdapter.DisableBannerAndInterstitial();
        }
    }
}
