/*
 * Loads MoPub ad plugins for each ad unit at most once per process, whether the request comes from
 * a banner, an interstitial or a rewarded video.
 */
using System.Collections.Generic;

namespace CyveBexSdk.Internal.Ads {
    public static class MoPubWrapper {
        private const string TAG = "MoPubWrapper";
        /// <summary>
        /// Shared by all three methods and never cleared. An ad unit loaded for one ad type is
        /// skipped for another, and rebuilding an ad for the same unit only logs a warning.
        /// </summary>
        private static List<string> _loadedAdUnits = new List<string>();

        public static void LoadBannerPluginsForAdUnits(string adUnit) {
            if (ContainsAdUnit(adUnit)) {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for banner {0} has already been loaded.", adUnit));
                return;
            }

            // The unit is recorded only after the native call returns, so a call that throws
            // leaves it unrecorded.
            MoPubAndroid.LoadBannerPluginsForAdUnits(new[] {adUnit});
            _loadedAdUnits.Add(adUnit);
        }

        public static void LoadInterstitialPluginsForAdUnits(string adUnit) {
            if (ContainsAdUnit(adUnit)) {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for interstitial {0} has already been loaded.", adUnit));
                return;
            }

            MoPubAndroid.LoadInterstitialPluginsForAdUnits(new[] {adUnit});
            _loadedAdUnits.Add(adUnit);
        }

        public static void LoadRewardedVideoPluginsForAdUnits(string adUnit) {
            if (ContainsAdUnit(adUnit)) {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for rewarded video {0} has already been loaded.", adUnit));
                return;
            }

            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new[] {adUnit});
            _loadedAdUnits.Add(adUnit);
        }

        private static bool ContainsAdUnit(string adUnit) {
            return _loadedAdUnits.Contains(adUnit);
        }
    }
}
