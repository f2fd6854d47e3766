using UnityEngine;

public class ResizeSprite : MonoBehaviour {

	// By what percentage do we want to fill the screen
	public float yFillPercentage = 1f;
	public float xFillPercentage = 1f;

	// Offset on pixels
	public Vector2 pixelOffset;

	private Vector2 screenResolution;

	void Start() {
		screenResolution = new Vector2(Screen.width, Screen.height);
		Resize();
	}
	void Update() {
		// Resizes only when the resolution differs from the last one seen, for example after a
		// window resize.
		if (screenResolution != new Vector2(Screen.width, Screen.height)) {
			Resize();
			screenResolution = new Vector2(Screen.width, Screen.height);
		}
	}

	public void Resize() {
		var renderer = GetComponent<SpriteRenderer>();
		if (renderer == null) return; // no component on this GameObject; ignore function call

		transform.localScale = new Vector3(1f, 1f, 1f);

		// Texture size:
		var spriteWidth = renderer.sprite.bounds.size.x;
		var spriteHeight = renderer.sprite.bounds.size.y;
		var newScale = transform.localScale;
		// Screen pixels divided by sprite size in units. A 1920-pixel width over a 19.2-unit
		// sprite at fill 1 gives an x scale of 100.
		newScale.x = Screen.width / spriteWidth * xFillPercentage;
		newScale.y = Screen.height / spriteHeight * yFillPercentage;
		transform.localScale = newScale;
		
	}
}
