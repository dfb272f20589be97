/*
 * Each frame, copies the guide camera's viewport rect onto this object's Camera.
 */
using UnityEngine;

public class MCACopyOtherCameraRect : MonoBehaviour {
    public Camera guide = null;

    void Update() {
        if (guide != null) {
            GetComponent<Camera>().rect = guide.rect;
        }
    }
}
