/*
 * Copies copyFrom's rect width and height onto copyTo every LateUpdate, defaulting copyTo to this
 * object's RectTransform and removing itself at Start if either one is missing.
 */
using UnityEngine;

public class UICopySize : MonoBehaviour {
    public RectTransform copyFrom;
    public RectTransform copyTo;
    
    void Start () {
        if(copyTo == null) {
            copyTo = gameObject.GetComponent<RectTransform>();
        }
        if(copyTo == null || copyFrom == null) {
            Destroy(this);
            return;
        }
    }

    private void LateUpdate() {
        copyTo.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, copyFrom.rect.width);
        copyTo.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, copyFrom.rect.height);
    }
}
