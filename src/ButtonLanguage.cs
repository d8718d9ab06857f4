/*
 * Marks the flag of the language this button stands for, and on tap makes that language current
 * and saves it to the account.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLanguage : MonoBehaviour {
    public Language language;
    public Image flag;
    public Text text;

    private bool isCurrent;

    private void OnEnable() {
        CheckState();
    }

    /// <summary>
    /// The language is written to PUBLIC and to ACCOUNT, then saved, before this button redraws.
    /// </summary>
    public void OnTap() {
        PUBLIC.language = language;
        ACCOUNT.SetLanguage(language);
        ACCOUNT.Save();
        Debug.Log("current language=" + PUBLIC.language);
        CheckState();
    }

    /// <summary>
    /// Polling catches changes made by other language buttons, so every button redraws when the
    /// current language moves.
    /// </summary>
    private void Update() {
        if (isCurrent != (PUBLIC.language == language)) {
            CheckState();
        }
    }

    private void CheckState() {
        isCurrent = PUBLIC.language == language;
        Color c = flag.color;
        // The flag is fully opaque when current and fully transparent otherwise.
        c.a = isCurrent ? 1 : 0;
        flag.color = c;
        if (text != null) {
            text.color = isCurrent ? Color.white : Color.black;
        }
    }
}
