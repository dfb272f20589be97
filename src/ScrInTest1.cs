using UnityEngine;

/// <summary>
/// Registers one handler per gesture on the same collider to log which gesture ScreenInput
/// recognised; the last argument is passed through as given.
/// </summary>
public class ScrInTest1 : MonoBehaviour {

    public Collider targetCollider;

	// Use this for initialization
	void Start () {
		ScreenInput.ShortClick(F1 ,targetCollider, 0);
        ScreenInput.LongClick(F2, targetCollider, 0);
        ScreenInput.Drag(F3, targetCollider, 1);
        ScreenInput.DragStart(F4, targetCollider, 1);
        ScreenInput.DragEnd(F5, targetCollider, 1);
        ScreenInput.DoubleClick(F6, targetCollider, 0);
        ScreenInput.Hold(F7, targetCollider, 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void F1() { Debug.Log("ShortClick"); }
    void F2() { Debug.Log("LongClick"); }
    void F3() { Debug.Log("Drag"); }
    void F4() { Debug.Log("DragStart"); }
    void F5() { Debug.Log("DragEnd"); }
    void F6() { Debug.Log("DoubleClick"); }
    void F7() { Debug.Log("Hold"); }
}
