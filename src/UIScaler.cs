/*
 * On Start, and in the editor as well, sets the RectTransform's sizeDelta to minus the screen size
 * times (1 - percent/100) on each enabled axis. For example, a width of 1000 with x = 80 gives
 * -200.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaler : MonoBehaviour
{
    public RectTransform thisRectTrans;
    public Vector2 sizePercentage;
    public bool scaleWidth = true;
    public bool scaleHeight = false;

    float multipleX { get { return 1 - (sizePercentage.x / 100); } }
    float multipleY { get { return 1 - (sizePercentage.y / 100); } }

	// Use this for initialization
	void Start ()
    {
        thisRectTrans = GetComponent<RectTransform>();
        float newX = scaleWidth ? Screen.width * -multipleX : thisRectTrans.sizeDelta.x;
        float newY = scaleHeight ? Screen.height * -multipleY : thisRectTrans.sizeDelta.y;
        thisRectTrans.sizeDelta = new Vector2(newX, newY);
	}
}
