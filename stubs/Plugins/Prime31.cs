// Stand-in for the Prime31 AdMob, Chartboost and Flurry plugins: no ad network answers here, so every request fails; Flurry logs its events.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 67 // events the game listens to but no stand-in raises

public enum AdMobAndroidAd { SMART_BANNER }

public enum AdMobAdPlacement { TOP_CENTER, BOTTOM_CENTER }

namespace Prime31
{
	// The native plugins report back on a later frame; this object delivers queued events on the next one.
	class PluginEvents : MonoBehaviour
	{
		static PluginEvents instance;
		List<Action> queue = new List<Action>();

		public static void Post(Action a)
		{
			if (instance == null) {
				GameObject go = new GameObject("Prime31PluginEvents");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PluginEvents>();
			}
			instance.queue.Add(a);
		}

		void Update()
		{
			List<Action> now = queue;
			queue = new List<Action>();
			foreach (Action a in now) a();
		}
	}

	public static class AdMob
	{
		/// <summary>
		/// Real AdMob fetches an ad here; this stub only queues interstitialFailedToReceiveAdEvent
		/// with "no ad", and isInterstitialReady stays false.
		/// </summary>
		public static void requestInterstitial(string adUnitId, string testDeviceId) { AdMobAndroidManager.FailInterstitial(); }
		public static void displayInterstitial() { }
		public static bool isInterstitialReady() { return false; }
	}

	public static class AdMobAndroid
	{
		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { AdMobAndroidManager.FailBanner(); }
		public static void refreshAd() { AdMobAndroidManager.FailBanner(); }
		public static void destroyBanner() { }
		public static void hideBanner(bool shouldHide) { }
	}

	public static class AdMobAndroidManager
	{
		public static event Action dismissingScreenEvent, leavingApplicationEvent, presentingScreenEvent, receivedAdEvent;
		public static event Action interstitialDismissingScreenEvent, interstitialLeavingApplicationEvent, interstitialPresentingScreenEvent, interstitialReceivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent, interstitialFailedToReceiveAdEvent;

		internal static void FailBanner()
		{
			PluginEvents.Post(delegate { if (failedToReceiveAdEvent != null) failedToReceiveAdEvent("no ad"); });
		}

		internal static void FailInterstitial()
		{
			PluginEvents.Post(delegate { if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent("no ad"); });
		}
	}

	public static class ChartboostAndroid
	{
		public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) { }
		public static void cacheInterstitial(string location) { ChartboostAndroidManager.FailInterstitial(location); }
		public static bool hasCachedInterstitial(string location) { return false; }
		/// <summary>
		/// Showing never displays an ad here: like caching, it queues
		/// didFailToCacheInterstitialEvent for the location.
		/// </summary>
		public static void showInterstitial(string location) { ChartboostAndroidManager.FailInterstitial(location); }
		public static void cacheRewardedVideo(string location) { ChartboostAndroidManager.FailRewardedVideo(location); }
		public static bool hasCachedRewardedVideo(string location) { return false; }
		public static void showRewardedVideo(string location) { ChartboostAndroidManager.FailRewardedVideo(location); }
	}

	public static class ChartboostAndroidManager
	{
		public static event Action<string> didCacheInterstitialEvent, didCacheMoreAppsEvent, didCacheRewardedVideoEvent, didFailToLoadUrlEvent;
		public static event Action<string, string> didFailToCacheInterstitialEvent, didFinishInterstitialEvent, didFailToCacheMoreAppsEvent, didFinishMoreAppsEvent;
		public static event Action<string, string> didFailToLoadRewardedVideoEvent, didFinishRewardedVideoEvent;
		public static event Action<int> didCompleteRewardedVideoEvent;

		internal static void FailInterstitial(string location)
		{
			PluginEvents.Post(delegate { if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location, "no ad"); });
		}

		internal static void FailRewardedVideo(string location)
		{
			PluginEvents.Post(delegate { if (didFailToLoadRewardedVideoEvent != null) didFailToLoadRewardedVideoEvent(location, "no ad"); });
		}
	}

	public static class FlurryAnalytics
	{
		// Every logged event in order: its name and a copy of its parameters.
		public static List<KeyValuePair<string, Dictionary<string, string>>> loggedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void startSession(string apiKey, bool enableCrashReporting) { }

		/// <summary>
		/// Unlike Flurry, nothing is sent anywhere and startSession does nothing; each event is
		/// only kept in loggedEvents and written to the Unity log.
		/// </summary>
		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			Dictionary<string, string> copy = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
			loggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, copy));
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in copy) pairs.Add(p.Key + "=" + p.Value);
			Debug.Log("Flurry event: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
		}
	}
}
