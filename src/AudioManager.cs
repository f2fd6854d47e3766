/*
 * Init creates both AudioSources on this behaviour's own GameObject when it wakes, so sources
 * stays null until Awake, and an AudioSourceIndex is cast to its array position (One is 0, Two is
 * 1). PlayOneShot layers a clip over whatever the source already plays, while Play replaces the
 * source's clip, loop and volume. The waiting methods start a coroutine on this behaviour that
 * ends once that source stops.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on two audio sources. A null clip plays nothing.
/// </summary>
public class AudioManager : ManagedBehaviour<AudioManager>
{
    public enum AudioSourceIndex { One, Two }

    public AudioSource[] sources;

    public override void Init()
    {
        sources = new AudioSource[] { gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>() };
    }

    public void PlayOneShot(AudioClip clip, float volume, AudioSourceIndex source)
    {
        if (clip != null)
        {
            sources[(int)source].PlayOneShot(clip, volume);
        }
    }

    public void PlayOneShot(string clipName, float volume = 1, AudioSourceIndex source = AudioSourceIndex.One)
    {
        // Resources.Load gives null for a name it cannot find, and the overload above turns that
        // into silence.
        PlayOneShot(Resources.Load<AudioClip>(clipName), volume, source);
    }

    public void Play(AudioClip clip, bool loop = false, AudioSourceIndex source = AudioSourceIndex.One, float volume = 1)
    {
        if (clip != null)
        {
            AudioSource audioSource = sources[(int)source];
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }

    public Coroutine PlayThenWait(AudioClip clip, bool loop, AudioSourceIndex source)
    {
        Play(clip, loop, source);
        return WaitForAudioSource(source);
    }

    /// <summary>
    /// Ends when the source is quiet.
    /// </summary>
    public Coroutine WaitForAudioSource(AudioSourceIndex source)
    {
        return StartCoroutine(WaitWhilePlaying(sources[(int)source]));
    }

    /// <summary>
    /// Polls once per frame, so a source that is already quiet ends the coroutine at once.
    /// </summary>
    private IEnumerator WaitWhilePlaying(AudioSource audioSource)
    {
        while (audioSource.isPlaying)
        {
            yield return null;
        }
    }

    public bool IsSourcePlayingThisClipName(AudioSourceIndex source, string clipName)
    {
        AudioSource audioSource = sources[(int)source];
        return audioSource.isPlaying && audioSource.clip.name == clipName;
    }
}
