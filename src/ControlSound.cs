/*
 * Sets the sound toggle button and the mute flag from the account's saved sound state. On tap it
 * sets the flag from the button state and saves it.
 */
using UnityEngine;

public class ControlSound : ObjectButton 
{
    bool muted;

    protected override void Init()
    {
        if (ACCOUNT.GetSoundState())
        {
            SetState(true);
            mute = false;
        }
        else
        {
            SetState(false);
            mute = true;
        }
    }

    protected override void onTap()
    {
        if (GetState() == true)
        {
            mute = false;
        }
        else
        {
            mute = true;
        }

        muted = mute;

        ACCOUNT.SetSoundState(!muted);
        ACCOUNT.Save();
    }

}
