/*
 * Consent for ads and analytics. GDPR applies when the device country is in the EEA or the UK, or
 * is unknown. Where it applies, both consents are false until the player gives them; where it does
 * not, both are true. The answers are kept in PlayerPrefs, and applying consent passes it to the
 * ads, the tracking endpoint (ads consent) and Mixpanel (analytics consent).
 */
using System;
using UnityEngine;
using CyveBexSdk.Internal.Ads;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.Analytics.Trackers;
using CyveBexSdk.Internal.GDPR.Utils;

namespace CyveBexSdk.Internal.GDPR
{
    public static class DalmevanGDPR
    {
        private const string TAG = "DalmevanGDPR";
        private const string PrefsAnswered = "CyveBex_GdprAnswered";
        private const string PrefsAdsConsent = "CyveBex_GdprAdsConsent";
        private const string PrefsAnalyticsConsent = "CyveBex_GdprAnalyticsConsent";

        /// <summary>
        /// ISO 3166 country codes of the EEA (EU members, Iceland, Liechtenstein, Norway) and the UK.
        /// </summary>
        private static readonly string[] GdprCountries =
        {
            "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE",
            "IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE",
            "IS", "LI", "NO",
            "GB"
        };

        #region Consent

        public static bool IsGdprApplicable()
        {
            string country = DalmevanGDPRUtils.GetLocale();
            if (string.IsNullOrEmpty(country) || country == "Unknown")
            {
                return true;
            }

            return Array.IndexOf(GdprCountries, country.ToUpperInvariant()) >= 0;
        }

        public static bool IsAnswered()
        {
            return PlayerPrefs.GetInt(PrefsAnswered, 0) == 1;
        }

        public static bool HasAdsConsent()
        {
            return GetConsent(PrefsAdsConsent);
        }

        public static bool HasAnalyticsConsent()
        {
            return GetConsent(PrefsAnalyticsConsent);
        }

        private static bool GetConsent(string key)
        {
            if (!IsGdprApplicable())
            {
                return true;
            }

            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        /// <summary>
        /// Stores the player's answer and applies it at once.
        /// </summary>
        public static void SetConsent(bool ads, bool analytics)
        {
            PlayerPrefs.SetInt(PrefsAdsConsent, ads ? 1 : 0);
            PlayerPrefs.SetInt(PrefsAnalyticsConsent, analytics ? 1 : 0);
            PlayerPrefs.SetInt(PrefsAnswered, 1);
            ApplyConsent();
        }

        public static void ApplyConsent()
        {
            bool ads = HasAdsConsent();
            bool analytics = HasAnalyticsConsent();
            DalmevanLog.Log(TAG, string.Format("Applying consent - applicable: {0} - ads: {1} - analytics: {2}",
                                               IsGdprApplicable(), ads, analytics));

            DalmevanAds.SetConsent(ads);
            DalmevanTrackers.SetConsent(ads);
            MixpanelWrapper.SetConsent(analytics);
        }

        public static string GetIDFA()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        #endregion

        #region Views

        /// <summary>
        /// Shown only where GDPR applies and the player has not answered yet.
        /// </summary>
        public static void ShowGDPRBanner()
        {
            if (!IsGdprApplicable())
            {
                DalmevanLog.Log(TAG, "GDPR not applicable, no consent banner");
                return;
            }

            if (IsAnswered())
            {
                DalmevanLog.Log(TAG, "Consent already answered, no consent banner");
                return;
            }

            ConsentBannerView.Show();
        }

        public static void ShowGDPRSettings(Action onClosed)
        {
            ConsentSettingsView.Show(onClosed);
        }

        public static void RequestGdprApplicability(Action<bool> callback)
        {
            bool applicable = IsGdprApplicable();
            DalmevanLog.Log(TAG, "GDPR applicable: " + applicable);
            if (callback != null)
            {
                callback(applicable);
            }
        }

        #endregion
    }
}
