/*
 * Chest menu that attaches or reuses a MenuChests_Item on each of three chest objects and
 * initializes it with its type and the content prototype. If any chest's open time has already
 * passed, audioOnReady is chosen and played when the menu goes. The sound manager volume stays at
 * 0.2 until playback stops.
 */
using UnityEngine;
using System;

public class MenuChests : Menu {

    public GameObject chestCooper;
    public GameObject chestSilver;
    public GameObject chestGolden;
    public GameObject chestContentProto;

    public AudioClip audioOnReady;
    private AudioClip audioClip;
    private bool audioClipPlaying = false;

    protected override void init() {
        initChest(chestCooper, RecordChest.Type.COOPER);
        initChest(chestSilver, RecordChest.Type.SILVER);
        initChest(chestGolden, RecordChest.Type.GOLDEN);
    }

    void initChest(GameObject obj, RecordChest.Type type) {

        MenuChests_Item menuItem = obj.GetComponent<MenuChests_Item>();
        if (menuItem == null) {
            menuItem = obj.AddComponent<MenuChests_Item>();
        }
        menuItem.Init(type, chestContentProto);

        DateTime open_time = ACCOUNT.GetChestOpenTime(type);
        // DateTime.MaxValue is excluded from the ready check.
        if (open_time != DateTime.MaxValue)
        {
            double diff = (open_time - DateTime.UtcNow).TotalSeconds;
            // A zero or negative difference means the open time has passed; any one ready chest is
            // enough to select the sound.
            if (diff <= 0)
            {
                audioClip = audioOnReady;			
            }
        }
    }

    protected override void Go() {
        if (audioClip != null) {
            SoundManager.MANAGER.setVolume(0.2f);

            audioClipPlaying = true;
            playAudio(audioClip);
        }
    }

    protected override void Update_This() {
        if (audioClipPlaying && audioClip != null && GetAudioSource() != null && !GetAudioSource().isPlaying) {
            audioClipPlaying = false;
            SoundManager.MANAGER.setVolume(1.0f);
        }
    }

}
