using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update also runs in the editor.
/// </summary>
[ExecuteInEditMode]
public class PropertySetter : MonoBehaviour {
	public Image image;
	public Vector4 position;
	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Skip when no Image was found or it lacks a material.
		if ((image != null) && (image.material != null)) {
			image.material.SetVector("_InputPosition", position);
		}
	}
}
