/*
 * Rotates the object around a centre in response to drag deltas received through WasDragged,
 * either about the camera's axes or about alternativeAxis. It then limits the signed angle between
 * the current forward direction and the forward direction captured at start or enable. Start adds
 * a DragByCollider if needed and configures it.
 */
using UnityEngine;

public class RotateWhenDragged : MonoBehaviour {

    [Header("Sensivity")]
    public float horizontalSensitivity = 0.2f;
    public float verticalSensitivity = 0.2f;

    public bool useCameraAxis = true;
    public Vector3 alternativeAxis = Vector3.up;
    
    public GameObject centerOfRotation;
    public bool globalRayCasting;

    public bool restartOnEnable;

    public bool isLocal;

    bool initialized;
    Quaternion startRot;

    [Header("Limits")]
    public float minimumRotation = 0; //Min rotation left/right
    [Header("Limits")]
    public float maximumRotation = 0; //Max rotation left/right

    /// <summary>
    /// Forward direction taken as zero rotation for the limits; OnEnable captures it again, after
    /// any restart.
    /// </summary>
    Vector3 origDirection;

    // Use this for initialization
    void Start()
    {
        DragByCollider dragger = gameObject.GetComponent<DragByCollider>();
        if (dragger == null)
        {
            dragger = gameObject.AddComponent<DragByCollider>();
        }
        dragger.globalRayCasting = globalRayCasting;
        dragger.lockCamera = true;

        if (centerOfRotation == null)
            centerOfRotation = gameObject;

        origDirection = transform.forward;

        startRot = transform.rotation;
        initialized = true;
    }

    private void OnEnable()
    {
        if (initialized && restartOnEnable)
        {
            transform.rotation = startRot;
        }

        origDirection = transform.forward;
    }

    public void WasDragged(Vector2 delta)
    {
        if (useCameraAxis)
        {
            // Horizontal drag turns around the camera's up axis and vertical drag around its right
            // axis, both through the centre of rotation.
            transform.RotateAround(centerOfRotation.transform.position, -Camera.main.transform.up, delta.x * horizontalSensitivity);
            transform.RotateAround(centerOfRotation.transform.position, Camera.main.transform.right, delta.y * verticalSensitivity);
        }
        else
        {
            if (!isLocal)
                transform.RotateAround(centerOfRotation.transform.position, alternativeAxis, (delta.x + delta.y) * horizontalSensitivity);
            else
                transform.RotateAround(centerOfRotation.transform.position, transform.TransformDirection(alternativeAxis), (delta.x + delta.y) * horizontalSensitivity);
        }

        // Vector3.Angle is unsigned, so the sign comes from which side of the right vector
        // origDirection lies on.
        float angle = Vector3.Angle(transform.forward, origDirection);
        if (Vector3.Angle(transform.right, origDirection) > 90)
            angle = -angle;

        if (angle < minimumRotation)
        {
            // Past a limit, the object first faces origDirection again, then turns around
            // alternativeAxis by the negated limit. With both limits at 0, any angle other than 0
            // puts it back at origDirection.
            transform.LookAt(transform.position + origDirection, transform.up);
            if (!isLocal)
                transform.RotateAround(centerOfRotation.transform.position, alternativeAxis, -minimumRotation);
            else
                transform.RotateAround(centerOfRotation.transform.position, transform.TransformDirection(alternativeAxis), -minimumRotation);
        }
        else if (angle > maximumRotation)
        {
            transform.LookAt(transform.position + origDirection, transform.up);
            if (!isLocal)
                transform.RotateAround(centerOfRotation.transform.position, alternativeAxis, -maximumRotation);
            else
                transform.RotateAround(centerOfRotation.transform.position, transform.TransformDirection(alternativeAxis), -maximumRotation);
        }
    }    
}
