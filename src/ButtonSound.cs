/*
 * Toggles game sound effects and stores the choice in the account.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSound : MonoBehaviour {
    public Image image;
    public Sprite spriteOn;
    public Sprite spriteOff;

    private bool state;

    private void Awake () {
        SetState(ACCOUNT.GetSoundState());
    }

    private void SetState(bool state) {
        this.state = state;
        image.sprite = state ? spriteOn : spriteOff;
        // The static ObjBase.mute holds the inverse of the on state, so turning sound off sets
        // mute to true.
        ObjBase.mute = !state;
        ACCOUNT.SetSoundState(state);
        ACCOUNT.Save();
    }

    public void SwitchState() {
        SetState(!state);
    }
}
