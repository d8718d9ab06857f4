/*
 * Static front end over ad-provider components added to ObjBase.ROOT: provider shows the banner,
 * providerInterstitial serves interstitials and is the video fallback, and providerUnityAds, when
 * created, takes video calls first. Init and the Request methods create providers lazily, and each
 * creation is skipped once its field is set, so repeated calls reuse the same components. Each
 * provider component also runs this class's Update, which refreshes its ad on orientation change,
 * retries banner loads every 7 seconds while a retry is armed, and keeps asking for an
 * interstitial. Subclasses override the virtual no-op hooks for their network.
 */
using UnityEngine;
using System;

public class BANNER : ObjBase {
	
	/// <summary>
	/// Filled by InitChartBoost; serves every interstitial call and is the video fallback when
	/// providerUnityAds is null.
	/// </summary>
	public static BANNER providerInterstitial;
	/// <summary>
	/// Every video method checks this before providerInterstitial, so once set it takes all video
	/// calls.
	/// </summary>
	public static BANNER providerUnityAds;
	/// <summary>
	/// Banner provider filled by InitAdMob; getSize, Hide and IsVisible read it first.
	/// </summary>
	public static BANNER provider = null;

	/// <summary>
	/// Time.time of the last ShowInterstitial call. It starts at 0, so RequiredInterstitial first
	/// turns true once the game has run longer than INTERSTITIAL_DELAY.
	/// </summary>
	static float lastInterstitialShow;
	
	/// <summary>
	/// Method name broadcast with SendMessage when an interstitial closes, so other components on
	/// the same GameObject can react.
	/// </summary>
	public const string MESSAGE_INTERSTITIAL_FINISHED = "MESSAGE_INTERSTITIAL_FINISHED";
	
	const string id_AdMob = "YOUR_ADMOB_PUBLISHER_ID";
	
	const string id_Android_banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
	const string id_iOS_banner = "YOUR_ADMOB_IOS_BANNER_ID";
	
	/// <summary>
	/// These null ids reach BannerAdmobAndroid.init. There a null interstitial id makes its
	/// interstitial request and show do nothing and its check return false.
	/// </summary>
	const string id_Android_interstitial = null;
	const string id_iOS_interstitial = null;
	
	const string id_Android_ChartBoost 	= "YOUR_CHARTBOOST_ANDROID_APP_ID";
	const string id_iOS_ChartBoost 		= "YOUR_CHARTBOOST_IOS_APP_ID";
	
	const string id_Android_ChartBoostKey = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	const string id_iOS_ChartBoostKey 	= "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
	
	const string id_UnityAds_iOS 	= "YOUR_UNITYADS_IOS_GAME_ID";
	const string id_UnityAds_android 	= "YOUR_UNITYADS_ANDROID_GAME_ID";
	
	const string id_Amazon 					= null;
	const string id_Amazon_ChartBoost 		= null;
	const string id_Amazon_ChartBoostKey 	= null;
	
	public enum Orientation {
		PORTRAIT,
		LANDSCAPE,
	}
	
	/// <summary>
	/// Only TOP changes the AdMob placement; every other value puts the banner at bottom centre.
	/// </summary>
	public enum AlignType {
		BOTTOM = 0,
		TOP = 1,
		CENTER = 2,
		CUSTOM = 3,
	}
	
	/// <summary>
	/// Set by subclass init overrides; the ChartBoost provider tests it before its cache, check and
	/// show calls.
	/// </summary>
	protected bool inited = false;
	
	public bool videoRequested = false;
	
	/// <summary>
	/// Time.time of the last banner request, or -1 when no retry is pending; while it is 0 or more,
	/// Update calls refreshAd every 7 seconds.
	/// </summary>
	protected float lastRequestTime = -1;			
	/// <summary>
	/// Written only by BannerAdmobAndroid when it creates a banner, so getSize reports zero until
	/// then.
	/// </summary>
	protected float bannerW;
	protected float bannerH;
	
	/// <summary>
	/// Update requests an interstitial only more than 10 seconds after this time; subclasses
	/// restamp it on requests and load results to keep that spacing.
	/// </summary>
	protected float lastInterstitialRequestTime;
	protected float lastVideoRequestTime = 0;
	
