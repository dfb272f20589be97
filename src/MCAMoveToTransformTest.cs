/*
 * On a SingleClick, selects this object on the named camera and moves the camera to
 * targetTransform's position.
 */
using UnityEngine;

public class MCAMoveToTransformTest : MonoBehaviour
{
	public string targetCam;
	public Transform targetTransform;
    void SingleClick(Vector2 pos)
    {
        MCam mcam = MCam.GetInstance(targetCam);
        mcam.Select(gameObject);
        mcam.MoveTo(targetTransform.position);
    }
}
