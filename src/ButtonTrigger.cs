/*
 * Acts as an on/off button: each tap flips the state, swaps the sprite, plays a sound and then
 * runs an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class ButtonTrigger : MonoBehaviour {
    public Sprite skinOn;
    public Sprite skinOff;
    public AudioClip tapSound;

    private Image image;
    private bool isOn;
    private Action onTap;

    public bool IsOn {
        get {
            return isOn;
        }
        // The Image is fetched on first use. Without one, only the flag changes and no sprite is
        // shown.
        set {
            isOn = value;
            Sprite sprite = isOn ? skinOn : skinOff;
            if (image == null) {
                image = GetComponent<Image>();
            }
            if (image != null) {
                image.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// This replaces any earlier callback; passing null leaves taps with only the toggle and sound.
    /// </summary>
    public void Set(Action onTap) {
        this.onTap = onTap;
    }

    public void OnTap() {
        // The state flips before the callback runs, so the callback sees the new IsOn value.
        IsOn = !IsOn;
        SoundManagerSingle.PlaySound(tapSound);

        if (onTap != null) {
            onTap();
        }
    }
}
