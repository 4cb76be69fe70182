/*
 * Premium (no ads) status: set once the store reports a no-ads product owned, then kept in
 * PlayerPrefs. Becoming premium removes the banner and the interstitials.
 */
using UnityEngine;
using CyveBexSdk.Internal.Ads;

namespace CyveBexSdk.Internal.IAP
{
    public static class DalmevanPremium
    {
        private const string TAG = "DalmevanPremium";
        private const string PrefsPremium = "CyveBex_Premium";

        public static bool IsPremium()
        {
            return PlayerPrefs.GetInt(PrefsPremium, 0) == 1;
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

            PlayerPrefs.SetInt(PrefsPremium, 1);
            DalmevanLog.Log(TAG, "User is premium now (" + productId + "), disabling banner and interstitials");
            DalmevanAds.DisableBannerAndInterstitial();
        }
    }
}
