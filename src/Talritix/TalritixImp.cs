/*
 * A single shared service object starts GameAnalytics and the Facebook SDK on first use. It then
 * passes sound, preference and user-data calls to SettingsUtils, page requests to RoutingUtils,
 * and analytics events to GameAnalytics, the Facebook SDK and CyveBex. The reward, round and
 * game timers each store a start time in preferences as text holding seconds from
 * SUtils.GetSeconds. Every read works out elapsed time against the current clock, so the matching
 * Start or Notify call must come first for a read to mean anything.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using GameAnalyticsSDK;
using Facebook.Unity;

namespace Talritix
{
    #region TalritixImp
    public class TalritixImp : Talritix
    {
        /// <summary>
        /// Preference keys for the three stored timestamps; each value is written as text by
        /// concatenating a double with an empty string.
        /// </summary>
        private const string lastRewardTimeKey = "time_last_reward";
        private const string roundTimeKey = "round_time";
        private const string gameTimerKey = "game_timer";


        /// <summary>
        /// Created lazily by GetInstance; the private constructor makes GetInstance the only way to
        /// get an instance.
        /// </summary>
        private static Talritix instance;

        #region constructors
        private TalritixImp()
        {
            // Because construction runs Init, both SDKs are initialized when GetInstance first
            // creates the instance.
            Init();
        }
        public static Talritix GetInstance()
        {
            if (instance == null)
            {
                instance = new TalritixImp();
            }

            return instance; 
        }

        public void Init()
        {
            GameAnalyticsSDK.GameAnalytics.Initialize();

            FB.Init();
        }
        #endregion
       

        #region data storage methods
        public bool ToggleSound(AudioSource audioSource)
        {
            return SettingsUtils.ToggleSound(audioSource);
        }

        public void EnableSound(AudioSource audioSource, bool enable)
        {
            SettingsUtils.EnableSound(audioSource, enable);
        }

        public void SavePrefData(string key, string value)
        {
            SettingsUtils.SaveToPref(key, value);
        }

        public void SavePrefData(string key, int value)
        {
            SettingsUtils.SaveToPref(key, value);
        }

        public string GetPrefStringData(string key)
        {
            return SettingsUtils.GetStringFromPrefs(key);
        }


        public int GetPrefIntData(string key)
        {
            return SettingsUtils.GetIntFromPrefs(key);
        }


        public void SaveUserData<T>(string key, T value) where T : SecureData
        {
            SettingsUtils.Save<T>(key, value);
        }

        public T GetUserData<T>(string key) where T : SecureData
        {
            return SettingsUtils.Load<T>(key);
        }
        #endregion

        #region Rewards
        /// <summary>
        /// Returns the seconds left in a 7200-second cooldown since the last reward. Example:
        /// stored 1000, now 1800, so 7200 - 800 = 6400. After more than 7200 seconds the result
        /// goes negative. It is 0 when the stored text can't be parsed as a number, so callers
        /// should treat 0 or less as ready.
        /// </summary>
        public int GetSecondsToReward()
        {            
            int result = 0;

            try
            {
                result = (int)(TalritixAppConfig.REWARD_DELAY_IN_SECONDS - (SUtils.GetSeconds(DateTime.Now) - double.Parse(GetPrefStringData(lastRewardTimeKey))));
            }
            catch (FormatException)
            {
                //no reward time is stored
            }

            return result;
        }


        /// <summary>
        /// Starts the reward cooldown by storing the current seconds; GetSecondsToReward measures
        /// from this stamp.
        /// </summary>
        public void NotifyRewardReceived()
        {
            SavePrefData(lastRewardTimeKey, SUtils.GetSeconds(DateTime.Now) + "");
        }
        #endregion

        #region time utils
        /// <summary>
        /// Call at round start; GetRoundSeconds measures from this stamp, and calling it again
        /// restarts the count.
        /// </summary>
        public void StartRoundTimeStamp()
        {
            SavePrefData(roundTimeKey, SUtils.GetSeconds(DateTime.Now) + "");
        }

        /// <summary>
        /// Elapsed seconds since StartRoundTimeStamp, narrowed to float; 0 when the stored text
        /// isn't a number.
        /// </summary>
        public float GetRoundSeconds()
        {
            float result = 0;

            try
            {
                result = (float)(SUtils.GetSeconds(DateTime.Now) - double.Parse(GetPrefStringData(roundTimeKey)));
            }
            catch (FormatException)
            {
                //no round time is stored
            }

            return result;
        }

        /// <summary>
        /// Same scheme as the round timer but under its own key, so round and game timings never
        /// overwrite each other.
        /// </summary>
        public void StartGameTimer()
        {
            SavePrefData(gameTimerKey, SUtils.GetSeconds(DateTime.Now) + "");
        }

        public float GetGamePlayInSeconds()
        {
            float result = 0;

            try
            {
                result = (float) (SUtils.GetSeconds(DateTime.Now) - double.Parse(GetPrefStringData(gameTimerKey)));
            }
            catch (FormatException)
            {
                //no game time is stored
            }

            return result;
        }
        #endregion

        #region routing utils
        public void NavigateToStorePage()
        {
            RoutingUtils.RequestRate();
        }

        public void NavigateToFacebookPage()
        {
            RoutingUtils.RequestFacebook();
        }
        #endregion

        #region tracking implementatin
        #region round fire events
        /// <summary>
        /// Sent only to the Facebook SDK, with level and attempt as parameters; no GameAnalytics or
        /// CyveBex event is raised here.
        /// </summary>
        public void FireRoundStartEvent(int level, int attempt)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["level"] = level;
            param["attempt"] = attempt;

            FB.LogAppEvent("round_start", null, param);
         }

        /// <summary>
        /// A parameterless marker sent as a GameAnalytics design event and as a Facebook SDK event
        /// under the same name.
        /// </summary>
        public void FireRoundStartOnBoardingEvent()
        {
            GameAnalytics.NewDesignEvent("onboarding_started");
            FB.LogAppEvent("onboarding_started");
        }

        /// <summary>
        /// Builds one dictionary and hands the same object to both the Facebook SDK and
        /// CyveBex, so renaming a key changes both reports.
        /// </summary>
        public void FireRoundEndEvent(int level, int attempt, int score, int stage, int prefect_beat_count, int beat_count, int balls_spawned,
        int bombs_spawned, int seq_shots_spawned, float time_played, int pu_spawned, int pu_picked)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["level"] = level;
            param["attempt"] = attempt;
            param["score"] = score;
            param["stage"] = stage;
            param["prefect_beat_count"] = prefect_beat_count;
            param["beat_count"] = beat_count;

            param["balls_spawned"] = balls_spawned;
            param["bombs_spawned"] = bombs_spawned;
            param["seq_shots_spawned"] = seq_shots_spawned;
            param["time_played"] = time_played;

            param["pu_spawned"] = pu_spawned;
            param["pu_picked"] = pu_picked;

            FB.LogAppEvent("round_end", null, param);
            CyveBex.TrackCustomEvent("round_end", param);
        }

        /// <summary>
        /// Unlike the round events, no level or attempt is included; the same dictionary goes to
        /// both trackers.
        /// </summary>
        public void FireRoundOnBoardingEndEvent(int beat_count, int user_punch_count, float time_played, int balls_spawned, int perfect_beat_count)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["user_punch_count"] = user_punch_count;
            param["time_played"] = time_played;

            param["balls_spawned"] = balls_spawned;
            param["perfect_beat_count"] = perfect_beat_count;
            param["beat_count"] = beat_count;

            FB.LogAppEvent("onboarding_finished", null, param);
            CyveBex.TrackCustomEvent("onboarding_finished", param);
        }

        /// <summary>
        /// Uses the same keys as FireRoundEndEvent plus the string fields reason and power_up, sent
        /// to the same two trackers.
        /// </summary>
        public void FireRoundFailEvent(int level, int attempt, int score, int stage, int prefect_beat_count, int beat_count, float time_played, string reason, int balls_spawned,
            int bombs_spawned, int seq_shots_spawned, string power_up, int pu_spawned, int pu_picked)
        {
             Dictionary<string, object> param = new Dictionary<string, object>();
             param["level"] = level;
             param["attempt"] = attempt;
             param["score"] = score;
             param["stage"] = stage;
             param["prefect_beat_count"] = prefect_beat_count;
             param["beat_count"] = beat_count;

             param["time_played"] = time_played;
             param["reason"] = reason;

             param["balls_spawned"] = balls_spawned;
             param["bombs_spawned"] = bombs_spawned;
             param["seq_shots_spawned"] = seq_shots_spawned;
             param["power_up"] = power_up;

             param["pu_spawned"] = pu_spawned;
             param["pu_picked"] = pu_picked;

             FB.LogAppEvent("round_fail", null, param);
             CyveBex.TrackCustomEvent("round_fail", param);
        }

        public void FireCharacterUnlocked(int id, string name, int attempt)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["id"] = id;
            param["name"] = name;
            param["attempt"] = attempt;

            FB.LogAppEvent("character_unlocked", null, param);
            CyveBex.TrackCustomEvent("character_unlocked", param);
        }
        #endregion
        /// <summary>
        /// Sends the same event name to GameAnalytics and the Facebook SDK; the overload below also
        /// attaches a numeric value to both.
        /// </summary>
        public void FireSingleEvent(string singleEvent)
        {
            GameAnalytics.NewDesignEvent(singleEvent);
            FB.LogAppEvent(singleEvent);
        }

        public void FireSingleEvent(string singleEvent, float eventValue)
        {
            GameAnalytics.NewDesignEvent(singleEvent, eventValue);
            FB.LogAppEvent(singleEvent, eventValue);
        }

        /// <summary>
        /// GameAnalytics gets a typed resource event. The Facebook SDK gets an event named after
        /// the flow type's enum name, such as Source or Sink, and all five values, the enum
        /// included, go in as parameters.
        /// </summary>
        public void FireResourceEvent(GAResourceFlowType action, string currency, float amount, string itemType, string itemId)
        {
            GameAnalytics.NewResourceEvent(action, currency, amount, itemType, itemId);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param["action"] = action;
            param["currency"] = currency;
            param["amount"] = amount;
            param["itemType"] = itemType;
            param["itemId"] = itemId;

            FB.LogAppEvent(action.ToString(), null, param);
        }

        /// <summary>
        /// GameAnalytics records the text with Error severity, while the Facebook SDK receives it
        /// only as an event name.
        /// </summary>
        public void FireErrorEvent(string errorEvent)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, errorEvent);
            FB.LogAppEvent(errorEvent);
        }
        #endregion
        
    }
    #endregion
}
