/*
 * Governs camera moves around an anchor, which is center when set and this object otherwise. Drag
 * moves are scaled by the camera's distance from the anchor and then clamped between the minimum
 * and maximum distance. MoveTo records start and end points and hands Tick to the camera, so each
 * step places it on a path from Math3d.FindSphereCirclePath and can turn it toward the anchor. The
 * limits come from MaxDistRel and MinDistRel, and MinDistRel reads the cam field, which Selected
 * or MoveTo sets.
 */
using UnityEngine;

public class MCTControlDistance : MCTMove
{
    public float maxDistance = 10;
    public float minDistance = 1;
    public bool lookAt = true;
    public bool transformScale = true;
    public bool normalizeScaleTransforms = true;
    /// <summary>
    /// Passed to RegisterIterator as the time argument when MoveTo starts a move.
    /// </summary>
    public float moveTime = 1;
    /// <summary>
    /// Divides the distance range in MoveBy, so smaller values make drag moves larger.
    /// </summary>
    public float totalMoveTime = 1;

    //if 1, it moves at a linear speed (roughly)
    //if 0, it moves at a constant speed (crazy fast))
    //if 0.5, is a compromise (and is the default value)
    public float moveProp = 0.5f;
    public bool useLossyScale = false;
    public Transform center;

    /// <summary>
    /// Move state written by MoveTo and read by Tick; cam is also set by Selected and used by
    /// MinDistRel.
    /// </summary>
    Vector3 startPoint;

    Vector3 endPoint;
    Transform endTransform;
    MCam cam;
    bool snapping;

    /// <summary>
    /// Multiplied with lossyScale when normalizeScaleTransforms is set; it is set only through
    /// SetLossyScaleMagnitudeReference and starts at 0.
    /// </summary>
    float lossyScaleMagnitudeReference;

    public float maxDistanceR
    {
        get
        {
            return MaxDistRel();
        }
    }
    public float minDistanceR
    {
        get
        {
            return MinDistRel();
        }
    }

    public override void MoveBy(Vector3 delta, MCam cam)
    {
        Vector3 anchor = transform.position;
        if (center != null){
            anchor = center.position;
        }

        //Determine the distance difference, (Distance = 1 => No movement, Distance = minDistance => Full movement)
        float distF = (cam.transform.position - anchor).magnitude;
        float diffDist = maxDistanceR - minDistanceR;

        // Where the camera sits within the allowed range: 0 at minDistanceR and 1 at maxDistanceR,
        // and outside 0..1 when the camera is beyond the limits.
        float cDist = ((distF - minDistanceR) / (diffDist));

        float moveConstant = diffDist / (totalMoveTime);

        // Example with limits 1 and 10, totalMoveTime 1, moveProp 0.5 and the camera at 5.5: cDist
        // is 0.5, moveConstant is 9, and the factor is 9 × 0.501^0.5 ≈ 6.37, so a unit delta grows
        // to about 6.37.
        delta = delta * (moveConstant * Mathf.Pow(cDist + 0.001f, moveProp));

        // The check compares against distF but caps the length at the room left above the minimum;
        // in the example 6.37 > 5.5, so the length becomes 5.5 - 1 = 4.5.
        if (delta.magnitude > distF)
        {
            delta = delta.normalized * Mathf.Max(0, (distF - minDistanceR));
        }

        cam.MoveBy(delta, false);
        // Clamps the result back into the min/max shell, since the move direction need not point
        // at the anchor.
        CheckDistance(cam);
    }

    public override void MoveTo(UnityEngine.Transform moveTarget, MCam cam)
    {
        MoveTo(moveTarget.position, moveTarget, cam);
    }

    public override void MoveTo(Vector3 position, MCam cam)
    {
        MoveTo(position, null, cam);
    }

    /// <summary>
    /// Records the start point, the fixed end point and an optional end transform that Tick follows
    /// if it moves. A start within 0.01 of the end goes straight into snapping, so steps jump to
    /// the end.
    /// </summary>
    void MoveTo(Vector3 position, Transform moveTarget, MCam cam)
    {
        startPoint = cam.transform.position;

        endPoint = position;
        endTransform = moveTarget;

        this.cam = cam;

        if ((startPoint - endPoint).magnitude < 0.01f)
        {
            snapping = true;
        }
        else
        {
            snapping = false;
        }

        // Tick is then called through the camera's iterator, and its argument is forwarded to
        // MoveStep as the path parameter.
        cam.RegisterIterator(Tick, moveTime, 5f, false);
    }

