using UnityEngine;

public class ResizeMask : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ResizeSpriteToScreen();
    }

    public void ResizeSpriteToScreen()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        if (sr == null)
        {
            return;
        }

        // Scales this sprite so its height equals 1.2 times the main orthographic camera's
        // orthographicSize. For example, with a size of 5 and a sprite 2 units high, the scale is
        // 3, giving a height of 6 units. Objects without a SpriteRenderer are left alone.
        transform.localScale = new Vector3(1, 1, 1);

        float spriteHeight = sr.sprite.bounds.size.y;
        float worldScreenHeight = Camera.main.orthographicSize * 1.2f;
        transform.localScale = new Vector3(worldScreenHeight / spriteHeight, worldScreenHeight / spriteHeight, 1);
    }
}