	/// <summary>
	/// Creates all three providers in this order. Each Init step does nothing once its field is
	/// set, so the Request methods can call Init every time.
	/// </summary>
	public static void Init() {
		InitAdMob();
		InitChartBoost();
		InitUnityAds();
	}
	
	/// <summary>
	/// The null check leaves providerUnityAds null when the id is null, and video calls then fall
	/// back to ChartBoost.
	/// </summary>
	public static void InitUnityAds() {
		if (providerUnityAds == null) {
			string gameId = id_UnityAds_android;
			if (gameId != null) {
				providerUnityAds = ObjBase.ROOT.AddComponent<BannerUnityAds>();
				providerUnityAds.init(gameId);
			}
		}
	}
	
	/// <summary>
	/// Creates the AdMob provider with bottom alignment; no banner appears until CreateAdMob calls
	/// showBanner.
	/// </summary>
	public static void InitAdMob() {
		if (provider == null) {
			provider = ObjBase.ROOT.AddComponent<BannerAdmobAndroid>();
			provider.init(id_AdMob, id_Android_banner, id_Android_interstitial, AlignType.BOTTOM);
		}
	}
	
	/// <summary>
	/// Creating the ChartBoost provider also calls showBanner, which for it only clears its hidden
	/// flag so interstitials may be cached and shown.
	/// </summary>
	public static void InitChartBoost() {
		if (providerInterstitial == null) {
			providerInterstitial = ObjBase.ROOT.AddComponent<BannerChartBoostAndroid>();
			providerInterstitial.init(id_Android_ChartBoost, id_Android_ChartBoostKey);
			providerInterstitial.showBanner();
		}
	}

	public static string GetProviderName_Interstitial() {
		if (providerInterstitial != null) {
			return providerInterstitial.Name;
		}
		
		return "NULL";
	}
	
	/// <summary>
	/// Reports the provider that the video calls would use: Unity Ads first, then ChartBoost, else
	/// the text NULL.
	/// </summary>
	public static string GetProviderName_RewardedVideo() {
		if (providerUnityAds != null) {
			return providerUnityAds.Name;
		}
		if (providerInterstitial != null) {
			return providerInterstitial.Name;
		}
		
		return "NULL";
	}
	
	/// <summary>
	/// Returns (0,0) without a provider or before the banner is first shown. After that the AdMob
	/// width is the screen width and the height comes from its density table.
	/// </summary>
	public static Vector2 getSize() {
		if (provider != null) {
			return provider.bannerSize();
		}
		
		return Vector2.zero;
	}
	
	public static void Create() {
		CreateAdMob();
		CreateChartBoost();
	}
	
	/// <summary>
	/// On an AdMob banner that already exists, showBanner refreshes the ad instead of creating a
	/// second banner.
	/// </summary>
	public static void CreateAdMob() {
		if (provider != null) {
			provider.showBanner();
		} else {
			InitAdMob();
			if (provider != null) {
				provider.showBanner();
			}
		}
	}
	
	/// <summary>
	/// Only creates the provider; an existing one that Close hid stays hidden.
	/// </summary>
	public static void CreateChartBoost() {
		if (providerInterstitial == null) {
			InitChartBoost();
		}
	}
	/// <summary>
	/// Hides only the AdMob banner, so ChartBoost interstitials stay available.
	/// </summary>
	public static void Hide() {
		if (provider != null) {
			provider.hideBanner();
		}
	}
	
	/// <summary>
	/// Hiding the ChartBoost provider makes its hasInterstitial false and its requests and shows
	/// skip until its showBanner runs again.
	/// </summary>
	public static void Close() {
		if (provider != null) {
			provider.hideBanner();
		}
		if (providerInterstitial != null) {
			providerInterstitial.hideBanner();
		}
	}
	
	/// <summary>
	/// Asks only the first existing provider: while Unity Ads is present, a cached ChartBoost video
	/// is never reported.
	/// </summary>
	public static bool HasRewardedVideo() {
		if (providerUnityAds != null) {
			if (providerUnityAds.hasRewardedVideo()) {
				return true;
			}
			return false;
		}
		if (providerInterstitial != null) {
			if (providerInterstitial.hasRewardedVideo()) {
				return true;
			}
			return false;
		}
		return false;
	}
	
