/*
 * Stand-in for the MoPub ad SDK (MoPubAndroid, MoPubBase, MoPubManager): instead of a native ad
 * network it is a plain network that always fills. Every call is written as one "[MoPub] ..." line
 * through Debug.Log, and the SDK's answers are raised as MoPubManager events on a later frame by a
 * hidden MonoBehaviour ("MoPub"), each also written as a "[MoPub] event ..." line:
 * InitializeSdk -> OnSdkInitializedEvent; RequestInterstitialAd -> OnInterstitialLoadedEvent;
 * ShowInterstitialAd -> OnInterstitialShownEvent, then OnInterstitialDismissedEvent;
 * RequestRewardedVideo -> OnRewardedVideoLoadedEvent (HasRewardedVideo is true from then until the
 * video is shown); ShowRewardedVideo -> OnRewardedVideoShownEvent, OnRewardedVideoReceivedRewardEvent,
 * OnRewardedVideoClosedEvent one frame apart, or Shown then Closed without a reward when the player
 * closes it early (StandInMoPub.CloseRewardedVideoEarly, default from the environment variable
 * MOPUB_CLOSE_REWARDED_EARLY=1), or OnRewardedVideoFailedToPlayEvent when none is loaded;
 * CreateBanner -> OnAdLoadedEvent with the height of a 320x50 banner scaled to the screen width.
 * PartnerApi consent calls are recorded as lines. Loaded state lives on the hidden object, so it
 * goes when StandIn.Reset destroys it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PluginStandIns;

public static class MoPubBase
{
    public enum AdPosition
    {
        BottomCenter,
    }

    public enum LogLevel
    {
        MPLogLevelNone,
        MPLogLevelDebug,
    }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
        public MediatedNetwork[] MediatedNetworks;
    }

    /// <summary>
    /// A network given by its adapter configuration class name; the SupportedNetwork types are
    /// named by their type.
    /// </summary>
    public class MediatedNetwork
    {
        public string AdapterConfigurationClassName;
        public Dictionary<string, object> NetworkConfiguration;
        public Dictionary<string, object> MediationSettings;
    }

    public static class SupportedNetwork
    {
        public class AdMob : MediatedNetwork { }
        public class Tapjoy : MediatedNetwork { }
        public class AppLovin : MediatedNetwork { }
        public class AdColony : MediatedNetwork { }
        public class Chartboost : MediatedNetwork { }
        public class Facebook : MediatedNetwork { }
        public class IronSource : MediatedNetwork { }
        public class OnebyAOL : MediatedNetwork { }
        public class Unity : MediatedNetwork { }
        public class Vungle : MediatedNetwork { }
    }
}

/// <summary>
/// Test and host switch of the stand-in network (no real counterpart).
/// </summary>
public static class StandInMoPub
{
    private static bool? _closeRewardedVideoEarly;

    /// <summary>
    /// When true the player closes each rewarded video before the reward. Until set, it follows
    /// the environment variable MOPUB_CLOSE_REWARDED_EARLY ("1" = true).
    /// </summary>
    public static bool CloseRewardedVideoEarly
    {
        get { return _closeRewardedVideoEarly ?? Environment.GetEnvironmentVariable("MOPUB_CLOSE_REWARDED_EARLY") == "1"; }
        set { _closeRewardedVideoEarly = value; }
    }
}

public static class MoPubAndroid
{
    /// <summary>
    /// The network's side: runs the answers on later frames and keeps which rewarded videos are
    /// loaded.
    /// </summary>
    internal sealed class Network : LaterRunner
    {
        public readonly HashSet<string> LoadedRewardedVideos = new HashSet<string>();
    }

    private static Network _network;

    private static Network Net()
    {
        return LaterRunner.Ensure(ref _network, "MoPub");
    }

    private static void Log(string message)
    {
        Debug.Log("[MoPub] " + message);
    }

    private static string Q(string s)
    {
        return LogFormat.Value(s);
    }

    public static class PartnerApi
    {
        public static void GrantConsent()
        {
            Log("PartnerApi.GrantConsent");
        }

        public static void RevokeConsent()
        {
            Log("PartnerApi.RevokeConsent");
        }
    }

    public static void InitializeSdk(MoPubBase.SdkConfiguration config)
    {
        StringBuilder networks = new StringBuilder();
        if (config.MediatedNetworks != null)
        {
            foreach (MoPubBase.MediatedNetwork network in config.MediatedNetworks)
            {
                if (networks.Length > 0) networks.Append(", ");
                networks.Append(network.AdapterConfigurationClassName ?? network.GetType().Name);
                if (network.NetworkConfiguration != null)
                    networks.Append(" config ").Append(LogFormat.Map(network.NetworkConfiguration));
                if (network.MediationSettings != null)
                    networks.Append(" mediation ").Append(LogFormat.Map(network.MediationSettings));
            }
        }

        Log(string.Format("InitializeSdk adUnit {0} logLevel {1} networks [{2}]", Q(config.AdUnitId), config.LogLevel, networks));
        string adUnit = config.AdUnitId;
        Net().Later(1, () => MoPubManager.RaiseSdkInitialized(adUnit));
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnits)
    {
        Log("LoadBannerPluginsForAdUnits [" + string.Join(", ", Array.ConvertAll(adUnits, Q)) + "]");
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnits)
    {
        Log("LoadInterstitialPluginsForAdUnits [" + string.Join(", ", Array.ConvertAll(adUnits, Q)) + "]");
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnits)
    {
        Log("LoadRewardedVideoPluginsForAdUnits [" + string.Join(", ", Array.ConvertAll(adUnits, Q)) + "]");
    }

    #region Banner
    public static void CreateBanner(string adUnit, MoPubBase.AdPosition position)
    {
        Log(string.Format("CreateBanner {0} {1}", Q(adUnit), position));
        // A 320x50 banner stretched to the screen's width.
        float height = Screen.width * 50f / 320f;
        Net().Later(1, () => MoPubManager.RaiseAdLoaded(adUnit, height));
    }

    public static void ShowBanner(string adUnit, bool shouldShow)
    {
        Log(string.Format("ShowBanner {0} {1}", Q(adUnit), LogFormat.Value(shouldShow)));
    }

    public static void DestroyBanner(string adUnit)
    {
        Log("DestroyBanner " + Q(adUnit));
    }
    #endregion

    #region Interstitial
    public static void RequestInterstitialAd(string adUnit, string keywords, string userDataKeywords)
    {
        Log("RequestInterstitialAd " + Q(adUnit));
        Net().Later(1, () => MoPubManager.RaiseInterstitialLoaded(adUnit));
    }

    public static void ShowInterstitialAd(string adUnit)
    {
        Log("ShowInterstitialAd " + Q(adUnit));
        Network net = Net();
        net.Later(1, () => MoPubManager.RaiseInterstitialShown(adUnit));
        net.Later(2, () => MoPubManager.RaiseInterstitialDismissed(adUnit));
    }
    #endregion

    #region RewardedVideo
    public static void RequestRewardedVideo(string adUnit, List<Dictionary<string, object>> mediationSettings, string keywords,
        string userDataKeywords, double latitude, double longitude, string customerId)
    {
        Log("RequestRewardedVideo " + Q(adUnit));
        Network net = Net();
        net.Later(1, () =>
        {
            net.LoadedRewardedVideos.Add(adUnit);
            MoPubManager.RaiseRewardedVideoLoaded(adUnit);
        });
    }

    public static bool HasRewardedVideo(string adUnit)
    {
        return _network != null && _network.LoadedRewardedVideos.Contains(adUnit);
    }

    public static void ShowRewardedVideo(string adUnit, string customData)
    {
        bool closeEarly = StandInMoPub.CloseRewardedVideoEarly;
        Log(string.Format("ShowRewardedVideo {0}{1}", Q(adUnit), closeEarly ? " (player closes it early)" : ""));
        Network net = Net();
        if (!net.LoadedRewardedVideos.Remove(adUnit))
        {
            net.Later(1, () => MoPubManager.RaiseRewardedVideoFailedToPlay(adUnit, "No rewarded video loaded for " + adUnit));
            return;
        }

        net.Later(1, () => MoPubManager.RaiseRewardedVideoShown(adUnit));
        if (closeEarly)
        {
            net.Later(2, () => MoPubManager.RaiseRewardedVideoClosed(adUnit));
        }
        else
        {
            net.Later(2, () => MoPubManager.RaiseRewardedVideoReceivedReward(adUnit, "", 0f));
            net.Later(3, () => MoPubManager.RaiseRewardedVideoClosed(adUnit));
        }
    }
    #endregion
}

/// <summary>
/// The SDK's static events. Only the stand-in network raises them, each with a "[MoPub] event" line.
/// </summary>
public static class MoPubManager
{
    public static event Action<string> OnSdkInitializedEvent;

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    private static void Log(string eventName, string adUnit, string rest = "")
    {
        Debug.Log("[MoPub] event " + eventName + " " + LogFormat.Value(adUnit) + rest);
    }

    internal static void RaiseSdkInitialized(string adUnit)
    {
        Log("OnSdkInitializedEvent", adUnit);
        OnSdkInitializedEvent?.Invoke(adUnit);
    }

    internal static void RaiseAdLoaded(string adUnit, float height)
    {
        Log("OnAdLoadedEvent", adUnit, " height " + LogFormat.Value(height));
        OnAdLoadedEvent?.Invoke(adUnit, height);
    }

    internal static void RaiseInterstitialLoaded(string adUnit)
    {
        Log("OnInterstitialLoadedEvent", adUnit);
        OnInterstitialLoadedEvent?.Invoke(adUnit);
    }

    internal static void RaiseInterstitialShown(string adUnit)
    {
        Log("OnInterstitialShownEvent", adUnit);
        OnInterstitialShownEvent?.Invoke(adUnit);
    }

    internal static void RaiseInterstitialDismissed(string adUnit)
    {
        Log("OnInterstitialDismissedEvent", adUnit);
        OnInterstitialDismissedEvent?.Invoke(adUnit);
    }

    internal static void RaiseRewardedVideoLoaded(string adUnit)
    {
        Log("OnRewardedVideoLoadedEvent", adUnit);
        OnRewardedVideoLoadedEvent?.Invoke(adUnit);
    }

    internal static void RaiseRewardedVideoShown(string adUnit)
    {
        Log("OnRewardedVideoShownEvent", adUnit);
        OnRewardedVideoShownEvent?.Invoke(adUnit);
    }

    internal static void RaiseRewardedVideoFailedToPlay(string adUnit, string error)
    {
        Log("OnRewardedVideoFailedToPlayEvent", adUnit, " " + LogFormat.Value(error));
        OnRewardedVideoFailedToPlayEvent?.Invoke(adUnit, error);
    }

    internal static void RaiseRewardedVideoReceivedReward(string adUnit, string reward, float amount)
    {
        Log("OnRewardedVideoReceivedRewardEvent", adUnit, " " + LogFormat.Value(reward) + " " + LogFormat.Value(amount));
        OnRewardedVideoReceivedRewardEvent?.Invoke(adUnit, reward, amount);
    }

    internal static void RaiseRewardedVideoClosed(string adUnit)
    {
        Log("OnRewardedVideoClosedEvent", adUnit);
        OnRewardedVideoClosedEvent?.Invoke(adUnit);
    }
}
