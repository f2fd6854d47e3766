/*
 * Text-only version of the mastermind capture check. It fills the title, body and sub lines, plays
 * a checking clip and animates dots on the sub line until the clip ends. Then the success function
 * passed as arg decides which localized texts, sounds and voice lines appear, and a success also
 * makes the confirm button reinitialise the game. The confirm button, hidden in Start and Init,
 * appears when the result arrives and reports back through the callback.
 */
using Fabric;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SpyTrackdown.Models;

namespace SpyTrackdown.View
{
    public class MastermindCaptureSubView : SubView
    {
        public ParticleSystem particleSys;
        public TextMeshProUGUI title;
        public TextMeshProUGUI body;
        public TextMeshProUGUI sub;
        public Button confirmButton;
        public TextMeshProUGUI buttonText;
        public int maxLoopIterations;

        public AudioClip successClip;
        public AudioClip failClip;
        public AudioClip checkingClip;

        private System.Func<bool> isSuccessful;

        // Use this for initialization
        private void Start()
        {
            confirmButton.gameObject.SetActive(false);
        }

        protected override void Init()
        {
            // arg must be a Func<bool>; it is called only once the checking clip ends.
            isSuccessful = arg as System.Func<bool>;
            confirmButton.gameObject.SetActive(false);
            confirmButton.onClick.RemoveAllListeners();
            buttonText.text = Local.Localize("button_text_continue");
            StartCoroutine(Animation());
        }

        private IEnumerator Animation()
        {
            title.text = Local.Localize("scene_text_MastermindCapture_title");
            body.text = Local.Localize("scene_text_MastermindCapture_body");
            sub.text = Local.Localize("scene_text_MastermindCapture_sub");
            JukeBox.instance.QueueOutput("AGENT+" + MasterController.currentPlayer.name + "+MMA");
            JukeBox.instance.QueueOutput("^0.25+MMA-Checking+^0.75+MMA-Standby");
            // Dots advance every half second on a four-step cycle: i = 0 shows the plain text, 1
            // to 3 add one dot each, and i = 4 starts over.
            var timeStamp = Time.time + 0.5f;
            var i = 0;
            AudioManager.instance.Play(checkingClip, false, AudioManager.AudioSourceIndex.Two, 1f);
            // The loop lasts as long as source Two still plays the checking clip.
            while (AudioManager.instance.IsSourcePlayingThisClipName(AudioManager.AudioSourceIndex.Two, checkingClip.name))
            {
                if (timeStamp < Time.time)
                {
                    if (i % 4 == 0)
                    {
                        sub.text = Local.Localize("scene_text_MastermindCapture_sub");
                    }
                    else
                    {
                        sub.text += ".";
                    }
                    timeStamp = Time.time + 0.5f;
                    i++;
                }
                yield return null;
            }
            HandleResult();
        }

        private void HandleResult()
        {
            // The button is shown before the result texts are set, in the same frame.
            confirmButton.gameObject.SetActive(true);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // player_name fills the localized sub text.
            parameters.Add("player_name", MasterController.currentPlayer.name);
            if (isSuccessful())
            {
                JukeBox.instance.QueueOutput("AGENT+" + MasterController.currentPlayer.name + "+MMA-Success");
                JukeBox.instance.QueueOutput("^0.8+AGENT+" + MasterController.currentPlayer.name + "+MMA-Hero");
                AudioManager.instance.Play(successClip, false, AudioManager.AudioSourceIndex.Two, .4f);
                title.text = Local.Localize("scene_text_MastermindCapture_title_success");
                body.text = Local.Localize("scene_text_MastermindCapture_body_success");
                sub.text = Local.Localize(parameters, this, "scene_text_MastermindCapture_sub_success");
                buttonText.text = Local.Localize("scene_text_MastermindCapture_button_success");
                // Success adds a game reinitialise to the inspector-assigned listener; Init takes
                // it off again on the next show.
                confirmButton.onClick.RemoveAllListeners();
                confirmButton.onClick.AddListener(() =>
                {
                    MasterController.instance.Initialize();
                });
            }
            else
            {
                JukeBox.instance.QueueOutput("MMA-Failure");
                JukeBox.instance.QueueOutput("^0.8+AGENT+" + MasterController.currentPlayer.name + "+MMA-LoseTurn");

                AudioManager.instance.Play(failClip, false, AudioManager.AudioSourceIndex.Two, .4f);
                title.text = Local.Localize("scene_text_MastermindCapture_title_failure");
                body.text = Local.Localize("scene_text_MastermindCapture_body_failure");
                sub.text = Local.Localize(parameters, this, "scene_text_MastermindCapture_sub_failure");
            }
        }

        /// <summary>
        /// Reports completion with a null result; without a callback only the click plays.
        /// </summary>
        public void ConfirmButtonEvent()
        {
            AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
            if (callback != null)
            {
                callback(null);
                Debug.Log("Callback was called");
            }
        }
    }
}