	public static bool HasSkippableVideo() {
		if (providerUnityAds != null) {
			if (providerUnityAds.hasSkippableVideo()) {
				return true;
			}
			return false;
		}
		if (providerInterstitial != null) {
			if (providerInterstitial.hasSkippableVideo()) {
				return true;
			}
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Init runs first so a provider exists. The request goes to one provider only, with Unity Ads
	/// taking precedence.
	/// </summary>
	public static void RequestRewardedVideo() {
		Init();
		
		if (providerUnityAds != null) {
			providerUnityAds.videoRequested = true;
			providerUnityAds.requestRewardedVideo();
		} else if (providerInterstitial != null) {
			providerInterstitial.videoRequested = true;
			providerInterstitial.requestRewardedVideo();
		} 
	}
	
	public static void RequestSkippableVideo() {
		Init();
		
		if (providerUnityAds != null) {
			providerUnityAds.videoRequested = true;
			providerUnityAds.requestSkippableVideo();
		} else if (providerInterstitial != null) {
			providerInterstitial.videoRequested = true;
			providerInterstitial.requestSkippableVideo();
		} 
	}
	
	/// <summary>
	/// When Unity Ads exists but has no video, nothing is shown or called. onComplete gets -1 only
	/// when neither provider exists. ChartBoost is called without a readiness check and ignores the
	/// call when nothing is cached. The rewarded date is stored when the show is started, not when
	/// the video ends.
	/// </summary>
	public static void ShowRewardedVideo(Action<int> onComplete) {
		if (providerUnityAds != null) {
			if (providerUnityAds.hasRewardedVideo()) {
				providerUnityAds.showRewardedVideo(onComplete);
				ACCOUNT.SetLastRewardedDate();
			}
		} else if (providerInterstitial != null) {
			providerInterstitial.showRewardedVideo(onComplete);
			ACCOUNT.SetLastRewardedDate();
		} else if (onComplete != null) {
			onComplete(-1);
		}
	}
	
	/// <summary>
	/// Same routing as ShowRewardedVideo and the same stored date, so both kinds of video share one
	/// cooldown.
	/// </summary>
	public static void ShowSkippableVideo(Action<int> onComplete) {
		if (providerUnityAds != null) {
			if (providerUnityAds.hasSkippableVideo()) {
				providerUnityAds.showSkippableVideo(onComplete);
				ACCOUNT.SetLastRewardedDate();
			}
		} else if (providerInterstitial != null) {
			providerInterstitial.showSkippableVideo(onComplete);
			ACCOUNT.SetLastRewardedDate();
		} else if (onComplete != null) {
			onComplete(-1);
		}
	}
	
	/// <summary>
	/// True only when Time.time, the seconds since startup, is at least half of
	/// REWARDED_VIDEO_DELAY, more than that delay has passed since the stored date, and a video is
	/// ready. With a delay of 120, Time.time 70 and 130 seconds since the last show give true,
	/// while Time.time 50 gives false.
	/// </summary>
	public static bool RequiredRewardedVideo() {
		DateTime lastTime = ACCOUNT.GetLastRewardedDate();
		TimeSpan ts = DateTime.UtcNow - lastTime;
		
		Debug.Log(Time.time + " vs " + BALLANCE.REWARDED_VIDEO_DELAY);
		
		if (Time.time >= BALLANCE.REWARDED_VIDEO_DELAY/2 && ts.TotalSeconds > BALLANCE.REWARDED_VIDEO_DELAY && HasRewardedVideo()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same test as RequiredRewardedVideo, but the minimum time since startup is a fixed 30
	/// seconds.
	/// </summary>
	public static bool RequiredSkippableVideo() {
		DateTime lastTime = ACCOUNT.GetLastRewardedDate();
		TimeSpan ts = DateTime.UtcNow- lastTime;
		
		if (Time.time >= 30 && ts.TotalSeconds > BALLANCE.REWARDED_VIDEO_DELAY && HasSkippableVideo()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only ChartBoost is consulted; the AdMob provider's interstitials never count here.
	/// </summary>
	public static bool HasInterstitial() {
		if (providerInterstitial != null) {
			if (providerInterstitial.hasInterstitial()) {
				return true;
			}
			return false;
		}
		return false;
	}
	
	public static void RequestInterstitial() {
		Init();
		
		if (providerInterstitial != null) {
			providerInterstitial.requestInterstitial();
		} 
	}
	
	/// <summary>
	/// lastInterstitialShow is restamped whenever a provider exists, even when ChartBoost skips the
	/// show because it is hidden.
	/// </summary>
	public static void ShowInterstitial() {
		Debug.Log("ShowInterstitial: provider=" + (providerInterstitial != null ? providerInterstitial.name : "null"));
		
		if (providerInterstitial != null) {
			providerInterstitial.showInterstitial();
			
			lastInterstitialShow = Time.time;
		} 
	}

	/// <summary>
	/// True when more than INTERSTITIAL_DELAY seconds of Time.time have passed since the last
	/// ShowInterstitial and ChartBoost has one ready.
	/// </summary>
	public static bool RequiredInterstitial() {
		if (Time.time - lastInterstitialShow > BALLANCE.INTERSTITIAL_DELAY && HasInterstitial()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the AdMob banner's state whenever that provider exists; ChartBoost is asked only
	/// when it does not.
	/// </summary>
	public static bool IsVisible() {
		if (provider != null) {
			return provider.isVisible();
		}
		if (providerInterstitial != null) {
			return providerInterstitial.isVisible();
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs on each provider component. While visible, a move to a new orientation refreshes the
	/// ad. FaceUp, FaceDown and Unknown are ignored, so laying the device flat does not trigger a
	/// refresh.
	/// </summary>
	void Update() {
		if (isVisible()) {
			DeviceOrientation dev_orient = Input.deviceOrientation;
			if (dev_orient != orient && 
				dev_orient != DeviceOrientation.FaceUp &&
				dev_orient != DeviceOrientation.FaceDown &&
				dev_orient != DeviceOrientation.Unknown) 
			{
				refreshAd();
				orient = Input.deviceOrientation;
			}
		}
		
		//Refresh banner? ------------------
		if ((lastRequestTime >= 0) && 
		    ((Time.time - lastRequestTime) > 7 ))
		{
			// lastRequestTime is restamped before refreshing, so a load that keeps failing retries
			// every 7 seconds instead of every frame.
			lastRequestTime = Time.time;
			refreshAd();
		}
		
		// While visible and with nothing ready, an interstitial is requested at most once per 10
		// seconds. The stamp comes after the call, so it overrides any stamp set inside
		// requestInterstitial.
		if (isVisible() && !hasInterstitial() && (Time.time - lastInterstitialRequestTime > 10)) {
			requestInterstitial();
			lastInterstitialRequestTime = Time.time;
		}
		
	}
	
	/// <summary>
	/// Orientation of the last refresh. Its default is DeviceOrientation.Unknown, so the first
	/// upright reading refreshes once.
	/// </summary>
	DeviceOrientation orient;
	
	//---------------------------------------------------
	public virtual void init(string publisher_id, string banner_id, string interstitial_id, AlignType align) {}
	/// <summary>
	/// AdMob uses the four-argument form above, ChartBoost this id-and-key form, and Unity Ads the
	/// id-only form below; the base versions do nothing.
	/// </summary>
	public virtual void init(string app_id, string app_key) {}
	public virtual void init(string app_id) {}

	public virtual string Name { get { return "default"; }}
	//---------------------------------------------------
	
	public virtual void showBanner() {}
	public virtual void hideBanner() {}
	
	public virtual void requestInterstitial() {}
	public virtual void showInterstitial() {}
	public virtual bool hasInterstitial() { return false; }

	//---------------------------------------------------
	public virtual void requestRewardedVideo() { videoRequested = true; }
	public virtual void showRewardedVideo(Action<int> onComplete) {}
	public virtual bool hasRewardedVideo() { return false; }
	
	//---------------------------------------------------
	public virtual void requestSkippableVideo() { videoRequested = true; }
	public virtual void showSkippableVideo(Action<int> onComplete) {}
	public virtual bool hasSkippableVideo() { return false; }

	//---------------------------------------------------
	
	public virtual bool isVisible() { return true; }
	
	public Vector2 bannerSize() {
		return new Vector2(bannerW, bannerH);
	}

	/// <summary>
	/// Called by Update on orientation change and on the 7-second retry; the base does nothing.
	/// </summary>
	public virtual void refreshAd() {}
}
