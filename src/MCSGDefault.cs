using UnityEngine;

//an MCS that will help you get going fast
[ExecuteInEditMode]
public class MCSGDefault : MonoBehaviour
{
	public float moveScale = -1;
	public float rotateScale = 1;
	public float zoomScale = 1;
	public int targetButton1 = 1;
	public int targetButton2 = 1;
	public bool allowUnselect = false;

    private PObjectReference reference;

	void Awake()
	{

        // In edit mode only OnEnable's reference setup runs, because of ExecuteInEditMode.
        if(!Application.isPlaying){
            return;
        }
        CreateBackgroundCamera();



		gameObject.AddComponent<MCam>();
		
		if (CanRotate()){
			MCSMouseDragRotate rotate = gameObject.AddComponent<MCSMouseDragRotate>();
			rotate.scale = rotateScale;
			rotate.targetButton = targetButton1;
		}
		
		if (CanZoom()){
			gameObject.AddComponent<MCSMouseWheelMove>().scale = zoomScale;
			// Zoom adds both wheel movement and control movement.
			gameObject.AddComponent<MCAControlMove>();
		}

		if (CanMove()){
			MCSMouseDragMove move = gameObject.AddComponent<MCSMouseDragMove>();
			move.scale = moveScale;
			move.targetButton = targetButton2;
		}

		if (allowUnselect){
			// Starting a drag with the move button clears the selection.
			gameObject.AddComponent<MCSMouseDragUnselect>().targetButton = targetButton2;
		}

		ScreenInput.SetDefaultCamera(GetComponent<Camera>());
	}

    //this object is a fix for the issue of renderTexture bg images disappearing
    //since we clear all bits every frame (clear, color then skybox), then there is no time to render the background image
    //so we render the background image before we clear
    //since it goes on a higher level, then we don't actually redraw it

    Camera myBackgroundCam;
    Camera myCamera;
    /// <summary>
    /// The background camera draws first (depth -50) with the original clear settings and renders
    /// no layers; the main camera then clears depth only.
    /// </summary>
    private void CreateBackgroundCamera()
    {
        //do the hack only when T110 is enabled
        if(!T110Hacker.ShouldUseBackgroundCameraHack()){
            return;
        }

        myCamera = gameObject.GetComponent<Camera>();

        GameObject bgObj = new GameObject("BackgroundCamera");
        bgObj.transform.parent = this.transform;
        myBackgroundCam = bgObj.AddComponent<Camera>();
        myBackgroundCam.clearFlags = myCamera.clearFlags;
        // A mask of 0 makes it render no objects, only the clear.
        myBackgroundCam.cullingMask = 0;
        myBackgroundCam.backgroundColor = myCamera.backgroundColor;
        myBackgroundCam.depth = -50;

        //force our camera to only clear depth (the background is drawn by the background camera)
        myCamera.clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// Screen grabs need the main camera to clear as before; the background camera holds those
    /// original flags.
    /// </summary>
    public void RevertCameraToOriginalForScreenGrab()
    {
        if (myCamera != null){
            myCamera.clearFlags = myBackgroundCam.clearFlags;
        }
    }

    public void SetCameraBackAfterScreenGrab()
    {
        if (myCamera != null)
        {
            myCamera.clearFlags = CameraClearFlags.Depth;
        }
    }

    public Camera GetBackgroundCamera()
    {
        return myBackgroundCam;
    }

    void Update()
    {
        if(myBackgroundCam != null){
            // Keeps the background colour in step if the main camera's colour changes at runtime.
            myBackgroundCam.backgroundColor = myCamera.backgroundColor;
        }
    }

    public bool CanMove()
    {
        // Zero counts as enabled; only negative values turn a control off.
        return (moveScale >= 0);
    }

    public bool CanRotate()
    {
        return (rotateScale >= 0);
    }

    public bool CanZoom()
    {
        return (zoomScale >= 0);
    }
		
    /// <summary>
    /// In edit mode, makes sure the object has a PObjectReference so it gets an id.
    /// </summary>
    void OnEnable()
    {
        if(Application.isPlaying){
            return;
        }

        if(reference != null){
            return;
        }

        reference = GetComponent<PObjectReference>();
        if(reference == null){
            reference = gameObject.AddComponent<PObjectReference>();
        }
    }

}
