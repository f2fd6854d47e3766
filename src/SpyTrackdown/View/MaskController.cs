/*
 * Sizes a SpriteMask to a fraction of the main orthographic camera's view. It recomputes in Start
 * and whenever Update sees that the screen resolution has changed.
 */
using UnityEngine;

namespace SpyTrackdown.View
{
    public class MaskController : MonoBehaviour
    {
        public SpriteMask mask;
        private Vector2 screenResolution;

        public float xFillPercentage = 1f;
        public float yFillPercentage = 1f;


        // Use this for initialization
        void Start()
        {
            mask = GetComponent<SpriteMask>();
            screenResolution = new Vector2(Screen.width, Screen.height);
            UpdateRectSize();
        }

        // Update is called once per frame
        void Update()
        {
            if (screenResolution != new Vector2(Screen.width, Screen.height))
            {
                UpdateRectSize();
                screenResolution = new Vector2(Screen.width, Screen.height);
            }
        }

        void UpdateRectSize()
        {
            float screenRatioWidth = Screen.width / (float)Screen.height;
            float orthographicSize = Camera.main.orthographicSize;

            // The view height is twice orthographicSize, and the width is that times the aspect
            // ratio. For example, size 5 at 1920x1080 gives 17.78 by 10 units at full fill.
            mask.size = new Vector2((orthographicSize * 2 * screenRatioWidth) * xFillPercentage, (orthographicSize * 2) * yFillPercentage);
        }
    }
}
