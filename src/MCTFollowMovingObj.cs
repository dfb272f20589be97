/*
 * Keeps the camera moving with this object while it is the selected target. Selected records the
 * object's position and registers Tick with the camera, each Tick adds the object's movement since
 * the last tick to the camera, and Unselected removes Tick.
 */
using UnityEngine;

// stays with an object while it moves
public class MCTFollowMovingObj : MCTargetBehaviour
{
    Transform camTransform;
    Transform myTransform;
    Vector3 currPos;
    public bool interruptable = false;

    public override void Selected(MCam cam)
    {
        if(myTransform == null){
            myTransform = gameObject.GetComponent<Transform>();
        }
        

        camTransform = cam.GetComponent<Transform>();
        cam.RegisterIterator(Tick, -1f, 0f, interruptable);
        currPos = myTransform.position;
    }
    public override void Unselected(MCam cam)
    {
        if (myTransform == null){
            myTransform = gameObject.GetComponent<Transform>();
        }

        cam.RemoveIterator(Tick);
    }

    public void Tick(float deltaTime)
    {
        // Only the change since the last tick is applied, which keeps the camera's offset; e.g.
        // the object moving from (0,0,0) to (1,0,0) moves the camera by (1,0,0).
        camTransform.position += (myTransform.position - currPos);
        currPos = myTransform.position;
    }

    public override int Priority()
    {
        return 1;
    }
}
