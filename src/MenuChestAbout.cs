/*
 * Chest description menu: it fills an ObjectText with localized text, optionally formatted to
 * txtWitdth, and stores an audio clip for the chest type or a clip loaded by name. When the menu
 * goes it lowers the sound manager volume to 0.2 and plays the clip. Update_This puts the volume
 * back to 1.0 once the audio source stops.
 */
using UnityEngine;

public class MenuChestAbout : Menu {

    public GameObject txtObject;

    private AudioClip audioClip;
    private bool audioClipPlaying = false;

    public int txtWitdth = 30;

    protected override void init() {
       
    }

    public void Init(RecordChest.Type chestType, bool format) {

        StringLocalized str = RecordChest.GetAbout(chestType);
        audioClip = RecordChest.GetAboutAudio(chestType);

        Redraw(str, format);
    }

    public void Init(StringLocalized strAbout, string audioClipName, bool format) {

        // Clips are loaded from the "sounds/" resource folder; a failed load leaves audioClip
        // null, so Go plays nothing.
        audioClip = Resources.Load("sounds/" + audioClipName) as AudioClip;

        Redraw(strAbout, format);
    }

    private void Redraw(StringLocalized strAbout, bool format) {

        if (format) {
            // Formatting runs on the string before it is handed to the text object.
            PUBLIC.FormatString(strAbout, txtWitdth);
        }

        ObjectText ot = txtObject.GetComponent<ObjectText>();
        ot.setText(strAbout);
        ot.redraw();
    }

    protected override void Go() {

        if (audioClip != null) {
            SoundManager.MANAGER.setVolume(0.2f);

            audioClipPlaying = true;
            playAudio(audioClip);
        }
    }

    protected override void Update_This() {
        // The flag makes the volume restore happen once, after playback ends.
        if (audioClipPlaying && audioClip != null && GetAudioSource() != null && !GetAudioSource().isPlaying) {
            audioClipPlaying = false;
            SoundManager.MANAGER.setVolume(1.0f);
        }
    }



}
