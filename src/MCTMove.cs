using UnityEngine;

//an abstract class to promote ease of use in the selection class
public abstract class MCTMove : MCTargetBehaviour
{
    //move the camera to the given position
	public abstract void MoveTo(Vector3 position, MCam cam);

    //move the camera by the given amount
    public abstract void MoveBy(Vector3 delta, MCam cam);

    //perform a single step of movement (to be called by MCam in an unconventional iterator)
    public abstract void MoveStep(Vector3 startPoint, Vector3 endPoint, MCam cam, float moveTime);

    //move the camera to the given position using it's transform
    public virtual void MoveTo(Transform moveTarget, MCam cam)
    {
        MoveTo(moveTarget.position, cam);
    }
}
