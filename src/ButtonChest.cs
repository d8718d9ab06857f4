/*
 * Plays a button animation while any of the three chest types has reached its stored open time,
 * and stops and rewinds it otherwise. Start and then Update, at most once a second, run the check.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonChest : MonoBehaviour {
    private bool isReady;
    /// <summary>
    /// The initial -1 makes the first Update check at once.
    /// </summary>
    private float nextCheckTime = -1;

    private void Start() {
        CheckState();
    }

    private void CheckState() {
        bool ready = (IsReady(RecordChest.Type.COOPER) || IsReady(RecordChest.Type.SILVER) || IsReady(RecordChest.Type.GOLDEN));
        // The animation is touched only when readiness flips. Because isReady starts false,
        // nothing happens at Start if no chest is ready.
        if (ready != isReady) {
            isReady = ready;
            Animation anim = GetComponent<Animation>();
            if (anim != null) {
                if (ready && !anim.isPlaying) {
                    anim.Play();
                }
                if (!ready && anim.isPlaying) {
                    anim.Stop();
                    // This rewinds the clip to its start so the next Play begins from the first
                    // frame.
                    anim[anim.clip.name].time = 0;
                }
            }
        }
    }

    private bool IsReady(RecordChest.Type chestType) {
        DateTime chestOpenedTime = ACCOUNT.GetChestOpenTime(chestType);
        DateTime currentTime = DateTime.UtcNow;
        // A value of zero or less means the stored time is now or already past.
        double offset = (chestOpenedTime - currentTime).TotalSeconds;

        return offset <= 0;
    }

    private void Update() {
        if (Time.time >= nextCheckTime) {
            CheckState();
            nextCheckTime = Time.time + 1;
        }
    }
}
