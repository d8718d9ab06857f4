/*
 * Drives one AdMob smart banner on Android through the Prime31 plugin and records in visible
 * whether that banner exists. showBanner creates the banner when it is absent and refreshes it
 * otherwise; refreshAd, which BANNER.Update calls, goes through it. Plugin events subscribed in
 * OnEnable feed back into this state: a received ad disarms the timed retry, and a failure
 * destroys the banner and arms a retry 7 seconds later. Interstitial calls act only when init was
 * given an interstitial id.
 */
using UnityEngine;

public class BannerAdmobAndroid : BANNER {
	
	/// <summary>
	/// Discards its argument, so the trace calls in this class produce no output.
	/// </summary>
	void OutDebug(object obj) {
	}
	
	void OutDebugWarning(object obj) {
	}
	
	/// <summary>
	/// Only stores settings; no plugin call is made until showBanner.
	/// </summary>
	public override void init(string publisher_id, string banner_id, string interstitial_id, AlignType align) {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.init --- IOS BANNER INIT");

		this.align = align;
		this.interstitial_id = interstitial_id;
		this.banner_id = banner_id;
				
		inited = true;
	}
	
	/// <summary>
	/// Converts screen dpi to a density factor; for example, 330 dpi gives about 2.0. Unity reports
	/// a dpi of 0 when it cannot tell, which makes the factor and the banner height 0.
	/// </summary>
	static float densityAndroid() {
		return Screen.dpi/164.83f;
	}
	
	/// <summary>
	/// Picks a height of 32, 50 or 90 units by comparing the screen height in the same units. At
	/// density 2.0, a 1280-pixel screen is above 800 but within 1440, so the height is 100 pixels;
	/// a 1920-pixel screen gives 180.
	/// </summary>
	static float getBannerH() {
		float density = densityAndroid();
		Debug.Log("------->>>>>>>>> density=" + density);
		if (Screen.height <= 400*density) {
			return 32 * density;
		} else if (Screen.height <= 720*density) {
			return 50 * density;
		}
		
		return 90 * density;
	}
	
	/// <summary>
	/// These values are what BANNER.getSize reports.
	/// </summary>
	void calcBannerSize() {
		bannerW = Screen.width;
		bannerH = getBannerH();
	}
	
	public override void showBanner() {
		// Stamping here arms BANNER.Update's 7-second retry until receivedAdEvent disarms it.
		lastRequestTime = Time.time;
		
		// A banner is created only on the first call, or after hideBanner or a failure has cleared
		// visible; other calls refresh the existing banner so a second one is never made.
		if (!visible) {
			calcBannerSize();
			AdMobAdPlacement align = AdMobAdPlacement.BOTTOM_CENTER;
			if (this.align == BANNER.AlignType.TOP) {
				align = AdMobAdPlacement.TOP_CENTER;
			}
			Prime31.AdMobAndroid.createBanner(
					banner_id, 
					AdMobAndroidAd.SMART_BANNER,  
					align
				);
			visible = true;
		} else {
			Prime31.AdMobAndroid.refreshAd();
		}
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.showBanner...");
	}
	
	/// <summary>
	/// The banner is destroyed rather than hidden, so the next showBanner builds a new one with a
	/// freshly computed size.
	/// </summary>
	public override void hideBanner() {
		if (visible) {
			Prime31.AdMobAndroid.destroyBanner();
			visible = false;
			OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.hideBanner - BANNER OFF");
		}
	}
	
	/// <summary>
	/// Lets BANNER.Update's retries reuse showBanner's choice between creating and refreshing.
	/// </summary>
	public override void refreshAd() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.refreshAd");

