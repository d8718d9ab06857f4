/*
 * Shows the next match-3 level number, starts match-3 on tap, and once a second shows a pointer
 * when none of the current location's actions is ready.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class ButtonMatch3 : MonoBehaviour {
    public Text textLevel;
    public GameObject pointer;
    public AudioClip actionAudio;

    private List<string> action_ids;
    private Item[] items;
    private float nextCheckTime = -1;

    /// <summary>
    /// This returns the next level, one-based, or -1 once every level is complete. With 3 of 10
    /// complete it returns 4; with 10 of 10 it returns -1, shown as "...".
    /// </summary>
    private int GetLevel() {
        int currLevels = LEVELS.GetCompleteLevelsCount();
        if (currLevels >= LEVELS.GetLevelsCount()) {
            return -1;
        }
        return currLevels + 1;
    }

    private void OnEnable() {
        if (textLevel != null) {
            int level = GetLevel();
            textLevel.text = level > 0 ? level.ToString() : "...";
        }
    }

    public void StartMatch3() {
        SoundManagerSingle.PlaySound(actionAudio);
        InterfaceUI.StartMatch3();
    }

    private void CheckRequired() {
        if (pointer == null) {
            return;
        }
        if (action_ids == null) {
            // The id list is read from the current location only on the first check and is reused
            // afterwards.
            action_ids = Location.GetCurrLocation().action_ids;
        }
        // Any one ready action hides the pointer; the pointer shows only if no action is ready,
        // including when the list is empty.
        foreach (string actionId in action_ids) {
            RecordAction action = LOCATIONS.GetAction(actionId);
            if (action.IsReady()) {
                pointer.SetActive(false);
                return;
            }
        }
        pointer.SetActive(true);
    }

    private void Update() {
        if (Time.time > nextCheckTime) {
            CheckRequired();
            nextCheckTime = Time.time + 1;
        }
    }
}
