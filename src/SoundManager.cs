/*
 * Plays one looping clip at a time on the attached AudioSource, fading out the old clip when it
 * changes. Callers queue clips through startSound; Update fades the current clip down at fadeSpeed
 * per second, swaps in the queued clip at maxVolume once silent, and otherwise raises the volume
 * back toward maxVolume. When an assigned clip is no longer playing it is cleared and DICTOR-OFF
 * is sent up the hierarchy. Mute remembers the current or queued clip and stops; Unmute restarts
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : ObjBase
{
    public static SoundManager persons = null;

    /// <summary>
    /// Shared by all managers; set when a queued clip starts, cleared when a clip ends or stopSound
    /// runs.
    /// </summary>
    public static bool muteSounds = false;
    
    /// <summary>
    /// Single manager made by init under ObjBase.ROOT.
    /// </summary>
    public static SoundManager MANAGER = null;
    public static SoundManager CreateManager(string name)
    {
        SoundManager man = new GameObject(name).AddComponent<SoundManager>();
        man.transform.parent = ObjBase.ROOT.transform;
        return man;
    }

    public static void init()
    {
        if (MANAGER == null)
        {
            MANAGER = SoundManager.CreateManager("SOUND_MANAGER");
        }
    }

    /// <summary>
    /// Clip waiting to replace the current one after its fade-out.
    /// </summary>
    AudioClip newClip = null;
    /// <summary>
    /// Clip to resume after Mute or the parameterless startSound.
    /// </summary>
    AudioClip stoppedClip = null;
    /// <summary>
    /// While true, Update fades out and clears the current clip even with nothing queued.
    /// </summary>
    bool endSound = false;

    /// <summary>
    /// Volume change per second: at 1.0, fading from volume 1 to 0 takes about a second.
    /// </summary>
    float fadeSpeed = 1.0f;
    float maxVolume = 2.0f;

    bool muteManager = false;

    private string onStartMessage = null;

    AudioSource audioSource;
    /// <summary>
    /// Looping, no doppler and a very large linear rolloff distance, so position has next to no
    /// effect on loudness.
    /// </summary>
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.maxDistance = 10000000000f;
        audioSource.dopplerLevel = 0.0f;
        audioSource.loop = true;

    }
    void Update()
    {
        // Fade-out phase while a change or stop is pending; the new clip starts only after the old
        // one reaches zero and is cleared.
        if (newClip != null | endSound)
        {
            if (audioSource.clip != null)
            {
                audioSource.volume = Mathf.Max(0, audioSource.volume - fadeSpeed * Time.deltaTime);

                if (audioSource.volume <= 0)
                    audioSource.clip = null;
            }
            else
            {
                AudioClip ac = newClip;

                if (ac != null)
                {
                    Destroy(audioSource.clip);
                    audioSource.clip = ac;
                    audioSource.Play();
                    // The new clip starts at full volume with no fade-in.
                    audioSource.volume = maxVolume;

                    muteSounds = true;
                }
                
                newClip = null;
                // The message is sent after the swap, also when a stop finished with nothing
                // queued.
                if (onStartMessage != null)
                    SendMessage(onStartMessage);
                onStartMessage = null;
            }
        }
        else if (audioSource.clip != null)
        {
            if (audioSource.volume < maxVolume)
                audioSource.volume = Mathf.Min(maxVolume, audioSource.volume + fadeSpeed * Time.deltaTime);
        }

        // Also clears a clip set while muted, since that path assigns it without Play.
        if (audioSource.clip != null & !audioSource.isPlaying)
        {
            audioSource.clip = null;
            muteSounds = false;
            SendMessageUpwards("MessageManager", "DICTOR-OFF", SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    /// <summary>
    /// Replays the remembered clip once and forgets it.
    /// </summary>
    public void startSound()
    {
        startSound(stoppedClip);
        stoppedClip = null;
    }

    public void startSound(AudioClip clip, string onStartMessage)
    {
        this.onStartMessage = onStartMessage;
        startSound(clip);
    }

    /// <summary>
    /// Unmuted: the clip is queued unless it has the current clip's name and no differently named
    /// clip is queued, so repeating the playing clip does not restart it; null fades out. Muted:
    /// the clip is assigned without playing. Either way it becomes the clip to resume.
    /// </summary>
    public void startSound(AudioClip clip)
    {
        if (!muteManager)
        {
            string clipName = null;
            if (clip != null)
            {
                clipName = clip.name;
                if ((audioSource != null && audioSource.clip == null) || (audioSource.clip.name != clipName || (newClip != null && newClip.name != clipName)))
                {
                    newClip = clip;
                }
                endSound = false;

            }
            else
            {
                endSound = true;
            }
        }
        else
        {
            if (audioSource != null)
                audioSource.clip = clip;
        }

        stoppedClip = clip;
    }

    /// <summary>
    /// Критическая остановка саунда
    /// </summary>
    public void stopSound()
    {
        // Drops any queued clip; Update then fades out the current one.
        newClip = null;
        endSound = true;
        muteSounds = false;
    }

    /// <summary>
    /// Sets both the fade-in cap and the current volume at once.
    /// </summary>
    public void setVolume(float volume)
    {
        maxVolume = volume;
        if (audioSource != null)
        {
            audioSource.volume = volume;
        }
    }

    /// <summary>
    /// Remembers the queued clip if any, else the playing clip, before stopping; startSound while
    /// muted replaces that memory.
    /// </summary>
    public void Mute()
    {
        if (newClip != null)
        {
            stoppedClip = newClip;
        }
        else
        {
            if (GetComponent<AudioSource>() != null)
                stoppedClip = GetComponent<AudioSource>().clip;
        }

        this.muteManager = true;
        stopSound();

    }

    /// <summary>
    /// Re-queues the remembered clip; when it is null this fades out instead.
    /// </summary>
    public void Unmute()
    {
        Debug.Log("Unmute: stoppedClip=" + (stoppedClip != null ? stoppedClip.name : "null"));
        muteManager = false;
        startSound(stoppedClip);
    }

    public bool isMuted()
    {
        return muteManager;
    }
}
