using UnityEngine;

//an abstract class to promote ease of use in the selection class
public abstract class MCTRotate : MCTargetBehaviour
{
    //rotate the camera by the given amount
    public abstract void RotateBy(Vector3 delta, MCam cam);
}
