/*
 * A test script that attaches each ScreenInput gesture type to one collider with a handler that
 * only logs the gesture name.
 */
using UnityEngine;

public class ScrInTest1 : MonoBehaviour {

    public Collider targetCollider;

	// Use this for initialization
	void Start () {
		// Clicks pass 0, the drags pass 1 and Hold passes 2 as the last argument. ScreenInput
		// defines what this argument means.
		ScreenInput.ShortClick(HandleShortClick ,targetCollider, 0);
        ScreenInput.LongClick(HandleLongClick, targetCollider, 0);
        ScreenInput.Drag(HandleDrag, targetCollider, 1);
        ScreenInput.DragStart(HandleDragStart, targetCollider, 1);
        ScreenInput.DragEnd(HandleDragEnd, targetCollider, 1);
        ScreenInput.DoubleClick(HandleDoubleClick, targetCollider, 0);
        ScreenInput.Hold(HandleHold, targetCollider, 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void HandleShortClick() { Debug.Log("ShortClick"); }
    void HandleLongClick() { Debug.Log("LongClick"); }
    void HandleDrag() { Debug.Log("Drag"); }
    void HandleDragStart() { Debug.Log("DragStart"); }
    void HandleDragEnd() { Debug.Log("DragEnd"); }
    void HandleDoubleClick() { Debug.Log("DoubleClick"); }
    void HandleHold() { Debug.Log("Hold"); }
}
