/*
 * The SDK's settings: ad unit ids, the ad network keys and the A/B test cohorts. They ship as the
 * JSON TextAsset Resources/DalmevanSettings, read once on first use with JsonUtility.
 */
using System;
using UnityEngine;

namespace CyveBexSdk.Internal
{
    [Serializable]
    public class AdUnits
    {
        public string BannerAdUnit;
        public string InterstitialAdUnit;
        public string RewardedVideoAdUnit;
        public string InterstitialAtLaunchAdUnit;
    }

    [Serializable]
    public class DalmevanSettings
    {
        private const string TAG = "DalmevanSettings";
        private const string ResourceName = "DalmevanSettings";

        public AdUnits AndroidAdUnits;
        public string AdMobAndroidAppId;
        public string TapjoyAndroidSdkKey;
        /// <summary>
        /// The A/B test cohorts a player can be put in; the control group ("") is not listed.
        /// </summary>
        public string[] AbTestCohorts;

        private static DalmevanSettings _instance;

        public static DalmevanSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Load();
                }

                return _instance;
            }
        }

        private static DalmevanSettings Load()
        {
            TextAsset asset = Resources.Load<TextAsset>(ResourceName);
            if (asset == null)
            {
                throw new InvalidOperationException("CyveBex settings not found: Resources/" + ResourceName);
            }

            DalmevanSettings settings = JsonUtility.FromJson<DalmevanSettings>(asset.text);
            DalmevanLog.Log(TAG, string.Format("Settings loaded: {0} A/B test cohorts", settings.AbTestCohorts.Length));
            return settings;
        }
    }
}
