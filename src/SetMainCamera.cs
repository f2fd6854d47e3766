/*
 * On Start, points a Canvas's worldCamera at Camera.main, using this object's Canvas if none is
 * assigned.
 */
using UnityEngine;

public class SetMainCamera : MonoBehaviour
{
	public Canvas canvas;

	// Use this for initialization
	void Start ()
	{
		if (canvas == null) {
			canvas = GetComponent<Canvas> ();
		}

		canvas.worldCamera = Camera.main;

	}

}
