/*
 * Pages through private messages one at a time with forward and back buttons, keeping unread pages
 * on messages and read ones on oldMessages. Forward is locked on every page until
 * PrivateMessageCover raises OnReadMessage. The last page's button destroys the messages: it plays
 * a sound, clears both stacks and calls the callback. Init subscribes to the read event and
 * OnDestroy unsubscribes.
 */
using Fabric;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SpyTrackdown.View
{
    public class PrivateMessageSubView : SubView
    {
        public SpriteMask mask;
        public TextMeshProUGUI messageText;
        public Button confirmButton;
        public Button backButton;
        public TextMeshProUGUI confirmText;
        public AudioClip destroyMessageClip;
        public AudioClip callClip;

        /// <summary>
        /// The top is the page on screen; pages below it are still ahead.
        /// </summary>
        private Stack<System.Func<string>> messages;
        /// <summary>
        /// Pages already passed, most recent on top, for the back button.
        /// </summary>
        private Stack<System.Func<string>> oldMessages;

        void Start()
        {
            
        }

        protected override void Init()
        {
            StartCoroutine(AudioPlaySequence());
            confirmButton.interactable = false;
            PrivateMessageCover.OnReadMessage += OnMessageWasRead;
            oldMessages = new Stack<System.Func<string>>();
            var m = arg as List<System.Func<string>>;
            // Reverse works in place on the caller's list and puts the first message on top of the
            // stack: [A, B, C] is pushed as C, B, A, so A shows first.
            m.Reverse();
            messages = new Stack<System.Func<string>>(m);
            if (messages == null || messages.Count == 0)
            {
                callback(null);
            }
            else
            {
                HandleMessages();
            }
        }

        public IEnumerator AudioPlaySequence()
        {
            yield return null;
            AudioManager.instance.PlayThenWait(callClip, false, AudioManager.AudioSourceIndex.Two);
            if (MasterController.currentPlayer != null)
            {
                JukeBox.instance.StopThenPlay("AGENT+" + MasterController.currentPlayer.name + "+S-END");
            }
        }

        private void HandleMessages()
        {
            if (messages.Count > 0)
            {
                // The message text is built by calling the function when the page is shown.
                messageText.text = messages.Peek()();
            }

            if (oldMessages.Count > 0)
            {
                backButton.interactable = true;
            }
            else
            {
                backButton.interactable = false;
            }

            if (messages.Count == 1)
            {
                // Plural when more than one page was passed before the last, for example on the
                // third of three pages.
                confirmText.text = Local.Localize(oldMessages.Count > 1 ? "scene_text_PrivateMessage_destroy_plural" : "scene_text_PrivateMessage_destroy");
            }
            else
            {
                confirmText.text = Local.Localize("button_text_next");
            }
            // Forward stays locked until the next read event, even when returning to a page
            // already read.
            confirmButton.interactable = false;
        }

        public void ConfirmButtonEvent()
        {
            // With more than one page left, confirm moves forward; on the last page it destroys
            // the messages instead.
            if (messages != null && messages.Count > 1)
            {
                AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
                oldMessages.Push(messages.Pop());
                HandleMessages();
            }
            else if (callback != null)
            {
                AudioManager.instance.Play(destroyMessageClip);
                if (messages != null)
                {
                    messages.Clear();
                }

                if (oldMessages != null)
                {
                    oldMessages.Clear();
                }
                callback(null);
            }
        }

        public void BackButtonEvent()
        {
            AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
            if (oldMessages != null && oldMessages.Count > 0)
            {
                // Back moves the last passed page onto the unread stack, making it the visible
                // page again.
                messages.Push(oldMessages.Pop());
                HandleMessages();
            }
        }

        private void OnDestroy()
        {
            PrivateMessageCover.OnReadMessage -= OnMessageWasRead;
        }

        private void OnMessageWasRead()
        {
            confirmButton.interactable = true;
        }
    }
}
