/*
 * Shows one or more announcements in turn, each with its player's header, text, audio clip and
 * optional voice-over. The list comes from arg, or a single string in arg is wrapped as one
 * message. WaitForAudio unlocks the button once the audio finishes, drops the shown message and
 * labels the button next or play; ShowNextMessage on an empty list calls the callback.
 */
using SpyTrackdown.Models;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SpyTrackdown.View
{
    public class PlayerAnnouncementSubView : SubView
    {
        public TextMeshProUGUI messageText;
        public TextMeshProUGUI confirmButtonText;
        public AudioClip callClip;

        public Button button;
        public PlayerHeader header;

        private List<Message> messages;

        // Use this for initialization
        protected override void Init()
        {
            header = FindObjectOfType<PlayerHeader>();
            button.gameObject.SetActive(false);

            messages = arg as List<Message>;
            if (messages == null)
            {
                messages = new List<Message>();
                // The lambda reads arg when the message is shown, not when it is wrapped.
                messages.Add(new Message(() => { return arg as string; }, null, null));
            }

            ShowNextMessage();
        }

        public void ShowNextMessage()
        {
            if (messages == null || messages.Count == 0)
            {
                callback(null);
                return;
            }
            button.interactable = false;
            header.SetToPlayer(messages[0].player);
            messageText.text = messages[0].message();
            StartCoroutine(WaitForAudio());
        }

        IEnumerator WaitForAudio()
        {
            // Waits for source Two to finish whatever it is playing before this message's clip.
            yield return AudioManager.instance.WaitForAudioSource(AudioManager.AudioSourceIndex.Two);
            yield return AudioManager.instance.PlayThenWait(messages[0].GetAudioClipIfExists(), false, AudioManager.AudioSourceIndex.Two);
            if (!string.IsNullOrEmpty(messages[0].voiceOver))
            {
                JukeBox.instance.StopThenPlay(messages[0].voiceOver);
            }
            button.interactable = true;
            // The head is removed only now, so messages[0] stays the shown message while audio
            // plays.
            messages.RemoveAt(0);
            confirmButtonText.text = messages.Count > 0 ? Local.Localize("button_text_next") : Local.Localize("button_text_play");
            button.gameObject.SetActive(true);
        }

        public void PlaySound()
        {
            AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
        }
    }
}
