using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using mixpanel;
using CyveBexSdk.Internal.Analytics.Trackers;
using CyveBexSdk.Internal.CrossPromo.Models;

namespace CyveBexSdk.Internal.Analytics
{
	/// <summary>
	/// Helper static class to track Mixpanel events appropriately.
	/// Have to ensure events are always pushed to Mixpanel in the right order, plus take care of caching for when mixpanel is not initialized
	/// </summary>
	public static class MixpanelWrapper
	{
		private const string TAG = "MixpanelWrapper";
		private const string AbTestPropertyName = "AB Test";
		private const string OSTypePropertyName = "OS Type";
		private const string FirstAppVersionPropertyName = "First Time App Version";
		private const string CreationDatePropertyName = "Creation Date";
		private const string CyveBexPropertyName = "CyveBex Version";
		private const string AppLaunchedFirstTimeEventName = "App Launched First Time";
		private const string AppLaunchedEventName = "App Launched";
		private const string GamePlayedEventName = "Game Played";
		
		// Used to track amount of Ads shown in Mixpanel
		private const string PrefsFSShownCount = "CyveBex_FSShownCount";
		private const string PrefsRVShownCount = "CyveBex_RVShownCount";
		private const string FsShownEventName = "FS Shown";
		private const string RvShownEventName = "RV Shown";

		private static Queue<MixpanelEvent> _queuedEvents = new Queue<MixpanelEvent>();
		private static bool _isInitialized;
		// Enabled until Initialize(false), so events tracked before Initialize are queued.
		private static bool _isEnabled = true;
		
		/// <summary>
		/// Ensures events are queued in appropriately & all data is registered for tracking. Events pushed to queue will be fired ASAP
		/// </summary>
		public static void Initialize(bool enabled)
		{
			_isEnabled = enabled;
			if(!_isEnabled) return;
			
			DalmevanLog.Log(TAG,"Mixpanel initialized, tracking pending events: " + _queuedEvents.Count);
			while (_queuedEvents.Count != 0)
			{
				var mixpanelEvent = _queuedEvents.Dequeue();
				mixpanelEvent.Track();
			}
			_isInitialized = true;
		}

		#region EventsTrackers

		public static void MixpanelTrack(string eventName, Value props = null)
		{
			if(!_isEnabled) return;
			
			if (props == null)
			{
				props = new Value();
			}

			props["InternetReachability"] = Application.internetReachability.ToString();

			CustomMixpanelEvent customMixpanelEvent = new CustomMixpanelEvent
			{
				EventName = eventName,
				Props = props
			};

			if (!_isInitialized)
			{
				DalmevanLog.Log(TAG,"Mixpanel NOT initialized queuing event..."+eventName);
				_queuedEvents.Enqueue(customMixpanelEvent);
			}
			else
			{
				customMixpanelEvent.Track();
			}
		}

		public static void OnFirstAppLaunched()
		{
			if(!_isEnabled) return;
			
			DalmevanLog.Log(TAG, $"OnFirstAppLaunched: Sending {AppLaunchedFirstTimeEventName} event to Mixpanel");
			MixpanelTrack(AppLaunchedFirstTimeEventName);
		}

		public static void OnAppLaunched()
		{
			if(!_isEnabled) return;
			
			DalmevanLog.Log(TAG, $"OnAppLaunched: Sending {AppLaunchedEventName} event to Mixpanel");
			MixpanelTrack(AppLaunchedEventName);
		}

		public static void OnGameStarted()
		{
			if(!_isEnabled) return;
			
			OnGameStartedMixpanelEvent mixpanelEvent = new OnGameStartedMixpanelEvent();
			if (!_isInitialized)
			{
				_queuedEvents.Enqueue(mixpanelEvent);
			}
			else
			{
				mixpanelEvent.Track();
			}
		}

		/// <summary>
		/// Track Game Played Event
		/// </summary>
		/// <param name="levelComplete"></param>
		/// <param name="score"></param>
		/// <param name="eventProperties"></param>
		public static void OnGameFinished(bool levelComplete, float score, int gameCount, Dictionary<string, object> eventProperties)
		{
			if(!_isEnabled) return;
			
			var props = GetValuesFromProperties(eventProperties);

			props["Win"] = levelComplete;
			props["Score"] = score;
			props["Game Number"] = gameCount;

			DalmevanLog.Log(TAG, "Sending Game #" + gameCount + " played event to Mixpanel.");

			MixpanelTrack(GamePlayedEventName, props);
		}

