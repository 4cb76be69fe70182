using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.GDPR;

namespace CyveBexSdk.Internal.GDPR.Utils {
	public static class DalmevanGDPRUtils {
		public enum GDPRType {
			Dalmevan,
			DalmevanSP,
			ATT
		}

		private class Info {
			public string Name;
			public string PrivacyPolicyUrl;
		}

		public static GDPRType GetGDPRType() {
			return GDPRType.Dalmevan;
		}

		public static string GetLocale() {
#if UNITY_ANDROID
			AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            string locale = defaultLocale.Call<string>("getCountry");
            return locale;
#else
			return "Unknown";
#endif
		}

		public static string GetOsType() {
#if UNITY_ANDROID
			return "android";
#else
			return "ios";
#endif
		}

		public static string GetUserStatus() {
			return DalmevanAnalytics.IsFirstTimeAppLaunched() ? "new" : "old";
		}

		const string PopupVersion = "2.0";

		public static string GetCyveBexVersion() {
			return "3.6.0";
		}

		public static string GetAppVersion() {
			return Application.version;
		}

		public static string GetPopupVersion() {
			return PopupVersion;
		}

		static Info[] _sdks = new[] { 
			new Info() { Name = "Dalmevan", 				PrivacyPolicyUrl = "https://www.publisher.example/app-privacy-policy" },
			new Info() { Name = "Crashlytics", 			PrivacyPolicyUrl = "https://try.crashlytics.com/terms/privacy-policy.pdf" },
			new Info() { Name = "Mixpanel", 			PrivacyPolicyUrl = "https://mixpanel.com/legal/privacy-policy/" },
			new Info() { Name = "Tenjin", 				PrivacyPolicyUrl = "https://www.tenjin.io/privacy/" },
			new Info() { Name = "GameAnalytics", 		PrivacyPolicyUrl = "https://gameanalytics.com/privacy" },
			new Info() { Name = "SafeDK", 				PrivacyPolicyUrl = "https://www.safedk.com/privacy" }
		};

		static Info[] _networks = new[] { 
			new Info() { Name = "AdColony", 			PrivacyPolicyUrl = "https://www.adcolony.com/privacy-policy/" },
			new Info() { Name = "AdMob", 				PrivacyPolicyUrl = "https://policies.google.com/privacy" },
			new Info() { Name = "AOL", 					PrivacyPolicyUrl = "https://policies.oath.com/us/en/oath/privacy/index.html" },
			new Info() { Name = "AppLovin", 			PrivacyPolicyUrl = "https://applovin.com/privacy/" },
            new Info() { Name = "AppOnboard", 			PrivacyPolicyUrl = "https://www.apponboard.com/privacy-policy/" },
			new Info() { Name = "Chartboost", 			PrivacyPolicyUrl = "https://chartboost.zendesk.com/hc/en-us/articles/200780269-Privacy-Policy?mobile_site=true" },
			new Info() { Name = "Criteo", 				PrivacyPolicyUrl = "https://www.criteo.com/privacy/" },
			new Info() { Name = "Facebook", 			PrivacyPolicyUrl = "https://www.facebook.com/about/privacy" },
			new Info() { Name = "Fyber", 				PrivacyPolicyUrl = "https://www.fyber.com/privacy-policy/" },
			new Info() { Name = "InMobi", 				PrivacyPolicyUrl = "https://www.inmobi.com/privacy-policy/" },
			new Info() { Name = "IronSource", 			PrivacyPolicyUrl = "https://developers.ironsrc.com/ironsource-mobile/air/ironsource-mobile-privacy-policy/" },
			new Info() { Name = "Mintegral", 			PrivacyPolicyUrl = "https://www.mintegral.com/en/privacy" },
			new Info() { Name = "Mopub", 				PrivacyPolicyUrl = "https://www.mopub.com/legal/privacy/" },
			new Info() { Name = "Ogury", 				PrivacyPolicyUrl = "https://www.ogury.com/privacy/" },
			new Info() { Name = "Tapjoy", 				PrivacyPolicyUrl = "https://www.tapjoy.com/legal/#privacy-policy" },
			new Info() { Name = "UnityAds", 			PrivacyPolicyUrl = "https://unity3d.com/fr/legal/privacy-policy" },
			new Info() { Name = "Vungle", 				PrivacyPolicyUrl = "https://vungle.com/privacy/" },
			new Info() { Name = "DalmevanAds", 			PrivacyPolicyUrl = "https://ads.publisher.example/#/privacy-policy" },
			new Info() { Name = "Firebase", 			PrivacyPolicyUrl = "https://firebase.google.com/support/privacy" },
		};

		public static string[] GetSdksNames() {
			var sdks = new string[_sdks.Length];
			for(int i = 0; i < sdks.Length; i++) {
				sdks[i] = _sdks[i].Name;
			}
			return sdks;
		}

		public static string[] GetAllPrivacyPolicies() {
			var privacyPolicies = new string[_sdks.Length + _networks.Length];
			for(int i = 0; i < _sdks.Length; i++) {
				privacyPolicies[i] = _sdks[i].PrivacyPolicyUrl;
			}
			for(int i = 0; i < _networks.Length; i++) {
				privacyPolicies[i + _sdks.Length] = _networks[i].PrivacyPolicyUrl;
			}
			return privacyPolicies;
		}

		public static IEnumerable<string> GetAdvertisingPrivacyPolicies() {
			return _networks.Select(p => p.PrivacyPolicyUrl);
		}

		public static IEnumerable<string> GetAnalyticsPrivacyPolicies() {
			return _sdks.Where(p => p.Name != "Dalmevan").Select(p => p.PrivacyPolicyUrl);
		}

		public static string[] GetNetworksNames() {
			var networks = new string[_networks.Length];
			for(int i = 0; i < networks.Length; i++) {
				networks[i] = _networks[i].Name;
			}
			return networks;
		}
	}
}
