/*
 * Plays rewarded and skippable video ads through the Unity Ads Advertisement API behind the BANNER
 * overrides. It reports how each showing ended as an integer passed to a caller-supplied callback.
 * A show call keeps its callback in one shared field. The ad's result arrives later in
 * HandleShowResult, which maps it to 1 or -1, passes it on and clears the field. When the
 * placement isn't ready, the callback gets -1 at once.
 */
using System;

using UnityEngine;
using UnityEngine.Advertisements;

public class BannerUnityAds : BANNER {
    /// <summary>
    /// Only one pending callback is held. A second show before the first result arrives replaces
    /// it, and that result then goes to the newer callback.
    /// </summary>
    private Action<int> onShowComplete;

    private string rewarded_placement = "rewardedVideo";
    private string skippable_placement = "video";

    /// <summary>
    /// The SDK is initialized only where Advertisement.isSupported is true; elsewhere the call just
    /// logs.
    /// </summary>
    public override void init(string game_id) {
       Debug.Log("uad-uad-uad--->> init supported=" + Advertisement.isSupported);
       if (Advertisement.isSupported) {
          Advertisement.Initialize(game_id);
       }
    }

    public override bool hasRewardedVideo() {
       return Advertisement.IsReady(rewarded_placement);
    }

    public override bool hasSkippableVideo() {
       return Advertisement.IsReady(skippable_placement);
    }

    /// <summary>
    /// The callback is stored before Show so that HandleShowResult can find it when the result
    /// comes back.
    /// </summary>
    public override void showRewardedVideo(Action<int> onComplete) {
        if (hasRewardedVideo()) {
            this.onShowComplete = onComplete;
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Debug.Log("uad-uad-uad--->> showRewardedVideo - start show");
            Advertisement.Show(rewarded_placement, options);
        } else {
           Debug.Log("uad-uad-uad--->> showRewardedVideo - can't show");
            // Readiness fails without any ad shown, so the caller is answered right away with -1,
            // the same code as a failed or skipped ad.
            if (onComplete != null) {
                onComplete(-1);
            }
        }
    }

    /// <summary>
    /// This follows the same flow as showRewardedVideo but uses the skippable placement, and it
    /// shares the same callback field.
    /// </summary>
    public override void showSkippableVideo(Action<int> onComplete) {
        if (hasSkippableVideo()) {
            this.onShowComplete = onComplete;
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Debug.Log("uad-uad-uad--->> showRewardedVideo - start show");
            Advertisement.Show(skippable_placement, options);
        } else {
           Debug.Log("uad-uad-uad--->> showRewardedVideo - can't show");
            if (onComplete != null) {
                onComplete(-1);
            }
        }
    }

    private void HandleShowResult(ShowResult result) {
        // The code starts at -1, so Skipped, which sets no code, also yields -1; only Finished
        // yields 1.
        int code = -1;
        switch (result) {
        case ShowResult.Finished:
            code = 1;
            FLURRY.sendEvent("UnityAdsVideo", "complete");
            break;
        case ShowResult.Skipped:
            FLURRY.sendEvent("UnityAdsVideo", "skipped");
            break;
        case ShowResult.Failed:
            FLURRY.sendEvent("UnityAdsVideo", "failed");
            code = -1;
            break;
        }
        if (onShowComplete != null) {
            onShowComplete(code);
        }
        // The field is cleared after the call so a result reaches its callback once, and a later
        // result with nothing pending passes nothing on.
        onShowComplete = null;
    }

    public override string Name {
        get {
            return "UnityAds";
        }
    }
}