		/// <summary>
		/// Registers all super properties to be stored with each event
		/// </summary>
		public static void RegisterMixpanelSuperProperties()
		{
			if(!_isEnabled) return;
			
			DalmevanLog.Log(TAG, "Registering Mixpanel Super Properties");

			Mixpanel.Register(AbTestPropertyName, DalmevanAnalytics.GetPlayerCohort());
			Mixpanel.Register(FirstAppVersionPropertyName, Application.version);
			Mixpanel.Register(CyveBexPropertyName, "3.6.0");
			Mixpanel.Register(OSTypePropertyName, GetPlatform());
			Mixpanel.Register(CreationDatePropertyName, DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss")); 
		}

		public static void SetConsent(bool consent)
		{
			if(!_isEnabled) return;
			
			if (consent)
			{
				Mixpanel.OptInTracking();
			}
			else
			{
				Mixpanel.OptOutTracking();
			}
		}

		/// <summary>
		/// Tracks FS Shown event with an auto increasing value - For CyveBex user events count tracking in Mixpanel
		/// </summary>
		public static void TrackFsShown()
		{
			if(!_isEnabled) return;
			
			var props = new Value();

			var currentFsShown = PlayerPrefs.GetInt(PrefsFSShownCount, 0) + 1;
			PlayerPrefs.SetInt(PrefsFSShownCount, currentFsShown);

			props["Ad Number"] = currentFsShown;
			
			DalmevanLog.Log(TAG, "Sending FS Shown event to Mixpanel");
			MixpanelTrack(FsShownEventName, props);
		}
		/// <summary>
		/// Tracks RV Shown event with an auto increasing value - For CyveBex user events count tracking in Mixpanel
		/// </summary>
		public static void TrackRvShown()
		{
			if(!_isEnabled) return;
			
			var props = new Value();

			var currentRvShown = PlayerPrefs.GetInt(PrefsRVShownCount, 0) + 1;
			PlayerPrefs.SetInt(PrefsRVShownCount, currentRvShown);
			
			props["Ad Number"] = currentRvShown;
			
			DalmevanLog.Log(TAG, "Sending RV Shown event to Mixpanel");
			MixpanelTrack(RvShownEventName, props);
		}

		public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
		{
			if(!_isEnabled) return;
			
			var props = GetValuesFromProperties(eventProperties);

			DalmevanLog.Log(TAG, "Sending custom event to Mixpanel : " + eventName);

			MixpanelTrack(eventName, props);
		}

		public static void TrackPurchase(Product product, float productPriceInUSD)
		{
			if(!_isEnabled) return;
			
			var props = new Value();
			props["Product ID"] = product.definition.id;
			props["Price"] = productPriceInUSD;
			DalmevanLog.Log(TAG, "Tracking purchase in Mixpanel too");
			MixpanelTrack("Purchased", props);
		}

		#endregion

		#region Private_Stuff

		private static Value GetValuesFromProperties(Dictionary<string, object> eventProperties)
		{
			var props = new Value();

			if (eventProperties != null)
			{
				foreach (var key in eventProperties.Keys)
				{
					if (eventProperties[key] is int)
					{
						props[key] = (int) eventProperties[key];
					}
					else if (eventProperties[key] is string)
					{
						props[key] = (string) eventProperties[key];
					}
					else if (eventProperties[key] is float)
					{
						props[key] = (float) eventProperties[key];
					}
					else if (eventProperties[key] is bool)
					{
						props[key] = (bool) eventProperties[key];
					}
					else
					{
						DalmevanLog.LogW(TAG, "Ignoring unsupported event property type for key \"" + key + "\"!");
					}
				}
			}

			return props;
		}
		
		private static string GetPlatform()
		{
#if UNITY_IOS
		    return "iOS";
#else
			return "Android";
#endif
		}

		#endregion
		
		#region Events

		private abstract class MixpanelEvent
		{
			public abstract void Track();
		}

		private class CustomMixpanelEvent : MixpanelEvent 
		{
			public string EventName;
			public Value Props;

			public override void Track()
			{
				if (Props != null)
				{
					Mixpanel.Track(EventName,Props);
				}
				else
				{
					Mixpanel.Track(EventName);
				}
			}
		}

		private class OnGameStartedMixpanelEvent : MixpanelEvent
		{
			public override void Track()
			{
				Mixpanel.StartTimedEvent(GamePlayedEventName);
			}
		}


		public static void TrackCrossPromoErrorEvent(string eventName, string errorMessage)
		{
			if(!_isEnabled) return;

			var props = new Value();
			props["Error"] = errorMessage;

			DalmevanLog.Log(TAG, "Sending " + eventName + " to Mixpanel");

			MixpanelTrack(eventName, props);
		}
		
		public static void TrackCrossPromoEvent(string eventName, AssetModel asset)
		{
			if(!_isEnabled) return;

			var props = new Value();
			props["Game Name"] = asset.game.name;
			props["Ad Format"] = asset.cp_format;

			DalmevanLog.Log(TAG, "Sending " + eventName + " to Mixpanel");

			MixpanelTrack(eventName, props);
		}

		#endregion
	}

	[Serializable]
	class StoreReceipt
	{
		public string Store;
		public string TransactionID;
		public string Payload;
	}
	
	[Serializable]
	class GooglePayload
	{
		public string json;
		public string signature;
	}
}
