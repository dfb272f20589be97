/*
 * Unselects the camera's target as soon as a drag with targetButton starts.
 */
using UnityEngine;

public class MCSMouseDragUnselect : MCSelfInput{

	public int targetButton;

	void Start () {
		ScreenInput.DragStart(OnDrag, null, targetButton);
	}

	void OnDrag()
	{
		targetCamera.UnSelect();
	}
}
