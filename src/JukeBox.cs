using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays voice-over sequences on its own audio source: tokens joined by '+', where "^0.25" is a
/// pause of 0.25 s and any other token the clip VoiceOver/token, one after another.
/// </summary>
public class JukeBox : ManagedBehaviour<JukeBox>
{
    public AudioSource source;

    private List<string> queue = new List<string>();
    private Stack<List<string>> held = new Stack<List<string>>();
    private string current;
    private float pauseLeft;
    private bool paused;

    public override void Init()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Moves to the next token once the current one is over, and back to a held sequence once the
    /// queue is empty.
    /// </summary>
    void Update()
    {
        if (paused)
        {
            return;
        }
        if (pauseLeft > 0)
        {
            pauseLeft -= Time.deltaTime;
            return;
        }
        if (source.isPlaying)
        {
            return;
        }
        current = null;
        if (queue.Count == 0 && held.Count > 0)
        {
            queue = held.Pop();
        }
        if (queue.Count > 0)
        {
            current = queue[0];
            queue.RemoveAt(0);
            if (current.StartsWith("^"))
            {
                pauseLeft = float.Parse(current.Substring(1), CultureInfo.InvariantCulture);
            }
            else
            {
                source.clip = Resources.Load<AudioClip>("VoiceOver/" + current);
                source.Play();
            }
        }
    }

    public void StopThenPlay(string sequence)
    {
        held.Clear();
        Replace(sequence);
    }

    public void QueueOutput(string sequence)
    {
        if (!string.IsNullOrEmpty(sequence))
        {
            queue.AddRange(sequence.Split(new[] { '+' }, System.StringSplitOptions.RemoveEmptyEntries));
        }
    }

    public void Skip()
    {
        source.Stop();
        pauseLeft = 0;
    }

    /// <summary>
    /// Holds the current sequence, the interrupted token first, and goes back to it once this one is played.
    /// </summary>
    public void PlayThenResume(string sequence)
    {
        List<string> rest = new List<string>(queue);
        if (current != null)
        {
            rest.Insert(0, current);
        }
        held.Push(rest);
        Replace(sequence);
    }

    private void Replace(string sequence)
    {
        queue.Clear();
        Skip();
        current = null;
        QueueOutput(sequence);
    }

    public void Pause()
    {
        paused = true;
        source.Pause();
    }

    public void Unpause()
    {
        paused = false;
        source.UnPause();
    }
}
