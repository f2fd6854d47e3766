/*
 * Shows a text message passed as the view's arg and, when confirmed with a click sound, calls the
 * callback with null if one is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SpyTrackdown.View
{
    public class InterruptSubView : SubView
    {
        public TextMeshProUGUI messageText;

        private string message;

        protected override void Init()
        {
            message = arg as string;

            messageText.text = message;
        }

        public void ConfirmButtonEvent()
        {
            AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
            if(callback != null) callback.Invoke(null);
        }
    }
}
