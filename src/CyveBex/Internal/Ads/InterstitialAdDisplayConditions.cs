/*
 * Pacing for full-screen ads. Before the first interstitial the delay counts from the SDK start,
 * after it from the last interstitial (or the last fully watched rewarded video). The conditions
 * are also met once enough games were played since the last interstitial. Time is real time
 * (Time.realtimeSinceStartup).
 */
using UnityEngine;

namespace CyveBexSdk.Internal.Ads
{
    public class InterstitialAdDisplayConditions
    {
        private const int DefaultDelayBeforeFirst = 30;
        private const int DefaultDelayBetween = 30;
        private const int DefaultMaxGamesBetween = 3;

        private readonly int _delayBeforeFirst;
        private readonly int _delayBetween;
        private readonly int _maxGamesBetween;

        private bool _firstDisplayed;
        /// <summary>
        /// Start of the time count; until the first restart it is the SDK start.
        /// </summary>
        private float? _countStart;
        private int _gamesSinceLast;

        public InterstitialAdDisplayConditions()
            : this(DefaultDelayBeforeFirst, DefaultDelayBetween, DefaultMaxGamesBetween)
        {
        }

        public InterstitialAdDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd,
                                               int delayInSecondsBetweenInterstitialAds,
                                               int maxGamesBetweenInterstitialAds)
        {
            _delayBeforeFirst = delayInSecondsBeforeFirstInterstitialAd;
            _delayBetween = delayInSecondsBetweenInterstitialAds;
            _maxGamesBetween = maxGamesBetweenInterstitialAds;
        }

        private float SecondsCounted
        {
            get { return Time.realtimeSinceStartup - (_countStart ?? CyveBexBehaviour.StartTime); }
        }

        private int CurrentDelay
        {
            get { return _firstDisplayed ? _delayBetween : _delayBeforeFirst; }
        }

        private bool EnoughGames
        {
            get { return _maxGamesBetween > 0 && _gamesSinceLast >= _maxGamesBetween; }
        }

        public bool AreConditionsMet()
        {
            return SecondsCounted >= CurrentDelay || EnoughGames;
        }

        public void InterstitialDisplayed()
        {
            _firstDisplayed = true;
            _countStart = Time.realtimeSinceStartup;
            _gamesSinceLast = 0;
        }

        public void RewardedVideoDisplayed(bool watched)
        {
            if (watched)
            {
                _countStart = Time.realtimeSinceStartup;
            }
        }

        public void GamePlayed()
        {
            _gamesSinceLast++;
        }

        public string GetCurrentStateToString()
        {
            return string.Format("First interstitial shown: {0} - Seconds: {1:0.0}/{2} - Games: {3}/{4} - Conditions met: {5}",
                                 _firstDisplayed, SecondsCounted, CurrentDelay, _gamesSinceLast, _maxGamesBetween,
                                 AreConditionsMet());
        }
    }
}
