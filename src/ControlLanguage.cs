/*
 * Shows a language choice button at full alpha when its language matches PUBLIC.language and at
 * 0.3 alpha otherwise. Update_This polls that value, so the button follows changes made elsewhere.
 * Tapping it selects the language and saves it to the account.
 */
using UnityEngine;

public class ControlLanguage : TouchObject {

    public Language language;

    bool state;

    // Use this for initialization
    void Start () {
        if (PUBLIC.language == language)
        {
            SetState(true);
        }
        else
        {
            SetState(false);
        }
    }

    void SetState(bool active)
    {
        state = active;
        if (active)
        {
            SetAlpha(1f);
        }
        else
        {
            SetAlpha(0.3f);
        }
    }

    protected override void Update_This()
    {
        if (PUBLIC.language != language)
        {
            if (state)
                SetState(false);
        }

        if (PUBLIC.language == language)
        {
            if (!state)
                SetState(true);
        }
    }

    protected override void onTapAction()
    {
        // The state toggles first and only a switch to on writes the language. Tapping the active
        // button therefore dims it until the next Update_This turns it back on.
        SetState(!state);

        if (state)
        {
            PUBLIC.language = language;
            ACCOUNT.SetLanguage(language);
            ACCOUNT.Save();
        }
    }
}
