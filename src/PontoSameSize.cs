/*
 * Rescales the object every frame in proportion to its distance from the camera, which falls back
 * to Camera.main, so its on-screen size stays roughly steady. The default mode replaces the scale
 * with the full distance times sizeMultiplier. The z-only mode keeps the scale measured at Start.
 */
using UnityEngine;

public class PontoSameSize : MonoBehaviour {
    public Camera myCamera;
    public float sizeMultiplier = 0.5f;

    public bool useOnlyZDistance;
    float baseScale;
    float origDist;
    // Use this for initialization
    void Start() {
        if (myCamera == null) myCamera = Camera.main;

        if (useOnlyZDistance == false) {
            transform.localScale = Vector3.one * Vector3.Distance(transform.position, myCamera.transform.position) * sizeMultiplier;
        }
        else {
            baseScale = transform.localScale.x;
            origDist = Mathf.Abs(transform.position.z - myCamera.transform.position.z);



        }

    }

    // Update is called once per frame
    void Update() {
        if (useOnlyZDistance == false) {
            transform.localScale = Vector3.one * Vector3.Distance(transform.position, myCamera.transform.position) * sizeMultiplier;
        }
        else {
            float curDist = Mathf.Abs(transform.position.z - myCamera.transform.position.z);
            // Scale is the starting scale times the current z gap over the starting z gap:
            // baseScale 1, origDist 10 and curDist 5 give 0.5. Starting on the camera's z plane
            // makes origDist zero.
            transform.localScale = Vector3.one * baseScale * (curDist / origDist);
        }


    }
}
