/*
 * What DalmevanAds needs from a mediation network. DalmevanAds picks one implementing class by
 * reflection and creates it with its parameterless constructor.
 */
using System;

namespace CyveBexSdk.Internal.Ads
{
    public interface IMediationAdapter
    {
        void Initialize(DalmevanSettings settings, Action sdkInitialized);
        bool IsSdkInitialized();
        void SetConsent(bool consent);
        void SetAdUnit(AdUnitType type, string adUnit);

        bool IsBannerAvailable();
        void ShowBanner(Action<float> onBannerDisplayed);
        void HideBanner();

        bool IsInterstitialAvailable();
        void ShowInterstitial(Action onComplete);

        bool IsRewardedVideoAvailable();
        void ShowRewardedVideo(Action<bool> onComplete);

        void DisableBannerAndInterstitial();
    }
}
