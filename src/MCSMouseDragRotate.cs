/*
 * Rotates the camera on drags with targetButton and can invert either axis. It skips zero deltas
 * when ignoreStatic is set, and skips all drags while the lesson manager locks rotation.
 */
using UnityEngine;

public class MCSMouseDragRotate : MCSelfInput
{
	public int targetButton;
	public bool invertX = false;
	public bool invertY = true;
    public bool ignoreStatic = true;

    /// <summary>
    /// Frame counter: Update lowers it by one each frame and each drag raises it, so it falls to
    /// zero only after a few frames with no drag.
    /// </summary>
    int timeout;

	// Use this for initialization
	void Start () {
		ScreenInput.Drag(OnDrag, null, targetButton);
	}

    void Update()
    {
        if(timeout > 0){
            timeout--;
        }
    }

	void OnDrag()
	{
        //initializing can cause false input from last frame
        if(timeout==0) {
            timeout = 3;
            return;
        }else{
            timeout++;
        }

		Vector2 delta = ScreenInput.deltaPos;
        if (delta.magnitude == 0 && ignoreStatic)
			return;
		if (UniqueLessonManager.Instance.LockRotationForCamera())
			return;
		
		if (invertX)
			delta.x *= -1;
		if (invertY)
			delta.y *= -1;
		
        targetCamera.Interrupt();
        targetCamera.RotateBy(delta * scale);
	}

}
