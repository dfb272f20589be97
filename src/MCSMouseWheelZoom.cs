/*
 * Zooms the camera by the negated, scaled wheel value, and skips frames where the wheel reads
 * zero.
 */
using UnityEngine;

public class MCSMouseWheelZoom : MCSelfInput{

	public bool invertAxis;

	void Start(){
		ScreenInput.Wheel(OnWheel, null);
	}

	void OnWheel()
	{
		float wheelValue = ScreenInput.mouseWheel;
		if (invertAxis)
			wheelValue = -wheelValue;

		if(wheelValue != 0)
            targetCamera.ZoomBy(-wheelValue * scale);
	}

}
