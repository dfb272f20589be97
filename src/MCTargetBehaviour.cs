using UnityEngine;

/// <summary>
/// Target behaviours live on selectable objects and get selection notices from MCam.
/// </summary>
public abstract class MCTargetBehaviour : MonoBehaviour
{
    //lower value moves are discarded if a higher priority move is called
    //priority 0 = covered by most other TBs (use to set default values)
    //priority 1 = some low level behaviours (move/rotate/look at)
    //priority 2 = clear the ticker
    //priority 3 = some MC specific behaviours (look through) - so the TB cannot run before it registers a ticker
    //priority 5 = default
    //priority 10 = some MC specific behaviours (lookAt) - so the ticker is cleared beforehand

    //there should be no more than one MCT of the same priority on the same object
    //if you make one, and you wish to write a wrapper that checks it's type then that is acceptable

    public virtual int Priority(){return 5;}

    //notifies the behaviour that we just selected it
    public virtual void Selected(MCam cam){}

    //notifies the behaviour that we just changed targets. This notification isn't sent immediately,
    //so there may be a delay between your calling Unselect on the mcam and this function being called
    public virtual void Unselected(MCam cam){}
}
