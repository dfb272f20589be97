/*
 * Selects this object on the MCam found by targetCam, either each time the component is enabled or
 * once at Start when onEnable is false. On disable, the camera is unselected if it still targets
 * this object. When snapTo is set, a coroutine pins the camera's position to snapTo for a set
 * number of frames.
 */
using UnityEngine;
using System.Collections;

public class MCAAutoSelect : MonoBehaviour {
    public string targetCam = "";
    public bool onEnable = true;
    public bool onDisable = true;
    public bool lookAt = false;
    public Transform snapTo;
    public int numberOfFramesToKeepSnapping = 1;

    void Start() {
        if (!onEnable) {
            Select();
        }
    }

    void OnEnable() {
        if (onEnable) {
            Select();
        }
    }

    void OnDisable() {
        StopCoroutine("SnapCameraInPlace");
        if (onDisable) {
            UnSelect();
        }
    }

    public void Select() {
        MCam mcam = MCam.GetInstance(targetCam);
        if (mcam == null) {
            return;
        }
        if (snapTo != null) {
            // The coroutine runs to its first yield right here, so the camera is already at snapTo
            // before Select and LookAt act on it.
            StartCoroutine("SnapCameraInPlace");
        }
        mcam.Select(gameObject);

        if (lookAt) {
            mcam.LookAt(gameObject, (snapTo != null));
        }
    }

    IEnumerator SnapCameraInPlace() {
        MCam targetCamera = MCam.GetInstance(targetCam);
        if (snapTo == null || targetCamera == null) {
            yield break;
        }

        // Example: with a value of 1, the position is set now, again after one frame, and then
        // once more at the end. With 0, it is set only once.
        for (int count = numberOfFramesToKeepSnapping; count > 0; count--) {
            targetCamera.transform.position = snapTo.position;
            yield return null;
        }
        targetCamera.transform.position = snapTo.position;
    }

    void UnSelect() {
        StopCoroutine("SnapCameraInPlace");

        MCam mcam;
        if (targetCam != "") {
            mcam = MCam.GetInstance(targetCam);
        }
        else {
            mcam = MCam.GetInstance();
        }
        if (mcam == null) {
            return;
        }
        // The camera is left alone when it has since selected some other object.
        if (mcam.targetObject == gameObject) {
            mcam.UnSelect();
        }
    }
}
