/*
 * While the cover is held, moves a sprite mask each frame to follow the touch or mouse, offset
 * upward by a fraction of screen height. On release, the mask is parked at a far-off position and
 * the static OnReadMessage event is raised. The pointer can only start following after
 * OnMouseDown, and the loop ends when the button and all touches are released or OnMouseUp clears
 * isTouchingCover.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PrivateMessageCover : MonoBehaviour
{
    public SpriteMask mask;
    public float reticleOffsetPercentage;
    private Vector2 reticleOffset;
    bool isTouchingCover;
    Vector3 defaultPosition = new Vector3(1000, 1000, 1000);

    public static event Action OnReadMessage;

    // Use this for initialization
    void Start()
    {


    }

    public void OnMouseDown()
    {
        isTouchingCover = true;
        StartCoroutine(HandleInput());
    }

    public void OnMouseUp()
    {
        isTouchingCover = false;
        // Stops HandleInput, along with any other coroutine on this component, before moving the
        // mask away.
        StopAllCoroutines();
        mask.transform.position = defaultPosition;
        if (OnReadMessage != null)
        {
            OnReadMessage();
        }
    }

    IEnumerator HandleInput()
    {
        // The offset is recomputed on each press. For example, a screen 1920 pixels high with 0.1
        // puts the mask 192 pixels above the pointer.
        reticleOffset = new Vector2(0, Screen.height * reticleOffsetPercentage);
        while ((Input.GetMouseButton(0) || Input.touchCount > 0) && isTouchingCover)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // The Vector2 becomes a screen point with z 0, so the world point lies on the
                // camera's plane.
                mask.transform.position = Camera.main.ScreenToWorldPoint(touch.position + reticleOffset);
            }
            // When touch and mouse are both active, this branch runs second, so the mouse position
            // wins.
            if (Input.GetMouseButton(0))
            {
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + (Vector3)reticleOffset);
                mousePos.z = 89;
                mask.transform.position = mousePos;
            }
            yield return null;
        }
    }
}
