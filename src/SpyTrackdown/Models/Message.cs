/*
 * Holds one displayable message whose text a delegate produces on demand, with an optional clip,
 * voice-over string, flag and extra data.
 */
using System;
using SpyTrackdown.Localization;
using UnityEngine;

namespace SpyTrackdown.Models
{
    public class Message
    {
        public Func<string> message;
        public Func<bool> flag;
        public AudioClip clip;
        public Player player;
        public string voiceOver;
        public object additionalArguments;

        public Message(Func<string> message, AudioClip clip = null, string voiceOver = null)
        {
            this.message = message;
            this.clip = clip;
            this.voiceOver = voiceOver;
        }

        public void PlayClipIfExists()
        {
            if (clip != null)
            {
                // Plays at full volume on source One, unlike BasicMotionAction, which plays its
                // clip at 0.4 on source Two.
                AudioManager.instance.PlayOneShot(clip, 1f, AudioManager.AudioSourceIndex.One);
            }
        }

        public AudioClip GetAudioClipIfExists()
        {
            return clip;
        }
    }
}
