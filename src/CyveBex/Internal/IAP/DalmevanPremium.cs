/*
 * Premium (no ads) status: true once the store reports, in this run, a no-ads product owned;
 * nothing is stored, so each launch goes by what the store reports. Becoming premium removes the
 * banner and the interstitials.
 */
using CyveBexSdk.Internal.Ads;

namespace CyveBexSdk.Internal.IAP
{
    public static class DalmevanPremium
    {
        private const string TAG = "DalmevanPremium";
        private static bool _isPremium;

        public static bool IsPremium()
        {
            return _isPremium;
        }

        /// <summary>
        /// Called by DalmevanIAP only, with a product the store reported owned.
        /// </summary>
        internal static void OnNoAdsProductOwned(string productId)
        {
            if (IsPremium())
            {
                return;
            }

            _isPremium = true;
            DalmevanLog.Log(TAG, "User is premium now (" + productId + "), disabling banner and interstitials");
            DalmevanAds.DisableBannerAndInterstitial();
        }
    }
}
