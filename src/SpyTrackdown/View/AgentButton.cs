/*
 * A Button subclass tied to a Player. SetOn swaps its image between onSprite and offSprite, and
 * does nothing unless both are set. On Start, it finds its Image if none is assigned and sets the
 * image's alpha to 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using SpyTrackdown.Models;

namespace SpyTrackdown.View
{
    class AgentButton : Button
    {
        public Player player;
        public Sprite onSprite;
        public Sprite offSprite;

        public void SetOn(bool state)
        {
            if (onSprite == null || offSprite == null)
                return;

            if (state)
            {
                image.sprite = onSprite;
            }
            else
            {
                image.sprite = offSprite;
            }
        }

        protected override void Start()
        {
            base.Start();

            if (image == null)
            {
                image = GetComponent<Image>();
            }

            Color newColor = image.color;
            newColor.a = 0.5f;
            image.color = newColor;
        }
    }
}
