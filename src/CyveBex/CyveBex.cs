/*
 * The publisher SDK's entry point for the game: one static call per feature, each passed to the
 * SDK part that does it (ads, analytics, premium and store, consent, cross-promotion, rate
 * prompt). The SDK itself is started by CyveBexBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveBexSdk.Internal.Ads;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.AppRater;
using CyveBexSdk.Internal.CrossPromo.Canvas;
using CyveBexSdk.Internal.GDPR;
using CyveBexSdk.Internal.IAP;

/// <summary>
/// Forwards each game call to the SDK part in charge of it and keeps no state of its own, except
/// the count of finished games stored in PlayerPrefs. OnGameFinished is the only call with logic of
/// its own: it raises that count, tells the ads part that a game was played, and then sends the
/// count with the analytics event.
/// </summary>
public static class CyveBex
{
    /// <summary>
    /// PlayerPrefs key of the number of games finished, sent with each Game Played event.
    /// </summary>
    private const string PrefsGameCount = "CyveBex_GameCount";

    #region Ads

    /// <summary>
    /// In InterstitialAdDisplayConditions, a max games value of 0 or less switches off the games
    /// rule, so only the delays count; the default conditions use 30, 30 and 3.
    /// </summary>
    public static void SetInterstitialAdsDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd,
                                                           int delayInSecondsBetweenInterstitialAds,
                                                           int maxGamesBetweenInterstitialAds)
    {
        DalmevanAds.SetInterstitialAdsDisplayConditions(delayInSecondsBeforeFirstInterstitialAd,
                                                        delayInSecondsBetweenInterstitialAds,
                                                        maxGamesBetweenInterstitialAds);
    }

    public static void ShowInterstitial(Action onComplete, bool ignoreConditions)
    {
        DalmevanAds.ShowInterstitial(onComplete, ignoreConditions);
    }

    public static bool IsRewardedVideoAvailable()
    {
        return DalmevanAds.IsRewardedVideoAvailable();
    }

    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        DalmevanAds.ShowRewardedVideo(onComplete);
    }

    public static void ShowBanner()
    {
        // No callback is passed, so the caller is never told the banner height.
        DalmevanAds.ShowBanner(null);
    }

    public static void HideBanner()
    {
        DalmevanAds.HideBanner();
    }

    #endregion

    #region Analytics

    public static void OnGameStarted()
    {
        MixpanelWrapper.OnGameStarted();
    }

    public static void OnGameFinished(bool levelComplete, float score)
    {
        // The count is kept in PlayerPrefs across restarts and is raised before it is used, so the
        // first finished game sends 1; a stored 4 becomes 5, is saved and is then sent.
        int gameCount = PlayerPrefs.GetInt(PrefsGameCount, 0) + 1;
        PlayerPrefs.SetInt(PrefsGameCount, gameCount);

        DalmevanAds.OnGamePlayed();
        MixpanelWrapper.OnGameFinished(levelComplete, score, gameCount, null);
    }

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
    {
        MixpanelWrapper.TrackCustomEvent(eventName, eventProperties);
    }

    public static string GetPlayerCohort()
    {
        // On the first call the cohort is drawn at random among the settings' cohorts and the
        // control group (""). It is then stored, so later calls return the same value.
        return DalmevanAnalytics.GetPlayerCohort();
    }

    public static void ShowCohortDebugMenu()
    {
        // A second call while the menu is open only logs a message and returns.
        CohortDebugMenuView.Show();
    }

    #endregion

    #region Premium

    public static bool IsPremium()
    {
        return DalmevanPremium.IsPremium();
    }

    public static void RestorePurchases()
    {
        DalmevanIAP.RestorePurchases();
    }

    #endregion

    #region GDPR

    public static void ShowGDPRBanner()
    {
        DalmevanGDPR.ShowGDPRBanner();
    }

    public static void ShowGDPRSettings(Action onClosed)
    {
        DalmevanGDPR.ShowGDPRSettings(onClosed);
    }

    public static void RequestGdprApplicability(Action<bool> callback)
    {
        DalmevanGDPR.RequestGdprApplicability(callback);
    }

    #endregion

    #region CrossPromo

    public static void ShowCrossPromo()
    {
        CrossPromoEvents.TriggerShow();
    }

    public static void HideCrossPromo()
    {
        CrossPromoEvents.TriggerHide();
    }

    #endregion

    #region AppRater

    public static void TryToShowAppRater()
    {
        RatePromptView.TryToShow();
    }

    #endregion
}
