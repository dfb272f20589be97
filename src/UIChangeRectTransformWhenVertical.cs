/*
 * Applies alternative anchors and offsets to this RectTransform when the screen is taller than it
 * is wide; the check runs only once, at Start.
 */
using UnityEngine;

public class UIChangeRectTransformWhenVertical : MonoBehaviour {

    public Vector2 minAnchor;
    public Vector2 maxAnchor;
    public Vector2 minOffset;
    public Vector2 maxOffset;

    void Start () {
        if(Screen.height > Screen.width) {
            RectTransform myRect = gameObject.GetComponent<RectTransform>();
            myRect.anchorMin = minAnchor;
            myRect.anchorMax = maxAnchor;
            myRect.offsetMin = minOffset;
            myRect.offsetMax = maxOffset;
        }
    }
}