    public override void Selected(MCam cam)
    {
        this.cam = cam;
    }

    //check the distance from the center and make sure that we are outside of the minimum
    //distnace and inside the maximum distance
    public void CheckDistance()
    {
        if (cam != null)
        {
            CheckDistance(cam);
        }
    }

    /// <summary>
    /// Pushes the camera along its current direction from the anchor onto the nearer limit; e.g.
    /// with limits 1 and 10, a camera 12 units out is placed 10 units out. A camera exactly on the
    /// anchor has a zero direction and stays there.
    /// </summary>
    public void CheckDistance(MCam cam)
    {
        Vector3 anchor = transform.position;
        if (center != null){
            anchor = center.position;
        }

        Vector3 v = cam.transform.position - anchor;
        float magnitude = v.magnitude;

        if (magnitude > maxDistanceR)
        {
            cam.transform.position = v.normalized * maxDistanceR + anchor;
        }
        else if (magnitude < minDistanceR)
        {
            cam.transform.position = v.normalized * minDistanceR + anchor;
        }
    }

    //move us closer or farther from the target to an acceptable distance
    //however, the move always keeps the target in view, and moves us from one spot to another
    //on a trajectory that we would expect it to take
    public override void MoveStep(Vector3 startPoint, Vector3 endPoint, MCam cam, float moveTime)
    {

        Transform anchor = transform;

        if (center != null){
            anchor = center;
        }

        Vector3 position;
        // While snapping, the step jumps straight to the end point. Otherwise the path helper gets
        // the anchor, minDistanceR and the progress value.
        if (snapping)
        {
            position = endPoint;
        }
        else
        {
            position = Math3d.FindSphereCirclePath(startPoint, endPoint, anchor.position, minDistanceR, moveTime);
        }

        cam.transform.position = position;

        if (lookAt)
        {
            // Turning toward the anchor's object after each step keeps it in view while the camera
            // travels.
            cam.LookAt(anchor.gameObject, false);
        }
    }

    /// <summary>
    /// Reads endTransform's live position when it is set, and switches to snapping once the camera
    /// is within 0.01 of the end, so later steps land exactly on it.
    /// </summary>
    public void Tick(float propTime)
    {
        Vector3 endP = endPoint;
        if (endTransform != null)
        {
            endP = endTransform.position;
        }

        if ((endP - cam.transform.position).magnitude <= 0.01f)
        {
            snapping = true;
        }

        MoveStep(startPoint, endP, cam, propTime);
    }

    bool Flipped(Vector3 p1, Vector3 p2)
    {
        Vector3 anchor = transform.position;
        if (center != null){
            anchor = center.position;
        }

        Vector3 up = anchor + Vector3.up;

        bool b1 = Math3d.Ccw(p1, anchor, up);
        bool b2 = Math3d.Ccw(p2, anchor, up);

        return (b1 == b2);
    }

    /// <summary>
    /// Example: lossyScale (1,1,1) has magnitude about 1.732, so a reference of 2 and a maxDistance
    /// of 10 give about 34.64; with transformScale off the raw maxDistance is returned.
    /// </summary>
    float MaxDistRel()
    {
        if (transformScale)
        {
            if (normalizeScaleTransforms)
            {
                return transform.lossyScale.magnitude * lossyScaleMagnitudeReference * maxDistance;
            }
            else
            {
                return transform.lossyScale.magnitude * maxDistance;
            }
        }
        return maxDistance;
    }

    /// <summary>
    /// The scaled value has a floor of twice cam's near clip plane, e.g. a near clip of 0.3 gives
    /// at least 0.6; with transformScale off the raw minDistance is returned without that floor.
    /// </summary>
    float MinDistRel()
    {
        if (transformScale)
        {
            if (normalizeScaleTransforms)
            {
                return Mathf.Max(transform.lossyScale.magnitude * lossyScaleMagnitudeReference * minDistance, cam.targetCamera.nearClipPlane * 2);
            }
            else
            {
                return Mathf.Max(transform.lossyScale.magnitude * minDistance, cam.targetCamera.nearClipPlane * 2);
            }
        }
        return minDistance;
    }
    public void SetLossyScaleMagnitudeReference(float newReference)
    {
        lossyScaleMagnitudeReference = newReference;
    }

}
