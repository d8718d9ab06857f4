/*
 * Keeps a toggle button in step with SoundManager's mute state by polling it on each update. On
 * tap it mutes or unmutes music to match the button state and saves the result.
 */
using UnityEngine;

public class ControlMusic : ObjectButton 
{
    bool muted;

    protected override void Init()
    {
        muted = SoundManager.MANAGER.isMuted();
        if (muted)
        {
            SetState(false);
        }
        else
        {
            SetState(true);
        }
    }

    protected override void Update_This()
    {
        bool muteNew = SoundManager.MANAGER.isMuted();
        if (muteNew != muted)
        {
            SetState(!muteNew);
            muted = muteNew;
        }
    }

    protected override void onTap()
    {
        if (GetState() == true)
        {
            SoundManager.MANAGER.Unmute();
        }
        else
        {
            SoundManager.MANAGER.Mute();
        }

        // Read back from the manager, so the saved music flag matches its state.
        muted = SoundManager.MANAGER.isMuted();

        ACCOUNT.SetMusicState(!muted);
        ACCOUNT.Save();
    }

}
