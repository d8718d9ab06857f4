/*
 * Shows this button only if at least one of the NUSHA, EZHIK or KROSH entries has a stored time.
 * It then animates the button while any of those times has passed. Readiness is rechecked at most
 * once a second, and only while an entry exists.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

[RequireComponent(typeof(Button))]
public class ButtonHomes : MonoBehaviour {
    private bool isReady;
    private float nextCheckTime = -1;

    private void Start() {
        gameObject.SetActive(IsExist());
        CheckState();
    }

    private bool IsExist() {
        return (IsExist(RecordChest.Type.NUSHA) || IsExist(RecordChest.Type.EZHIK) || IsExist(RecordChest.Type.KROSH));
    }

    /// <summary>
    /// DateTime.MaxValue is read as "no entry for this type".
    /// </summary>
    private bool IsExist(RecordChest.Type chestType) {
        DateTime chestOpenedTime = ACCOUNT.GetChestOpenTime(chestType);
        if (chestOpenedTime == DateTime.MaxValue) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The animation changes only when readiness flips between checks; when it turns off, the clip
    /// is rewound to its start.
    /// </summary>
    private void CheckState() {
        bool ready = (IsReady(RecordChest.Type.NUSHA) || IsReady(RecordChest.Type.EZHIK) || IsReady(RecordChest.Type.KROSH));
        if (ready != isReady) {
            isReady = ready;
            Animation anim = GetComponent<Animation>();
            if (anim != null) {
                if (ready && !anim.isPlaying) {
                    anim.Play();
                }
                if (!ready && anim.isPlaying) {
                    anim.Stop();
                    anim[anim.clip.name].time = 0;
                }
            }
        }
    }

    /// <summary>
    /// Ready once the stored time, the time the home is ready, has come.
    /// </summary>
    private bool IsReady(RecordChest.Type chestType) {
        DateTime chestOpenedTime = ACCOUNT.GetChestOpenTime(chestType);
        DateTime currentTime = DateTime.UtcNow;
        // For an absent entry stored as DateTime.MaxValue, this difference is negative, so the
        // type is never ready.
        TimeSpan offset = currentTime - chestOpenedTime;

        return (offset.TotalSeconds >= 0);
    }

    private void Update() {
        if (Time.time >= nextCheckTime) {
            // The existence check is repeated so CheckState runs only while at least one entry
            // exists.
            if (IsExist()) {
                CheckState();
            }
            nextCheckTime = Time.time + 1;
        }
    }
}
