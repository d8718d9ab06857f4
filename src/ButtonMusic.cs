/*
 * Toggles music mute through SoundManager, swaps the button sprite, and saves the choice to the
 * account.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonMusic : MonoBehaviour {
    public Image image;
    public Sprite spriteOn;
    public Sprite spriteOff;

    private bool state;

    private void Awake () {
        // The starting state comes from the sound manager's current mute state, and SetState saves
        // it to the account.
        SetState(!SoundManager.MANAGER.isMuted());
    }

    private void SetState(bool state) {
        this.state = state;
        image.sprite = state ? spriteOn : spriteOff;
        // The manager is muted or unmuted only when its state differs from the wanted one.
        if (!state) {
            if (!SoundManager.MANAGER.isMuted()) {
                SoundManager.MANAGER.Mute();
            }
        } else {
            if (SoundManager.MANAGER.isMuted()) {
                SoundManager.MANAGER.Unmute();
            }
        }
        ACCOUNT.SetMusicState(state);
        ACCOUNT.Save();
    }

    public void SwitchState() {
        SetState(!state);
    }
}