		showBanner();
	}	
	
	//---------------------------------------
	public override void requestInterstitial() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.requestInterstitial");

		// The stamp is set before the id check, so even with a null id these calls keep
		// BANNER.Update's requests 10 seconds apart.
		lastInterstitialRequestTime = Time.time;
		if (interstitial_id != null) {
			Prime31.AdMob.requestInterstitial(interstitial_id, null);
		}
	}
	
	public override void showInterstitial() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.showInterstitial");
		
		if (interstitial_id != null) {
			Prime31.AdMob.displayInterstitial();
		}
	}

	public override bool hasInterstitial() {
		if (interstitial_id != null) {
			return Prime31.AdMob.isInterstitialReady();
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Reports the flag set at creation, not whether an ad has arrived.
	/// </summary>
	public override bool isVisible() {
		return visible;
	}
	
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable. Without that removal, the static
	/// plugin events would keep calling into a disabled component.
	/// </summary>
	void OnEnable() {
		Prime31.AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		Prime31.AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		Prime31.AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		Prime31.AdMobAndroidManager.receivedAdEvent += receivedAdEvent;

		Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		Prime31.AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		Prime31.AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		Prime31.AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
	}
	
	
	void OnDisable() {
		Prime31.AdMobAndroidManager.dismissingScreenEvent -= dismissingScreenEvent;
		Prime31.AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.leavingApplicationEvent -= leavingApplicationEvent;
		Prime31.AdMobAndroidManager.presentingScreenEvent -= presentingScreenEvent;
		Prime31.AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		
		Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		Prime31.AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.interstitialLeavingApplicationEvent -= interstitialLeavingApplicationEvent;
		Prime31.AdMobAndroidManager.interstitialPresentingScreenEvent -= interstitialPresentingScreenEvent;
		Prime31.AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
	}	
	
	void receivedAdEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.receivedAdEvent ++ RECEIVED ++");
		    
		Prime31.AdMobAndroid.hideBanner(false);
		
		// -1 disarms the retry in BANNER.Update once an ad has loaded.
		lastRequestTime = -1;		   
	}
	
	void failedToReceiveAdEvent(string error) {
		OutDebugWarning("ad-ad-ad-ad-ad BannerAdmobAndroid.failedToReceiveAdEvent -- FAILED RECEIVE -- error=" + error);
		// The failed banner is destroyed and clearing visible makes the next retry create a new
		// banner instead of refreshing.
		Prime31.AdMobAndroid.destroyBanner();
		visible = false;
		
		// Arms the 7-second retry, which goes through refreshAd to showBanner and creates a fresh
		// banner.
		lastRequestTime = Time.time;
	}
	
	void dismissingScreenEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.dismissingScreenEvent");
	}
	
	void leavingApplicationEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.leavingApplicationEvent");
	}
	
	void presentingScreenEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.presentingScreenEvent");
	}
	
	//---------------------------------

	void interstitialDismissingScreenEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialDismissingScreenEvent");
		// Queues the next interstitial, then broadcasts MESSAGE_INTERSTITIAL_FINISHED by
		// SendMessage to the components on this GameObject.
		requestInterstitial();
		
		SendMessage(MESSAGE_INTERSTITIAL_FINISHED);	
	}
	
	void interstitialLeavingApplicationEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialLeavingApplicationEvent");
		// Leaving the app is handled the same way as closing the interstitial.
		requestInterstitial();
		
		SendMessage(MESSAGE_INTERSTITIAL_FINISHED);	
	}
	
	void interstitialPresentingScreenEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialPresentingScreenEvent");
	}
	
	void interstitialReceivedAdEvent() {
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialDidReceiveAdEvent: success");
	}
	
	void interstitialFailedToReceiveAdEvent(string error) {
		OutDebugWarning("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialFailedToReceiveAdEvent: fail " + error);

		// Restamping pushes BANNER.Update's next request 10 seconds past the failure.
		lastInterstitialRequestTime = Time.time;
	}	
	
	/// <summary>
	/// Set by init; only TOP moves the banner to the top.
	/// </summary>
	BANNER.AlignType align;
	
	/// <summary>
	/// May be null; every interstitial method tests it before calling the plugin.
	/// </summary>
	string interstitial_id;
	string banner_id;

	/// <summary>
	/// True from banner creation until hideBanner or a load failure destroys the banner.
	/// </summary>
	bool visible = false;
	
	public override string Name {
		get {
			return "BannerAdmobAndroid";
		}
	}
}
