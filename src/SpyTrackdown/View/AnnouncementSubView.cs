/*
 * Shows a queue of messages one at a time and advances on each confirm. When the queue is empty,
 * it calls the SubView callback with null. An argument that is not a message list becomes a single
 * message whose text is the argument read as a string.
 */
using System.Collections.Generic;
using SpyTrackdown.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SpyTrackdown.View {
    public class AnnouncementSubView : SubView {

        public TextMeshProUGUI messageText;
        public TextMeshProUGUI confirmButtonText;

        List<Message> messages;



        protected override void Init() {
            messages = arg as List<Message>;

            if (messages == null) {
                messages = new List<Message>();
				messages.Add(new Message(() => { return arg as string; })); // Gets the result of the arg when we confirm / show the messages (show here)
            }

            ShowNextMessage();
        }

        public void ShowNextMessage() {
            if (messages == null || messages.Count == 0) {
                callback(null);
                return;
            }

            // The clip and voice-over start before the text changes, and the message is then
            // removed so the next call shows the one after it.
            messages[0].PlayClipIfExists();
			JukeBox.instance.StopThenPlay(messages[0].voiceOver);

            messageText.text = messages[0].message();
            messages.RemoveAt(0);

            // The label says next while more messages remain and continue on the last one.
            confirmButtonText.text = messages.Count > 0 ? Local.Localize("button_text_next") : Local.Localize("button_text_continue");
        }
        public void PlaySound() {
			AudioManager.instance.PlayOneShot("Button1", 1f, AudioManager.AudioSourceIndex.Two);
        }
    }

}
