/*
 * Pulls the object in front of a camera while the user drags its collider, then puts it back.
 * Start hooks three ScreenInput callbacks. DragStart saves the position, rescales the object and
 * switches its layer, Drag follows the pointer, and DragEnd reverses all three, so DragStart must
 * run first for the saved state to hold.
 */
using UnityEngine;

/**
 * Simple class to drag the object in front of the assigned camera (or the MainCamera)
 * */
public class DragInFrontOfCamera : MonoBehaviour
{

    public float cameraDistance = 2f;
    public float scale = 0.01f;
    public bool resize = true;
    float toResize = 1;

    public LayerMask changeLayer = 0;

    public Collider targetCollider;

    Vector3 startPos;

    public Camera targetCamera;

    int oldLayer;

    void Start()
    {
        if (targetCamera == null)
            targetCamera = Camera.main;

        if (targetCollider == null)
            targetCollider = gameObject.GetComponent<Collider>();

        ScreenInput.DragStart(DragStart,targetCollider);
        ScreenInput.Drag(Drag,targetCollider);
        ScreenInput.DragEnd(DragEnd,targetCollider);
    }

    void DragStart()
    {
        Vector3 forward = targetCamera.transform.forward;
        float dist = (Math3d.ProjectQintoAB(transform.position, targetCamera.transform.position, targetCamera.transform.position + forward) - targetCamera.transform.position).magnitude;
        // Ratio of the object's distance along the camera's forward line to the drag distance. For
        // example, 6 units away with cameraDistance 2 gives 3, so a scale of 0.9 becomes 0.3 while
        // dragging and 0.9 again in DragEnd.
        toResize = dist / cameraDistance;

        startPos = transform.position;
        if (resize)
            transform.localScale /= toResize;

        // Values 1 to 31 pick the layer value minus one, so 9 moves the object to layer 8; 0
        // leaves the layer untouched.
        if (changeLayer >= 1 && changeLayer <= 31)
        {
            oldLayer = gameObject.layer;
            gameObject.layer = changeLayer - 1;
        }

        Drag();


    }

    void Drag()
    {

        MCam.LockAll();



        Ray r = targetCamera.ScreenPointToRay(ScreenInput.lastPos);
        transform.position = r.GetPoint(cameraDistance);
    }

    void DragEnd()
    {

        if (resize)
            transform.localScale *= toResize;

        transform.position = startPos;



        if (changeLayer >= 1 && changeLayer <= 31)
        {
            gameObject.layer = oldLayer;
        }


    }


}
