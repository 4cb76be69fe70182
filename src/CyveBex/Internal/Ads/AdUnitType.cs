/*
 * The three kinds of ad unit a mediation adapter serves.
 */
namespace CyveBexSdk.Internal.Ads
{
    public enum AdUnitType
    {
        Banner,
        Interstitial,
        RewardedVideo
    }
}
