/*
 * Serves interstitials and rewarded videos through the Prime31 Chartboost Android plugin. New
 * cache requests go out only while nothing is on screen, which isShowing tracks. Interstitial
 * calls also stop while hideBanner has set bannerHided. Plugin events subscribed in OnEnable set
 * the ready flags, clear isShowing, queue the next interstitial and hand rewards to the callbacks
 * that showRewardedVideo stored. Each has check needs both the ready flag from a cache event and
 * the plugin's own cache answer.
 */
using UnityEngine;
using System.Collections;
using System;

public class BannerChartBoostAndroid : BANNER {
	
	/// <summary>
	/// Set by hideBanner through BANNER.Close. It blocks interstitial checks, requests and shows,
	/// and it makes isVisible false, so BANNER.Update stops requesting.
	/// </summary>
	bool bannerHided = false;
	
	/// <summary>
	/// Chartboost location used for every interstitial call.
	/// </summary>
	static string layerMain = "zhopa";
	
	void OutDebug(object obj) {
	}
	
	void OutDebugWarning(object obj) {
	}
	
	/// <summary>
	/// inited becomes true only after the plugin init returns; every cache, check and show path
	/// tests it.
	/// </summary>
	public override void init(string app_id, string app_key) {
		Prime31.ChartboostAndroid.init(app_id, app_key, true);
		inited = true;
	}
	
	/// <summary>
	/// Each flag is set true by its cache event and false by its failure event. Neither is cleared
	/// after a show, so from then on the plugin's cache check decides.
	/// </summary>
	bool readyInterstitial = false;
	bool readyRewardedVideo = false;
	
	/// <summary>
	/// Callbacks waiting for the current video's result. Each successful show appends one, and
	/// onRewardedVideoReport calls them all once and then drops the list.
	/// </summary>
	ArrayList onRewardedVideoComplete = null;
	
	public override bool isVisible() {
		return !bannerHided;
	}
	
	public override bool hasRewardedVideo() {
		if (inited && readyRewardedVideo) {
			return Prime31.ChartboostAndroid.hasCachedRewardedVideo("None");
		} 
		return false;
	}
	
	/// <summary>
	/// True from a show until a finish event, a complete event or an interstitial load failure;
	/// while it is set, no new cache request is made.
	/// </summary>
	bool isShowing = false;
	
	/// <summary>
	/// With nothing cached the call does nothing: onComplete is neither stored nor invoked.
	/// </summary>
	public override void showRewardedVideo(Action<int> onComplete) {
		if (hasRewardedVideo()) {
			OutDebug("cha-cha-cha-cha-cha-cha   BannerChartBoostAndroid.showRewardedVideo");
			
			if (onComplete != null) {
				if (onRewardedVideoComplete == null) { 
					onRewardedVideoComplete = new ArrayList();
				}
				onRewardedVideoComplete.Add(onComplete);
			}
			
			Prime31.ChartboostAndroid.showRewardedVideo("None");
			isShowing = true;
		} 
	}
	
	/// <summary>
	/// Skips caching when a video is already ready or something is on screen.
	/// </summary>
	public override void requestRewardedVideo() {
		if (inited && !hasRewardedVideo() && !isShowing) {
			OutDebug("cha-cha-cha-cha-cha-cha   BANNERChartBoost.requestRewardedVideo");
			Prime31.ChartboostAndroid.cacheRewardedVideo("None");
		} 
	}
	
	//---------------------------------------------------------------
	
