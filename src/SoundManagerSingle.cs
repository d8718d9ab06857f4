/*
 * Plays one-shot sound clips, each on its own new game object under ObjBase.ROOT, and will not
 * start a clip whose name matches one held in the static list of live players. PlaySound checks
 * the mute flag and that list, and CreateSound builds and registers a player. Each player's Update
 * removes it from the list and destroys its object once its AudioSource stops, which lets that
 * clip name be played again.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManagerSingle : MonoBehaviour
{
    /// <summary>
    /// This list is null until the first CreateSound; players that have stopped take themselves out
    /// of it.
    /// </summary>
    private static List<SoundManagerSingle> sources = null;

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && !ObjBase.mute)
        {
            bool alreadyPlay = false;
            if (sources != null)
            {
                foreach (SoundManagerSingle source in sources)
                {
                    // Matching is by clip name only, so two different clips that share a name also
                    // block each other.
                    if (source != null && source.GetAudioClipName() == clip.name)
                    {
                        alreadyPlay = true;
                        break;
                    }
                }
            }

            if (!alreadyPlay)
            {
                CreateSound(clip);
            }

        }
    }

    static void CreateSound(AudioClip clip)
    {
        SoundManagerSingle sms = new GameObject(clip.name).AddComponent<SoundManagerSingle>();
        sms.transform.parent = ObjBase.ROOT.transform;
        sms.Play(clip);

        if (sources == null)
            sources = new List<SoundManagerSingle>();

        sources.Add(sms);
    }


    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Linear rolloff with a very large maxDistance and no Doppler effect keeps the volume
        // close to constant wherever the object sits.
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.maxDistance = 10000000000f;
        audioSource.dopplerLevel = 0.0f;
        audioSource.loop = false;

    }

    public void Play(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public AudioClip GetAudioClip()
    {
        return audioSource.clip;
    }

    public string GetAudioClipName()
    {
        if (audioSource.clip != null)
            return audioSource.clip.name;

        return null;
    }

    void Update()
    {
        if (!audioSource.isPlaying)
        {
            // This removes the player from the list before destroying it, so the name check in
            // PlaySound no longer finds it.
            sources.Remove(this);

            DestroyImmediate(gameObject);
        }
    }
}
