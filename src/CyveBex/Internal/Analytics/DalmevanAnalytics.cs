/*
 * The SDK's own analytics: the launch sequence run at SDK start (Mixpanel set up, the stored
 * consent applied, the super properties registered at the first launch, then Mixpanel told about
 * the launch and the tracking endpoint about the app open), the full-screen and rewarded ad
 * impressions sent to both trackers, and the player's A/B test cohort. The cohort is drawn at
 * random on first use among the settings' cohorts and the control group (""), then kept in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using CyveBexSdk.Internal.Analytics.Trackers;
using CyveBexSdk.Internal.GDPR;

namespace CyveBexSdk.Internal.Analytics
{
    public static class DalmevanAnalytics
    {
        private const string TAG = "DalmevanAnalytics";
        private const string PrefsAppLaunchCount = "CyveBex_AppLaunchCount";
        private const string PrefsPlayerCohort = "CyveBex_PlayerCohort";

        /// <summary>
        /// Decided once per run from the stored launch count, so it stays true for the whole first
        /// run.
        /// </summary>
        private static bool? _isFirstTimeAppLaunched;

        public static bool IsFirstTimeAppLaunched()
        {
            if (_isFirstTimeAppLaunched == null)
            {
                _isFirstTimeAppLaunched = PlayerPrefs.GetInt(PrefsAppLaunchCount, 0) == 0;
            }

            return _isFirstTimeAppLaunched.Value;
        }

        #region Launch

        public static void OnAppLaunched()
        {
            bool firstLaunch = IsFirstTimeAppLaunched();
            int launchCount = PlayerPrefs.GetInt(PrefsAppLaunchCount, 0) + 1;
            PlayerPrefs.SetInt(PrefsAppLaunchCount, launchCount);
            DalmevanLog.Log(TAG, "App launch #" + launchCount);

            MixpanelWrapper.Initialize(true);
            DalmevanGDPR.ApplyConsent();
            if (firstLaunch)
            {
                MixpanelWrapper.RegisterMixpanelSuperProperties();
                MixpanelWrapper.OnFirstAppLaunched();
            }

            MixpanelWrapper.OnAppLaunched();
            DalmevanTrackers.TrackAppOpen();
        }

        #endregion

        #region Ads

        public static void OnFsShown()
        {
            MixpanelWrapper.TrackFsShown();
            DalmevanTrackers.TrackFsShown();
        }

        public static void OnRvShown()
        {
            MixpanelWrapper.TrackRvShown();
            DalmevanTrackers.TrackRvShown();
        }

        #endregion

        #region Cohorts

        public static string[] GetCohorts()
        {
            return DalmevanSettings.Instance.AbTestCohorts;
        }

        /// <summary>
        /// With the four cohorts of the settings, a draw of 4 (one past the last cohort) puts the
        /// player in the control group.
        /// </summary>
        public static string GetPlayerCohort()
        {
            if (!PlayerPrefs.HasKey(PrefsPlayerCohort))
            {
                string[] cohorts = GetCohorts();
                int draw = UnityEngine.Random.Range(0, cohorts.Length + 1);
                string cohort = draw < cohorts.Length ? cohorts[draw] : string.Empty;
                PlayerPrefs.SetString(PrefsPlayerCohort, cohort);
                DalmevanLog.Log(TAG, "Player put in cohort: \"" + cohort + "\"");
            }

            return PlayerPrefs.GetString(PrefsPlayerCohort, string.Empty);
        }

        /// <summary>
        /// Only a cohort of the settings or the control group ("") is accepted.
        /// </summary>
        public static bool SetPlayerCohort(string cohort)
        {
            if (cohort != string.Empty && Array.IndexOf(GetCohorts(), cohort) < 0)
            {
                DalmevanLog.LogW(TAG, "Unknown cohort: \"" + cohort + "\"");
                return false;
            }

            PlayerPrefs.SetString(PrefsPlayerCohort, cohort);
            DalmevanLog.Log(TAG, "Player cohort set to: \"" + cohort + "\"");
            return true;
        }

        #endregion
    }
}