	public override bool hasInterstitial() {
		// Because the hidden state is checked here, Close also makes BANNER.RequiredInterstitial
		// false.
		if (inited && readyInterstitial && !bannerHided) {
			return Prime31.ChartboostAndroid.hasCachedInterstitial(layerMain);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The cache is not checked here, and isShowing stays set until a finish or load-failure event
	/// arrives.
	/// </summary>
	public override void showInterstitial() {
		if (inited && !bannerHided) {
			OutDebug("cha-cha-cha-cha-cha-cha   BannerChartBoostAndroid.ShowInterstitial");
			Prime31.ChartboostAndroid.showInterstitial(layerMain);
			isShowing = true;
		}
	}
	
	public override void requestInterstitial() {
		
		if (inited && !bannerHided && !isShowing) {
			OutDebug("cha-cha-cha-cha-cha-cha   BANNERChartBoost CacheInterstitial");
			Prime31.ChartboostAndroid.cacheInterstitial(layerMain);
		}
	}
	
	/// <summary>
	/// For this provider the banner is only this flag; no plugin call is made.
	/// </summary>
	public override void showBanner() {
		bannerHided = false;
	}
	
	public override void hideBanner() {
		bannerHided = true;
	}
	
	/// <summary>
	/// Calls every stored callback in order with the reward, then clears the list. Finish reports 0
	/// and complete reports the real reward, so whichever event arrives first sets the value the
	/// callbacks get; the later event finds the list null.
	/// </summary>
	void onRewardedVideoReport(int reward) {
		if (onRewardedVideoComplete != null) {
			for(int i=0; i < onRewardedVideoComplete.Count; i++) {
				Action<int> callback = (Action<int>)onRewardedVideoComplete[i];
				if (callback != null) {
					callback(reward);
				}
			}
		}
		onRewardedVideoComplete = null;
	}
	
	void OnEnable() {
		// Listen to all impression-related events
		Prime31.ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		// The failure events are wired to handlers with differing names; OnDisable must remove
		// exactly the same pairs.
		Prime31.ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
		Prime31.ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		
		Prime31.ChartboostAndroidManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
		Prime31.ChartboostAndroidManager.didFailToCacheMoreAppsEvent += didFailToLoadMoreAppsEvent;
		Prime31.ChartboostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent;
		
		// Listen to all rewarded video events
		Prime31.ChartboostAndroidManager.didCacheRewardedVideoEvent += didCacheRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += didFailToLoadRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFinishRewardedVideoEvent += didFinishRewardedVideoEvent;
		
		Prime31.ChartboostAndroidManager.didCompleteRewardedVideoEvent += didCompleteRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFailToLoadUrlEvent += didFailToLoadUrlEvent;
	}
	
	
	void OnDisable() {
		// Remove all the event handlers
		Prime31.ChartboostAndroidManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Prime31.ChartboostAndroidManager.didFailToCacheInterstitialEvent -= didFailToLoadInterstitialEvent;
		Prime31.ChartboostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		
		Prime31.ChartboostAndroidManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
		Prime31.ChartboostAndroidManager.didFailToCacheMoreAppsEvent -= didFailToLoadMoreAppsEvent;
		Prime31.ChartboostAndroidManager.didFinishMoreAppsEvent -= didFinishMoreAppsEvent;
		
		Prime31.ChartboostAndroidManager.didCacheRewardedVideoEvent -= didCacheRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFailToLoadRewardedVideoEvent -= didFailToLoadRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFinishRewardedVideoEvent -= didFinishRewardedVideoEvent;
		
		Prime31.ChartboostAndroidManager.didCompleteRewardedVideoEvent -= didCompleteRewardedVideoEvent;
		Prime31.ChartboostAndroidManager.didFailToLoadUrlEvent -= didFailToLoadUrlEvent;
	}
	
	
	void didFailToLoadMoreAppsEvent(string location, string error)	{
		OutDebugWarning("cha-cha-cha-cha-cha-cha   didFailToLoadMoreAppsEvent: " + error);
	}
	
	
	void didCacheInterstitialEvent(string location) {
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheInterstitialEvent ++ READY ++ : " + location + ", has=" + BANNER.HasInterstitial());
		Debug.LogWarning("didCacheInterstitial - success");
		// Restamping delays BANNER.Update's next request by 10 seconds once this ad stops counting
		// as ready.
		lastInterstitialRequestTime = Time.time;
		readyInterstitial = true;
	}
	
	void didFailToLoadInterstitialEvent(string location, string error) {
		OutDebugWarning("cha-cha-cha-cha-cha-cha  didFailToLoadInterstitialEvent: -- FAILED CACHE -- " + location + " error=" + error);
		Debug.LogWarning("didFailToCacheInterstitial - fail");
		lastInterstitialRequestTime = Time.time;
		readyInterstitial = false;
		// A show that could not load its interstitial gets no finish event.
		isShowing = false;
	}
	
	void didCacheMoreAppsEvent(string location)	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheMoreAppsEvent");
	}
	
	void didFinishInterstitialEvent(string location, string reason) {
		OutDebug("cha-cha-cha-cha-cha-cha   didFinishInterstitialEvent: " + location + " reason=" + reason);
		
		// isShowing is cleared before requestInterstitial, which would otherwise skip caching the
		// next ad. MESSAGE_INTERSTITIAL_FINISHED then goes to the components on this GameObject.
		isShowing = false;
		
		lastInterstitialRequestTime = Time.time;
		
		requestInterstitial();
		
		SendMessage(MESSAGE_INTERSTITIAL_FINISHED);
	}
	
	void didCloseMoreAppsEvent() {
		OutDebug("cha-cha-cha-cha-cha-cha   didCloseMoreAppsEvent");
	}
	
	void didFinishMoreAppsEvent(string location, string reason) {
		OutDebug("cha-cha-cha-cha-cha-cha   didFinishMoreAppsEvent: " + reason);
	}
	
	void didCacheRewardedVideoEvent(string location) {
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheRewardedVideoEvent: " + location);
		Debug.LogWarning("didCacheRewardedVideoEvent - success");
		readyRewardedVideo = true;
	}
	
	void didFailToLoadRewardedVideoEvent(string location, string error) {
		OutDebug("cha-cha-cha-cha-cha-cha   didFailToLoadRewardedVideoEvent: " + location);
		// Only the ready flag is cleared; isShowing is left as it is and no callback is called.
		readyRewardedVideo = false;
	}
	
	void didFinishRewardedVideoEvent(string location, string reason) {
		OutDebug("cha-cha-cha-cha-cha-cha   didFinishRewardedVideoEvent. Location: " + location + ", reason: " + reason);
		isShowing = false;
		// A finished video reports 0. That value reaches waiting callbacks only if the complete
		// event has not already delivered them.
		onRewardedVideoReport(0);
	}
	
	void didCompleteRewardedVideoEvent(int reward) {
		OutDebug("cha-cha-cha-cha-cha-cha   didCompleteRewardedVideoEvent. Reward: " + reward);
		isShowing = false;
		onRewardedVideoReport(reward);
	}
	
	void didShowInterstitialEvent(string location) {
		OutDebug("cha-cha-cha-cha-cha-cha   didShowInterstitialEvent: " + location);
	}
	
	void didShowMoreAppsEvent() {
		OutDebug("cha-cha-cha-cha-cha-cha   didShowMoreAppsEvent");
	}
	
	void didFailToLoadUrlEvent(string url) {
		OutDebug("cha-cha-cha-cha-cha-cha   didFailToLoadUrlEvent: " + url);
	}
	
	public override string Name {
		get {
			return "BannerChartBoostAndroid";
		}
	}
}
