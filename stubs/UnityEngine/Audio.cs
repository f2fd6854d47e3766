// Stand-in for Unity's engine (UnityEngine, UnityEngine.Audio): audio sources that keep time and write
// "audio: <clip>" when a clip starts (the stand-in's speaker), and a mixer that keeps its values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        bool paused;
        float endTime;
        float left;

        /// <summary>
        /// True for the clip's length in game time (for ever when looping), until Stop; false while paused.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && !paused && (loop || Time.time < endTime); }
        }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            paused = false;
            endTime = Time.time + clip.length;
            Speak(clip);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null)
                Speak(oneShot);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                left = endTime - Time.time;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                endTime = Time.time + left;
            }
        }

        static void Speak(AudioClip sound)
        {
            Console.WriteLine("audio: " + sound.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
