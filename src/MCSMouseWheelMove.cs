/*
 * Maps the mouse wheel to zoom. With a positive zoomBarSize the wheel value is divided by it and
 * passed to the interface zoom bar, e.g. wheel 1 with size 10 gives 0.1. Otherwise the camera
 * moves along its forward axis.
 */
using UnityEngine;

public class MCSMouseWheelMove : MCSelfInput{

	public bool invertAxis;
    public float zoomBarSize = 10;

	void Start(){
		ScreenInput.Wheel(OnSlider, null);
	}

	void OnSlider()
	{
		float wheelValue = ScreenInput.mouseWheel;
		if (invertAxis)
			wheelValue *= -1;

        targetCamera.Interrupt();
        if (zoomBarSize > 0){
            InterfaceInitializer.instance.SetDeltaZoom(wheelValue / zoomBarSize, true);
        }else{
            targetCamera.MoveBy(wheelValue * scale * (targetCamera.transform.forward));
        }
	}
}
