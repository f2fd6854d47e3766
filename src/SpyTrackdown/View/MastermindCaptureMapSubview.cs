/*
 * Plays the mastermind capture check on the map. While a checking clip plays, the title pulses
 * between two colours and the camera tours random cities before landing on the target city from
 * the message. When the clip stops, the camera zooms back out, the title hides, and the message's
 * flag decides success or failure, which sets the banner, text, sounds and voice lines. Init
 * resets the button, banner and particles for each showing, and the confirm button, shown last,
 * reports back through the callback.
 */
using Fabric;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SpyTrackdown.Models;

namespace SpyTrackdown.View
{
    public class MastermindCaptureMapSubview : MapManager
    {
        public TextMeshProUGUI title;
        public Color titleColor_1;
        public Color titleColor_2;
        public Image bannerImage;
        public Button confirmButton;
        public TextMeshProUGUI buttonText;
        public GameObject particles;
        public Sprite successSprite;
        public Sprite failureSprite;
        public AudioClip successClip;
        public AudioClip failClip;
        public AudioClip checkingClip;

        /// <summary>
        /// Pulse clock kept apart from the map's currentAnimationTime so the colour cycle does not
        /// disturb the camera legs.
        /// </summary>
        private float currAnimTime = 0;
        private float totalAnimTime = 1f;

        /// <summary>
        /// Read only in HandleResult, after the check clip ends.
        /// </summary>
        private System.Func<bool> isSuccessful;

        private Message message;

        private string endTarget;

        private void Start()
        {
        }

        protected override void Init()
        {
            header = GameObject.FindObjectOfType<PlayerHeader>();
            confirmButton.gameObject.SetActive(false);
            confirmButton.onClick.RemoveAllListeners();
            buttonText.text = Local.Localize("button_text_continue");
            title.gameObject.SetActive(true);
            bannerImage.gameObject.SetActive(false);
            particles.SetActive(false);
            if (arg is Message)
            {
                message = (Message)arg;
                isSuccessful = message.flag;
                // additionalArguments names the city the tour ends on.
                endTarget = message.additionalArguments as string;
            }
            StartCoroutine(Animation());
        }

        private IEnumerator Animation()
        {
            title.text = Local.Localize("scene_text_MastermindCapture_sub");
            JukeBox.instance.QueueOutput("AGENT+" + MasterController.currentPlayer.name + "+MMA");
            JukeBox.instance.QueueOutput("^0.25+MMA-Checking+^0.75+MMA-Standby");
            AudioManager.instance.Play(checkingClip, false, AudioManager.AudioSourceIndex.Two, 1f);
            StartCoroutine(PulseText());
            //we play this for as long as the check audio is playing
            StartCoroutine(SearchTour(GenerateAnimationList(endTarget, (int)checkingClip.length / (int)totalAnimationTime + 1)));
            // Polls each frame while source Two still plays the checking clip.
            while (AudioManager.instance.IsSourcePlayingThisClipName(AudioManager.AudioSourceIndex.Two, checkingClip.name))
            {
                yield return null;
            }

            //Zoom back to full map, take 1/5 of a second
            StartCoroutine(Zoom(startingCameraSize, 0.2f));
            title.gameObject.SetActive(false);
            HandleResult();
        }

        /// <summary>
        /// Eases one colour into the other over totalAnimTime, then swaps the pair and restarts, so
        /// the title fades back and forth until the coroutine is stopped.
        /// </summary>
        private IEnumerator PulseText()
        {
            float t = 0;
            while (true)
            {
                t = currAnimTime / totalAnimTime;
                t = t * t * t * (t * (6f * t - 15f) + 10);
                title.color = Color.Lerp(titleColor_1, titleColor_2, t);
                currAnimTime += Time.deltaTime;
                yield return null;
                if (currAnimTime >= totalAnimTime)
                {
                    currAnimTime = 0;
                    var temp = titleColor_1;
                    titleColor_1 = titleColor_2;
                    titleColor_2 = temp;
                }
            }
        }

        private void HandleResult()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The player name fills the localized result text through the player_name parameter.
            parameters.Add("player_name", MasterController.currentPlayer.name);
            bannerImage.gameObject.SetActive(true);
            if (isSuccessful())
            {
                JukeBox.instance.QueueOutput("AGENT+" + MasterController.currentPlayer.name + "+MMA-Success");
                JukeBox.instance.QueueOutput("^0.8+AGENT+" + MasterController.currentPlayer.name + "+MMA-Hero");
                AudioManager.instance.Play(successClip, false, AudioManager.AudioSourceIndex.Two, .4f);
                particles.SetActive(true);
                buttonText.text = Local.Localize("scene_text_MastermindCapture_button_success");
                text.text = Local.Localize(parameters, this, "scene_text_MastermindCapture_sub_success");
                bannerImage.sprite = successSprite;
                // Only success adds a listener that reinitialises the game; Init takes it off again
                // on the next show.
                confirmButton.onClick.RemoveAllListeners();
                confirmButton.onClick.AddListener(() =>
                {
                    MasterController.instance.Initialize();
                });
            }
            else
            {
                // Failure keeps the continue label set in Init.
                bannerImage.sprite = failureSprite;
                text.text = Local.Localize(parameters, this, "scene_text_MastermindCapture_sub_failure");
                JukeBox.instance.QueueOutput("MMA-Failure");
                JukeBox.instance.QueueOutput("^0.8+AGENT+" + MasterController.currentPlayer.name + "+MMA-LoseTurn");

                AudioManager.instance.Play(failClip, false, AudioManager.AudioSourceIndex.Two, .4f);
            }
            // The button only appears after the result is shown.
            confirmButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reports completion with a null result; nothing happens without a callback.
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
