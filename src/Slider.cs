/*
 * A UI panel that slides between an off-screen closed position and an on-screen open position by
 * animating its RectTransform's anchored position. Both positions are computed at the end of the
 * first frame from the snap and slide modes, the rect and screen sizes and the configured offsets,
 * and the panel is then placed closed. Open and Close set a transitional state, stop any running
 * animation, start a new one and raise the matching event, and the animation sets the resting
 * state when it ends. A per-frame coroutine starts an animation when state is set to OPEN or CLOSE
 * with none running, and pointer clicks toggle the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;

[RequireComponent(typeof(RectTransform))]
public class Slider : MonoBehaviour, IPointerClickHandler {

	#region Enums
	/// <summary>
	/// OPEN and CLOSE mark an animation running or requested; OPENED and CLOSED are resting states,
	/// set only when an animation finishes.
	/// </summary>
	public enum SliderState { OPEN, OPENED, CLOSE, CLOSED };
	/// <summary>
	/// Corner values combine a side bit with a top or bottom bit; InitPosition tests single bits
	/// with HasFlag for the open position but compares whole values for the closed one.
	/// </summary>
	[Flags]public enum SnapMode {
		FREE = 0,
		LEFT = 1 << 0,
		RIGHT= 1 << 1,
		TOP = 1 << 2,
		BOTTOM = 1 << 3,
		MIDDLE = 1 << 4,
		TOP_LEFT = LEFT | TOP,
		TOP_RIGHT = RIGHT | TOP,
		BOTTOM_LEFT = LEFT | BOTTOM,
		BOTTOM_RIGHT = RIGHT | BOTTOM
	}
	public enum SliderMode { VERTICAL, HORIZONTAL}
	#endregion Enums

	

	#region Events
	public event Action OnSliderOpen;
	public event Action OnSliderClose;
	#endregion Events

	#region Properties
	public SliderState state;
	public SnapMode snapMode;
	public SliderMode sliderMode;

	/// <summary>
	/// Holds the running animation, null at rest, so a new Open or Close can stop it before starting
	/// its own.
	/// </summary>
	private Coroutine currentRoutine;

    /// <summary>
    /// The computed position on each axis is scaled by (1 - percentage / 100), and then the pixel
    /// offset is added: a closed X of -1160 with 10 percent and offset 20 gives -1044 + 20 = -1024,
    /// and 100 percent leaves only the offset.
    /// </summary>
    public Vector2 closedOffset;
	public Vector2 closedPercentageOffset;
	public Vector2 openOffset;
	public Vector2 openPercentageOffset;
	public float animationLength;

	private Vector2 _offScreenPos;
	private Vector2 _onScreenPos;

	// Getters n Setters
	public Vector2 offScreenPos {
		get { return _offScreenPos; }
		set { _offScreenPos = value; }
	}
	public Vector2 onScreenPos {
		get { return _onScreenPos; }
		set { _onScreenPos = value; }
	}

	// References
	private RectTransform myRectTrasform;

	/// <summary>
	/// When false, clicks do not toggle the panel, but Open and Close still work from code.
	/// </summary>
	public bool isTouchSurface = true;
	#endregion Properties


	#region Methods
	void Start() {
		state = SliderState.CLOSED;
		myRectTrasform = GetComponent<RectTransform>();
		// Until InitPosition runs, both positions are zero vectors, so an Open before then
		// animates between two zero positions.
		StartCoroutine(DelayedInit());
		StartCoroutine(DebugActivator());
	}

	void Update() {
        
	}
    

	public IEnumerator DelayedInit() {

        // Waiting for the end of the frame means the rect size is read after that frame has been
        // laid out.
        yield return new WaitForEndOfFrame();
		InitPosition();
	}

    // Main function to define the offScreenPos and the onScreenPos
	private void InitPosition() {
        
		float height = myRectTrasform.rect.height;
		float width = myRectTrasform.rect.width;
        int screenHeigth = Screen.height;
        int screenWidth = Screen.width;

		float openXPos = 0;
		float openYPos = 0;
		float closedXPos = 0;
		float closedYPos = 0;

        // CENTER ITEM
		if (snapMode.HasFlag(SnapMode.LEFT)) {
			// The checks run in order, so if both LEFT and RIGHT are set RIGHT wins, and TOP wins
			// over BOTTOM.
			openXPos = myRectTrasform.sizeDelta.x / 2f;
		}
		if (snapMode.HasFlag(SnapMode.RIGHT)) {
			openXPos = -myRectTrasform.sizeDelta.x / 2f;
		}
		if (snapMode.HasFlag(SnapMode.BOTTOM)) {
			openYPos = myRectTrasform.sizeDelta.y / 2f;
		}
		if (snapMode.HasFlag(SnapMode.TOP)) {
			openYPos = -myRectTrasform.sizeDelta.y / 2f;
		}
		if (snapMode == SnapMode.MIDDLE) {
			openXPos = 0;
			openYPos = 0;
		}

        // OFF SIDE
        if (snapMode == SnapMode.TOP_LEFT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = -(screenWidth * myRectTrasform.anchorMax.x / 2f + width /2);
            closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f) - myRectTrasform.rect.height;
        }
        if (snapMode == SnapMode.TOP_LEFT && sliderMode == SliderMode.VERTICAL) {
			closedXPos = -(screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f) + myRectTrasform.rect.width;
            closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
        if (snapMode == SnapMode.TOP_RIGHT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f);
            closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f) - myRectTrasform.rect.height;
        }
        if (snapMode == SnapMode.TOP_RIGHT && sliderMode == SliderMode.VERTICAL) {
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f) - myRectTrasform.rect.width;
            closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
        if (snapMode == SnapMode.LEFT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = -(screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f);
        }
        if (snapMode == SnapMode.RIGHT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f);
        }
        if (snapMode == SnapMode.BOTTOM_LEFT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = -(screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f) ;
            closedYPos = -(screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f) + myRectTrasform.rect.height;
        }
        if (snapMode == SnapMode.BOTTOM_LEFT && sliderMode == SliderMode.VERTICAL) {
			closedXPos = -(screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f) + myRectTrasform.rect.width;
            closedYPos = -(screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
        if (snapMode == SnapMode.BOTTOM_RIGHT && sliderMode == SliderMode.HORIZONTAL) {
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f);
            closedYPos = -(screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f) + myRectTrasform.rect.height;
        }
        if (snapMode == SnapMode.BOTTOM_RIGHT && sliderMode == SliderMode.VERTICAL) {
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f + width / 2f) - myRectTrasform.rect.width;
            closedYPos = -(screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
        if (snapMode == SnapMode.BOTTOM && sliderMode == SliderMode.VERTICAL) {
            closedYPos = -(screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
        if (snapMode == SnapMode.TOP && sliderMode == SliderMode.VERTICAL) {
			closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
        }
		if (snapMode == SnapMode.MIDDLE && sliderMode == SliderMode.VERTICAL) {
			closedYPos = (screenHeigth * myRectTrasform.anchorMax.y / 2f + height / 2f);
			// Zero when anchorMax.x is 1, since half the screen then cancels itself.
			closedXPos = (screenWidth * myRectTrasform.anchorMax.x / 2f - screenWidth /2f);
		}
		if (snapMode == SnapMode.MIDDLE && sliderMode == SliderMode.HORIZONTAL) {
		}


        onScreenPos = new Vector2(openXPos * (1 - openPercentageOffset.x / 100) + openOffset.x, 
			                    openYPos * (1 - openPercentageOffset.y / 100) + openOffset.y);

        // The panel is moved to the closed position as soon as it is computed, so it starts
        // hidden.
        offScreenPos = myRectTrasform.anchoredPosition = new Vector2(closedXPos * (1 - closedPercentageOffset.x/100) + closedOffset.x, 
			                                      			closedYPos * (1 - closedPercentageOffset.y/100) + closedOffset.y);
    }

	/// <summary>
	/// Clearing the field as well as stopping lets DebugActivator and later calls see that no
	/// animation is running.
	/// </summary>
	private void StopRoutine() {
		if (currentRoutine != null) {
			StopCoroutine(currentRoutine);
			currentRoutine = null;
		}
	}

	/// <summary>
	/// Acts only at rest; during an opening animation the state is OPEN and nothing happens.
	/// </summary>
	public void CloseIfOpen() {
		if(state == SliderState.OPENED) ClosePanel();
	}

	/// <summary>
	/// The open event fires when the animation starts, not when the panel arrives.
	/// </summary>
	public void OpenPanel() {
		// Is open
		state = SliderState.OPEN;

		// No point keeping the closing animation. Either we enter the opening animation, or the animation that was closing while we were clicking stays. Kills twitch in animation
		StopRoutine();

		currentRoutine = StartCoroutine(AnimateIn());

		// Run CB
		if (OnSliderOpen != null) OnSliderOpen();
	}

	public void ClosePanel() {
		// Is close
		state = SliderState.CLOSE;

		// Same ^^
		StopRoutine();
            
		currentRoutine = StartCoroutine(AnimateOut());

		// Run CB
		if (OnSliderClose != null) OnSliderClose();
	}

	/// <summary>
	/// Same steps as OpenPanel, but it returns the coroutine so a caller can yield on it until the
	/// panel is open.
	/// </summary>
	public Coroutine Open() {
		// Is open
		state = SliderState.OPEN;

		// No point keeping the closing animation. Either we enter the opening animation, or the animation that was closing while we were clicking stays. Kills twitch in animation
		StopRoutine();

		currentRoutine = StartCoroutine(AnimateIn());

		// Run CB
		if (OnSliderOpen != null) OnSliderOpen();
        return currentRoutine;
	}

	public Coroutine Close() {
		// Is close
		state = SliderState.CLOSE;
        
		// Same ^^
		StopRoutine();
            
		currentRoutine = StartCoroutine(AnimateOut());

		// Run CB
		if (OnSliderClose != null) OnSliderClose();
        return currentRoutine;
	}

    /// <summary>
    /// Checks once per frame; it only acts when no animation is running, so the call from Open or
    /// Close never interrupts its own animation.
    /// </summary>
    IEnumerator DebugActivator() {

        while (true) {
            switch (state) {
                // Yielding on the returned coroutine waits for the animation to finish, and the
                // finished animation sets the resting state.
                // An animation already running for the state is left to finish.
                case SliderState.OPEN:        if (currentRoutine == null) yield return Open();     break;
                case SliderState.CLOSE:       if (currentRoutine == null) yield return Close();    break;
            }

            yield return null;
        }
    }

	/// <summary>
	/// Eases by repeating t = sin(t·π/2) from the first frame's deltaTime: from 0.016, t goes about
	/// 0.025, 0.039, 0.062, 0.097, 0.152 and so on, creeping at first and then rising quickly
	/// toward 1 in roughly fifteen frames. Because sine never exceeds 1, Lerp never overshoots.
	/// </summary>
	public IEnumerator AnimateIn() {
        
		float t = Time.deltaTime;


		do {
			yield return null;

			t = Mathf.Sin(t * Mathf.PI / 2);

			myRectTrasform.anchoredPosition = Vector2.Lerp(offScreenPos, onScreenPos, t);
		} while (t < 1f);

		// Resetting the routine field here lets DebugActivator and StopRoutine treat the panel as
		// idle again.
		this.state = SliderState.OPENED;
		currentRoutine = null;
	}

	/// <summary>
	/// Uses the same easing as AnimateIn, with the two positions swapped.
	/// </summary>
	public IEnumerator AnimateOut() {


		float t = Time.deltaTime;

		do {
			yield return null;

			t = Mathf.Sin(t * Mathf.PI / 2);


			myRectTrasform.anchoredPosition = Vector2.Lerp(onScreenPos, offScreenPos, t);             
		} while (t <1f);

		this.state = SliderState.CLOSED;
		currentRoutine = null;
	}


	/// <summary>
	/// Clicks during an animation match no case and are ignored.
	/// </summary>
	public void OpenClose() {
		switch (state) {
				case SliderState.CLOSED:        Open();     break;
				case SliderState.OPENED:        Close();    break;
		}
	}
	#endregion Methods
	#region Listeners
	public void OnPointerClick(PointerEventData eventData) {
		if (isTouchSurface) OpenClose();
		
	}
	#endregion Listeners
}
