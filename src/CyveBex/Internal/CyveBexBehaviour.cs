/*
 * The SDK's MonoBehaviour, placed in the first scene as the SDK's prefab. The first Awake starts
 * the SDK: settings, the analytics launch with the stored consent, the store and the ads. The SDK
 * runs its delayed calls and coroutines on it.
 */
using System;
using System.Collections;
using UnityEngine;
using CyveBexSdk.Internal.Ads;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.IAP;

namespace CyveBexSdk.Internal
{
    public class CyveBexBehaviour : MonoBehaviour
    {
        private const string TAG = "CyveBexBehaviour";

        private static CyveBexBehaviour _instance;
        private static bool _sdkStarted;

        /// <summary>
        /// Time.realtimeSinceStartup when the SDK started; the interstitial pacing counts from it.
        /// </summary>
        public static float StartTime { get; private set; }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
            }

            if (!_sdkStarted)
            {
                _sdkStarted = true;
                StartSdk();
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        private static void StartSdk()
        {
            StartTime = Time.realtimeSinceStartup;
            DalmevanLog.Log(TAG, "Starting CyveBex 3.6.0");

            DalmevanSettings settings = DalmevanSettings.Instance;
            DalmevanAnalytics.OnAppLaunched();
            DalmevanIAP.Initialize();
            DalmevanAds.Initialize(settings);
        }

        #region Scheduling

        private static CyveBexBehaviour Instance
        {
            get { return _instance; }
        }

        public static void InvokeAfter(Action action, float seconds)
        {
            Instance.StartCoroutine(InvokeAfterRoutine(action, seconds));
        }

        public static void InvokeCoroutine(IEnumerator routine)
        {
            Instance.StartCoroutine(routine);
        }

        /// <summary>
        /// Waits in real time, so the game's slow motion does not stretch the SDK's delays.
        /// </summary>
        private static IEnumerator InvokeAfterRoutine(Action action, float seconds)
        {
            yield return new WaitForSecondsRealtime(seconds);
            action();
        }

        #endregion
    }
}
