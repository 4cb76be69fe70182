/*
 * The game's service interface: storage, timers, routing and analytics calls that GameData and
 * GameCore make through the instance CREATOR hands out. TalritixImp is its implementation.
 */
using UnityEngine;

using GameAnalyticsSDK;

namespace Talritix
{
    #region Talritix
    public interface Talritix
    {
        #region constructors
        /// <summary>
        /// Init is declared before the other members; none of them state whether they need it
        /// first.
        /// </summary>
        void Init();
        #endregion

        #region data storage methods
        /// <summary>
        /// Mirrors SettingsUtils.ToggleSound in name and signature: the bool tells the caller the
        /// sound state after the toggle.
        /// </summary>
        bool ToggleSound(AudioSource audioSource);
        void EnableSound(AudioSource audioSource, bool enable);
        void SavePrefData(string key, string value);
        void SavePrefData(string key, int value);
        string GetPrefStringData(string key);
        int GetPrefIntData(string key);
        /// <summary>
        /// Both user-data members are limited to SecureData types, unlike the plain string and int
        /// pref members above.
        /// </summary>
        void SaveUserData<T>(string key, T value) where T : SecureData;
        T GetUserData<T>(string key) where T : SecureData;
        #endregion

        #region Rewards
        /// <summary>
        /// The wait is given in whole seconds, as an int.
        /// </summary>
        int GetSecondsToReward();
        void NotifyRewardReceived();
        #endregion

        #region time utils
        /// <summary>
        /// The round and game timers are separate pairs, each started by one member and read in
        /// seconds by its partner.
        /// </summary>
        void StartRoundTimeStamp();
        float GetRoundSeconds();
        void StartGameTimer();
        float GetGamePlayInSeconds();
        #endregion

        #region routing utils
        void NavigateToStorePage();
        void NavigateToFacebookPage();
        #endregion

        #region tracking
        void FireRoundStartEvent(int level, int attempt);
        void FireRoundStartOnBoardingEvent();
        /// <summary>
        /// The end and fail events repeat the level and attempt passed to FireRoundStartEvent,
        /// beside the round's counts and time played.
        /// </summary>
        void FireRoundEndEvent(int level, int attempt, int score, int stage, int prefect_beat_count, int beat_count, int balls_spawned,
            int bombs_spawned, int seq_shots_spawned, float time_played, int pu_spawned, int pu_picked);
        void FireRoundOnBoardingEndEvent(int beat_count, int user_punch_count, float time_played, int balls_spawned, int perfect_beat_count);
        /// <summary>
        /// Unlike the end event, the fail event adds a reason and a power-up name as strings.
        /// </summary>
        void FireRoundFailEvent(int level, int attempt, int score, int stage, int prefect_beat_count, int beat_count, float time_played, string reason, int balls_spawned,
            int bombs_spawned, int seq_shots_spawned, string power_up, int pu_spawned, int pu_picked);
        void FireCharacterUnlocked(int id, string name, int attempt);
        void FireSingleEvent(string singleEvent);
        /// <summary>
        /// This overload sends the same kind of named event with a float value attached.
        /// </summary>
        void FireSingleEvent(string singleEvent, float eventValue);
        /// <summary>
        /// GAResourceFlowType comes from the GameAnalytics SDK and marks the resource as gained
        /// (Source) or spent (Sink).
        /// </summary>
        void FireResourceEvent(GAResourceFlowType action, string currency, float amount, string itemType, string itemId);
        void FireErrorEvent(string errorEvent);
        #endregion
    }
    #endregion
}
