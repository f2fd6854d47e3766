using UnityEngine;

public class FlatHierarchyMakeItWork : MonoBehaviour {

    private SpriteMask myMask;

    public Transform toMask;

	// Use this for initialization
	void Start () {
        myMask = GetComponent<SpriteMask>();
	}
	
	// Update is called once per frame
	void Update () {
        // Runs every frame; needs a SpriteMask on this object from Start.
        myMask.updateSprites(toMask);
	}
}
